/*
 * Fills one recycled row of a ranking list and handles its two buttons. SetData receives the row's
 * data and index from the recycling base and writes rank, name, score, level and badges. The row
 * whose fb_id matches the user's own id is marked and shows the live score; when it scrolls in or
 * out, it tells the root view its rank, sending 0 while it is visible. The ticket button sends an
 * app request and then a server ticket. The profile button fills a hit-rate tooltip from local or
 * server play data, and any mouse press hides that tooltip again.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using LitJson;
using UnityEngine.Assertions;

public class RankListItem : RecycleListItem 
{
	static Color GOLD_COLOR = new Color(1f, 0.86f, 0.21f);
	static Color SILVER_COLOR = new Color(0.75f, 0.78f, 0.78f);
	static Color BRONZE_COLOR = new Color(0.84f, 0.62f, 0.17f);
	static Color BLUE_COLOR = new Color(0f, 0.7f, 0.8f);
	
	private UILabel LabelRank;
	private UILabel LabelName;
    private UILabel LabelMoney;
    private UILabel LabelLevel;
    private UISprite SpriteRank;
    private GameObject SpriteMe;
    private UITexture TextureProfile;
    private UISprite SpriteFlag;
    private UISprite SpriteMoneyIcon;
	private GameObject ButtonTicket;
	private GameObject tooltipScore;
    
    /// <summary>
    /// Set in SetData and read by every handler, so the handlers assume SetData has already run.
    /// </summary>
    public RankData m_rankData;
    
    private void Awake()
    {
        LabelRank = transform.FindChild("label_rank").GetComponent<UILabel>();
        LabelName = transform.FindChild("label_name").GetComponent<UILabel>();
        LabelMoney = transform.FindChild("label_money").GetComponent<UILabel>();
        LabelLevel = transform.FindChild("label_level").GetComponent<UILabel>();
        SpriteRank = transform.FindChild("sprite_rank").GetComponent<UISprite>();
        SpriteMe = transform.FindChild("sprite_me").gameObject;
        SpriteFlag = transform.FindChild("sprite_flag").GetComponent<UISprite>();
		SpriteMoneyIcon = transform.FindChild("sprite_money_icon").GetComponent<UISprite>();
        ButtonTicket = transform.FindChild("button_ticket").gameObject;
        TextureProfile = transform.FindChild("texture_profile").GetComponent<UITexture>();
		tooltipScore = transform.FindChild("tooltip_score").gameObject;
    }
    
	void Update()
	{
		// Any left mouse press while the tooltip is visible hides it.
		if ( tooltipScore.activeSelf && Input.GetMouseButtonDown(0))
		{
			tooltipScore.SetActive(false);
		}
	}
	
	public override void SetData(object data, int dataIndex)
    {
        base.SetData(data, dataIndex);
        
        // dataIndex is 0-based, so the first row shows rank 1.
        int rank = dataIndex + 1;
        
        m_rankData = (RankData)data;
        
        LabelRank.text = rank.ToString();
		
		// Friend rows show the social name and other rows the nickname. The locale check below
		// runs for both kinds and decides the flag's final visibility.
		if (data is FriendRankData)
		{	
			LabelName.text = m_rankData.fb_name;
			TextureProfile.gameObject.SetActive(true);
			SpriteFlag.gameObject.SetActive(false);
		}
		else
		{
			LabelName.text = m_rankData.nickName;
			TextureProfile.gameObject.SetActive(true);
		}

		if ( m_rankData.locale != null)
		{
			SpriteFlag.spriteName = "flag_" + m_rankData.locale.ToLower();
			SpriteFlag.gameObject.SetActive(true);
		}
		else
		{
			SpriteFlag.gameObject.SetActive(false);
		}

		// The user's own row shows the live score from UserData, except in LastRankData rows,
		// which keep the stored point value.
		if (!(data is LastRankData) && isMe())
			LabelMoney.text = UtilString.MoneySimpleFormat(UserData.instance.getRankScore());
		else 
			LabelMoney.text = UtilString.MoneySimpleFormat(m_rankData.point);

		// Ranks 1 to 3 get icons _1 to _3 and every lower rank shares _4; for example, rank 7 uses
		// icon_4 with the blue score color.
		SpriteMoneyIcon.spriteName = rank > 3 ? "[DV]menu_rank-icon_4" : "[DV]menu_rank-icon_" + rank;
	
		if (rank == 1)
			LabelMoney.color = GOLD_COLOR;
		else if (rank == 2)
			LabelMoney.color = SILVER_COLOR;
		else if (rank == 3)
			LabelMoney.color = BRONZE_COLOR;
		else
			LabelMoney.color = BLUE_COLOR;

        LabelLevel.text = RootData.instance.GetLevelTable(m_rankData.exp).level.ToString();
        
		SpriteRank.spriteName = "[DV]5_lobby-01_raking-02_list-4ranking_coer-" + rank;
		// The badge sprite name is built for every rank, but the badge is shown only for ranks 1
		// to 3.
		SpriteRank.gameObject.SetActive(rank <= 3);

        SpriteMe.SetActive(isMe());
		
		SetButtonState();

		// A reused row always starts with its tooltip closed.
		tooltipScore.SetActive(false);
	}
    
    public override void InScroll()
    {
        base.InScroll();
        
        // Entering view reports 0 and leaving view reports the 1-based rank, so the root view gets
        // the user's rank only while that row is off screen.
        if (isMe())
        {
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.RankMe, 0);
        }
    }
    
    public override void OutScroll()
    {
        base.OutScroll();
        
        if (isMe())
        {
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.RankMe, m_dataIndex + 1);
        }
    }
	
	public void SetTexture(Texture texture)
	{
		TextureProfile.mainTexture = texture;
	}
	
    /// <summary>
    /// The own row gets no ticket button. Friend rows get a button that is enabled only while
    /// is_sended is 0 and disabled once a ticket has gone out; other rows hide the button.
    /// </summary>
    public void SetButtonState()
    {
        if (isMe())
        {
			ButtonTicket.SetActive(false);
        }
        else
        {
			if (m_rankData is FriendRankData)
			{
				FriendRankData data = (FriendRankData)m_rankData;
				
				UIButton button = transform.FindChild("button_ticket").GetComponent<UIButton>();
				
				if (data.is_sended == 0)
				{
					button.enabled = true;
					button.state = UIButtonColor.State.Normal;
				}
				else
				{
					button.enabled = false;
					button.state = UIButtonColor.State.Disabled;
				}

				// Compares the friend's id with the user id of the current SDK access token.
				button.gameObject.SetActive (data.fb_id != AccessToken.CurrentAccessToken.UserId);

				ButtonTicket.SetActive(true);

			}
			else
			{
				ButtonTicket.SetActive(false);
			}
        }
    }

	/// <summary>
	/// Only friend rows without a sent ticket proceed. Loading stays on until appRequestCallback
	/// finishes either of its branches.
	/// </summary>
	public void OnClickSendTicket()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None, SoundTag.None);

		if (m_rankData is FriendRankData)
		{
			FriendRankData data = (FriendRankData)m_rankData;

			if (data.is_sended == 0)
			{
				RootData.instance.m_RootView.ShowLoading(true);

				// The message is formatted with the user's own name and sent only to this friend's
				// id, with "ticket" as both data and title; the reply goes to appRequestCallback.
				FB.AppRequest(
					string.Format(StringTable.ALERT_SEND_TICKET_MESSAGE, RootData.instance.m_myRankData.fb_name), 
					new string[] { m_rankData.fb_id }, 
					null, 
					null,
					null, 
					"ticket",
					"ticket",
					appRequestCallback
				);
			}
		}
	}

    /// <summary>
    /// Runs for every outcome, and the tracking event is sent before success is checked. The
    /// request counts as sent only when Error is empty and the raw JSON lacks cancelled: true.
    /// </summary>
    void appRequestCallback(IAppRequestResult result)
    {
		Kochava.Tracker.SendEvent(KochavaEvent.FACEBOOK_SEND_TICKET.ToString());

		JsonData jsonData = JsonMapper.ToObject(result.RawResult);

		bool cancelled = jsonData.Keys.Contains("cancelled") && jsonData["cancelled"].Equals(true);

		Debug.Log("appRequestCallback result text: " + result.RawResult);
		Debug.Log("appRequestCallback result error: " + result.Error);

		if (string.IsNullOrEmpty(result.Error) && !cancelled)
		{
            FriendRankData friendRankData = (FriendRankData)m_rankData;

			// Runs after the server records the ticket. It marks the friend as sent so
			// SetButtonState disables the button, then shows an alert, ends loading and adds one
			// SEND_FB_TICKET mission count.
			Action getTicketData = () =>
			{
				friendRankData.is_sended = 1;
				
				SetButtonState();

				RootData.instance.m_RootView.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_SEND_TICKET_COMPLETE, AlertButtonType.OK, null);
				RootData.instance.m_RootView.ShowLoading(false);

				UserData.instance.AddDailyMissionCount(DailyMissionTableComponent.TYPE.SEND_FB_TICKET, 1);
			};

			UserData.instance.SendTicket(friendRankData.fb_id, getTicketData);
		}
		else
		{
			RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_SEND_TICKET_FAILED, AlertButtonType.OK, null);
			RootData.instance.m_RootView.ShowLoading(false);
		}
    }
	
    /// <summary>
    /// Shows the hit-rate tooltip, using local PlayLogManager data for the own row and otherwise
    /// fetching the player's stats from the server first.
    /// </summary>
    public void OnClickFacebookHome()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None, SoundTag.None);

		Debug.Log (" m_rankData.fb_name : " + m_rankData.fb_name);
		Debug.Log (" m_rankData.nickName : " + m_rankData.nickName);
		Debug.Log (" m_rankData.fb_id : "+m_rankData.fb_id);

		Action<PlayLogData> onPlayLogData = (PlayLogData data) =>
		{
			tooltipScore.SetActive(true);

			float winHitRate = data.getHorseWinHitRate() * 100;
			float quinellaRate = data.getHorseQuinellaRate() * 100;
			float trioRate = data.getHorseTrioRate() * 100;

			tooltipScore.transform.FindChild("label_win_hit_rate").GetComponent<UILabel>().text = data.getHorseWinHitRateToString() + "%";
			tooltipScore.transform.FindChild("label_quinella_hit_rate").GetComponent<UILabel>().text = data.getHoreseQuinellaRateToString() + "%";
			tooltipScore.transform.FindChild("label_trio_hit_rate").GetComponent<UILabel>().text = data.getHorseTrioRateToString() + "%";
		};

		if (isMe())
		{
			onPlayLogData(PlayLogManager.instance.data);
			return;
		}
		else
		{
			// Server callback: builds a new PlayLogData in
			// RootData.instance.m_targetPlayerInfoData, copying only the keys present in the
			// reply. An empty reply hides loading but leaves the tooltip closed.
			Action<JsonData> player_info = (JsonData data) =>
			{
				RootData.instance.m_RootView.ShowLoading(false);

				RootData.instance.m_targetPlayerInfoData = new PlayLogData();
				RootData.instance.m_targetPlayerInfoData.fb_id = m_rankData.fb_id;
				// Names containing noname fall back to the fb_id.
				if(m_rankData.nickName.Contains("noname"))
				{
					RootData.instance.m_targetPlayerInfoData.fb_name = m_rankData.fb_id;
				}
				else
				{
					RootData.instance.m_targetPlayerInfoData.fb_name = m_rankData.nickName;
				}
				if (data.Count > 0)
				{
					if (data.Keys.Contains("horse_win"))
						RootData.instance.m_targetPlayerInfoData.horse_win = long.Parse(((object)data["horse_win"]).ToString());
					if (data.Keys.Contains("horse_fail"))
						RootData.instance.m_targetPlayerInfoData.horse_fail = long.Parse(((object)data["horse_fail"]).ToString());
					if (data.Keys.Contains("horse_single_win"))
						RootData.instance.m_targetPlayerInfoData.horse_single_win = long.Parse(((object)data["horse_single_win"]).ToString());
					
					if (data.Keys.Contains("horse_single"))
						RootData.instance.m_targetPlayerInfoData.horse_single = long.Parse(((object)data["horse_single"]).ToString());
					if (data.Keys.Contains("horse_double"))
						RootData.instance.m_targetPlayerInfoData.horse_double = long.Parse(((object)data["horse_double"]).ToString());
					if (data.Keys.Contains("horse_trio"))
						RootData.instance.m_targetPlayerInfoData.horse_trio = long.Parse(((object)data["horse_trio"]).ToString());
					
					if (data.Keys.Contains("horse_single_max_bet"))
						RootData.instance.m_targetPlayerInfoData.horse_single_max_bet = double.Parse(((object)data["horse_single_max_bet"]).ToString());
					if (data.Keys.Contains("horse_double_max_bet"))
						RootData.instance.m_targetPlayerInfoData.horse_double_max_bet = double.Parse(((object)data["horse_double_max_bet"]).ToString());
					if (data.Keys.Contains("horse_trio_max_bet"))
						RootData.instance.m_targetPlayerInfoData.horse_trio_max_bet = double.Parse(((object)data["horse_trio_max_bet"]).ToString());
					if (data.Keys.Contains("horse_max_bet"))
						RootData.instance.m_targetPlayerInfoData.horse_max_bet = double.Parse(((object)data["horse_max_bet"]).ToString());

					onPlayLogData(RootData.instance.m_targetPlayerInfoData);
				}
			};

			// Loading is shown after the request is issued and is hidden first thing in
			// player_info.
			ServerProcess.instance.GetPlayInfo(player_info, m_rankData.fb_id);
			RootData.instance.m_RootView.ShowLoading(true);
		}
	}
	
    /// <summary>
    /// Tests for the own row by comparing fb_id with UserData.instance.FacebookId.
    /// </summary>
    bool isMe()
    {
        return m_rankData.fb_id.Equals(UserData.instance.FacebookId);
    }
}
