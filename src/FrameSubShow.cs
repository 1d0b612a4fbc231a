/*
 * Drives the race-watching sub frame. On entry it fills the distance and race number from the
 * current race and hides the fade and the betting board, and each frame Update counts down to the
 * race end against server time. ChangHorseTarget fills the horse panel for one horse of the first
 * race info entry. SetBettingBoardData loads the user's bets for this race into the
 * BettingBoardRateController and shows the board only if bets exist; rate changes then flow
 * through ChangeBettingBoardRates and RefreshBettingBoardRates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrameSubShow : FrameBase {
	private GameObject m_FadeOut;
	private RecycleScrollView m_bettingBoardScrollView;
	UILabel LabelRaceRemainTime;
	public FrameSubShow() {}
	
	public void Awake()
	{
		m_FadeOut = transform.FindChild("FadeOut").gameObject;
		m_bettingBoardScrollView = transform.FindChild("PanelBettingBoard/scrollView").GetComponent<RecycleScrollView>();
		LabelRaceRemainTime = transform.FindChild("PanelRaceInfo/label_race_remain_time").GetComponent<UILabel>();
	}
	
	public override void	OnInit	(RootBase root)
	{
		base.OnInit(root);
		
		m_Name						= FRAME_NAME.SubShow;
		m_Type						= FRAME_TYPE.Sub;
	}
	
	/// <summary>
	/// The urgency sprite is hidden here so that Update can switch it on once fewer than 30 seconds
	/// remain, since Update never hides it again.
	/// </summary>
	public override void OnEnter() {
		base.OnEnter();
		RaceData cur = RootData.instance.m_CurrentRaceData;
		m_FadeOut.SetActive(false);
        SetBettingBoardActive(false);

		LabelRaceRemainTime.gameObject.SetActive(true);
		transform.FindChild("PanelRaceInfo/sprite_matchtime").gameObject.SetActive(false);

		transform.FindChild("PanelRaceInfo/label_race_distant").GetComponent<UILabel>().text = RootData.instance.m_CurrentRaceData.distance + "m";
		transform.FindChild("PanelRaceInfo/label_race_number").GetComponent<UILabel>().text = (RootData.instance.m_CurrentRaceData.idx + 1).ToString();
	}

	void OnDisable () {
		SetBettingBoardActive(false);
	}

	public override void OnLeave() {
		base.OnLeave();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Seconds left are the end date minus server time, cast to int. For example, 95 gives
		// minutes 95/60 = 1 and seconds 95%60 = 35, while zero or less holds the label at 00:00.
		int diff = (int)(RootData.instance.m_CurrentRaceData.endDate - RootData.instance.ServerTime);
		if(diff <= 0) {
			LabelRaceRemainTime.text = "00:00";
		} else {
			LabelRaceRemainTime.text = UtilString.ZeroNumberFormat(diff / 60) + ":" + UtilString.ZeroNumberFormat(diff % 60);

			if(diff < 30) {
				transform.FindChild("PanelRaceInfo/sprite_matchtime").gameObject.SetActive(true);
			}
		}
	}
	

	
	public void OnClickRaceDetail() {
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.None, SoundTag.None);
		m_Root.AttachFrame(FRAME_NAME.ModalRaceDetail);
	}
	
	public void ChangHorseTarget(int index) {
		// Rows come from raceInfo[0], and index must be below its common count. r3r must hold at
		// least three entries. Front and closer values are shown as text and as a fill out of 100,
		// so 75 fills 0.75.
		if(RootData.instance.m_CurrentRaceData != null && RootData.instance.m_CurrentRaceData.raceInfo[0].common.Count > index) {
			RaceInfoCommonData data = RootData.instance.m_CurrentRaceData.raceInfo[0].common[index];
			transform.FindChild("PanelHorseInfo/horse_number").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + data.hno;
			transform.FindChild("PanelHorseInfo/name/label").GetComponent<UILabel>().text = data.hname;
			transform.FindChild("PanelHorseInfo/style/label").GetComponent<UILabel>().text = data.h_k;
			transform.FindChild("PanelHorseInfo/front/label").GetComponent<UILabel>().text = data.s_c + "";
			transform.FindChild("PanelHorseInfo/closer/label").GetComponent<UILabel>().text = data.s_g + "";
			transform.FindChild("PanelHorseInfo/front/sprite").GetComponent<UISprite>().fillAmount = data.s_c / 100.0f;
			transform.FindChild("PanelHorseInfo/closer/sprite").GetComponent<UISprite>().fillAmount = data.s_g / 100.0f;	
			transform.FindChild("PanelHorseInfo/recent_3/sprite_0").GetComponent<UISprite>().spriteName = "rank_icon_" + data.r3r[0];
			transform.FindChild("PanelHorseInfo/recent_3/sprite_1").GetComponent<UISprite>().spriteName = "rank_icon_" + data.r3r[1];
			transform.FindChild("PanelHorseInfo/recent_3/sprite_2").GetComponent<UISprite>().spriteName = "rank_icon_" + data.r3r[2];
		}
	}

   public void SetBettingBoardData()
    {
		ArrayList list = new ArrayList();
		string endDate = RootData.instance.m_CurrentRaceData.endDate.ToString();

		// Bets are stored per race under the race end date as a string. The board is filled only
		// when that key maps to a non-null, non-empty collection, and the same flag drives board
		// visibility and the derby frame's isPlaying.
		bool flag = UserData.instance.m_dicBettingData.ContainsKey(endDate) && UserData.instance.m_dicBettingData[endDate] != null && UserData.instance.m_dicBettingData[endDate].Count > 0;
		if(flag) {
			foreach(KeyValuePair<string,BettingData> value in UserData.instance.m_dicBettingData[endDate]) {
				list.Add(value.Value);
			}
			m_bettingBoardScrollView.GetComponent<BettingBoardRateController>().CopyBettingData(list);
			RefreshBettingBoardRates();
		}
		
		SetBettingBoardActive(flag);
		
		FrameSubDerby derby = (FrameSubDerby)m_Root.GetFrame(FRAME_NAME.SubDerby);
		if(derby != null) {
			derby.isPlaying  = flag;
		}
    }
	
	public void SetBettingBoardActive(bool flag)
    {
		transform.FindChild("PanelBettingBoard").gameObject.SetActive(flag);
    }
	
	public void ChangeBettingBoardRates(int horseNum1, int horseNum2, int horseNum3, string changedValue)
	{
		// Rate changes that arrive while this frame's object is inactive are dropped rather than
		// passed to the controller.
		if (this.gameObject.activeSelf)
            m_bettingBoardScrollView.GetComponent<BettingBoardRateController>().ChangeData(horseNum1, horseNum2, horseNum3, changedValue);
	}

	public void RefreshBettingBoardRates()
    {
		// Rebuilds the scroll view from the controller's current rates and scrolls it back to the
		// start.
		m_bettingBoardScrollView.Init(m_bettingBoardScrollView.GetComponent<BettingBoardRateController>().GetChangedRateArray());
		m_bettingBoardScrollView.ResetPosition();
    }
}
