/*
 * Drives one row of the single-horse betting list. CreateUI caches the child widgets, and SetData
 * fills them from one horse's race data, restores any existing bet and picks a rate curve from the
 * shared table. UpdateBetRate is then called repeatedly to move the shown rate along that curve.
 * Clicking the row, while betting is open and under the win-bet limit, opens the betting modal.
 * Its completion callback records the stake, charges it, credits a reward at once if this horse is
 * first in the stored race result, and recolors the row. CreateUI must run before anything else,
 * since every other method uses the cached references.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class BettingSingleListItem : MonoBehaviour 
{
	/// <summary>
	/// Widget references filled by CreateUI; they stay null until it runs.
	/// </summary>
	UILabel                 LabelName;
	UILabel                 LabelGauge;
	UILabel                 LabelType;
	UILabel                 LabelBetMoney;
	UILabel                 LabelBetRate;
	UISprite				SpriteNumber;
	UISprite				SpriteCondition;
	UISprite				SpriteBetRate;
	GameObject				SpriteBetMoney;
	GameObject				SpriteBetOn;
	GameObject				SpriteBetMy;

	/// <summary>
	/// type holds four children item_0 to item_3, switched by setType; gauge holds twenty segments
	/// item_0 to item_19.
	/// </summary>
	Transform type;
	Transform gauge;

	Color PRIME_DESCRIPT_COLOR     = new Color(1f,      0.8f,    0f);
	Color ON_BETTING_DESCRIPT_COLOR = new Color(0.73f,   0.92f,   0f);
	Color OFF_BETTING_DESCRIPT_COLOR = new Color(0.76f,   0.76f,   0.76f);
	Color BETTING_RATE_HIGH_COLOR  = new Color(0.61f,   0.69f,   1f);
	Color BETTING_RATE_LOW_COLOR   = new Color(1f,      0.54f,   0.5f);
	Color BETTING_RATE_NORMAL_COLOR   = new Color(0.04f,      0.93f,   0f);

	BettingData m_bettingData;
	RaceInfoCommonData m_data;
	BettingRateTableData m_bettingRateData;
	int m_number;
	/// <summary>
	/// m_betRate is the base rate given to SetData. m_currentBetRate is that base times the curve
	/// value from the last UpdateBetRate, and stays 0 until the first call. It is the rate handed
	/// to the modal and to the parent view.
	/// </summary>
	float m_betRate;
	float m_currentBetRate;
	/// <summary>
	/// Blink state read by Update each frame and reset by SetBetRateStatus.
	/// </summary>
	bool isFlicker = false;
	bool isShowBetRate = true;
	float nextFlickTime = 0;

	bool isHint = false;
	/// <summary>
	/// Becomes true only in BettingComplete; from then on every UpdateBetRate re-reports the
	/// current rate to the parent view.
	/// </summary>
	public bool isItemBetted = false;

	/// <summary>
	/// While isFlicker is set, each time Time.time passes nextFlickTime the current visibility is
	/// applied and then flipped, so the rate shows for one second and hides the next. With
	/// nextFlickTime at 0 the first toggle happens on the next frame.
	/// </summary>
	void Update()
	{
		if (isFlicker && Time.time > nextFlickTime)
		{
			LabelBetRate.gameObject.SetActive(isShowBetRate);
			SpriteBetRate.gameObject.SetActive(isShowBetRate);

			nextFlickTime = Time.time + 1f;
			isShowBetRate = !isShowBetRate;
		}
	}

	/// <summary>
	/// Each named child must exist, because FindChild returns null for a missing name and the
	/// chained GetComponent call then throws.
	/// </summary>
	public void CreateUI()
	{
		LabelName               = transform.FindChild("label_name").GetComponent<UILabel>();
		LabelGauge              = transform.FindChild("label_gauge").GetComponent<UILabel>();
		LabelType               = transform.FindChild("label_type").GetComponent<UILabel>();
		LabelBetMoney           = transform.FindChild("label_bet_money").GetComponent<UILabel>();
		LabelBetRate            = transform.FindChild("label_bet_rate").GetComponent<UILabel>();
		SpriteNumber			= transform.FindChild("sprite_number").GetComponent<UISprite>();
		SpriteCondition			= transform.FindChild("sprite_condition").GetComponent<UISprite>();
		SpriteBetRate			= transform.FindChild("sprite_bet_rate").GetComponent<UISprite>();
		SpriteBetMoney			= transform.FindChild("sprite_bet_money").gameObject;
		SpriteBetOn				= transform.FindChild("sprite_bet_on").gameObject;
		SpriteBetMy				= transform.FindChild("sprite_bet_my").gameObject;
		type = transform.FindChild("type");
		gauge = transform.FindChild("gauge");
	}

	public void SetData(int index, RaceInfoCommonData data, float betRate)
	{
		m_data = data;
		m_betRate = betRate;
		// Numbers are 1-based: index 0 becomes horse 1. This number builds sprite names, looks up
		// the stored bet and is compared with the race result.
		m_number = index + 1;

		LabelName.text = data.hname;
		LabelGauge.text = data.p_r.ToString();
		LabelType.text = data.h_k.ToString();

		LabelBetRate.text = "x" + betRate;
		SpriteNumber.spriteName = "[DV]1_derby(single)-list_title_" + m_number;
		SpriteCondition.spriteName = "[DV]1_derby(single)-list_1condition_icon_" + data.c_d;
		LabelBetRate.gameObject.SetActive(true);
		SpriteBetRate.gameObject.SetActive(true);


		// Null when the player has no bet on this horse for the current race; this null check
		// drives UpdateMoneyLabel and setBettingState.
		m_bettingData = UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number);
		UpdateMoneyLabel();
		// Only the blink timer is reset here; isFlicker keeps its previous value.
		nextFlickTime = 0f;
		isHint = false;


		//gauge 설정
		int g = int.Parse(data.p_r);
		// int.Parse throws on non-numeric text. The gauge lights (g * 2) / 10 of its twenty
		// segments: for example, g = 55 gives 110 / 10 = 11 segments, and any g of 100 or more
		// lights all twenty.
		int gauge_num = (g * 2) / 10; 
		for (int i=0; i<20; i++) {
			gauge.FindChild("item_" + i).gameObject.SetActive( (gauge_num > i) );
		}


		//끝바 설정
		if (data.h_k.Equals("Fast Starter")) {
			setType(true, true, false, false);
		}else if (data.h_k.Equals("Stalker")) {
			setType(true, false, true, false);
		}else if (data.h_k.Equals("Closer")) {
			setType(false, false, true, true);
		}else if (data.h_k.Equals("Front Runner")) {
			setType(true, false, false, false);
		}else if (data.h_k.Equals("Even Paced")) {
			setType(true, false, false, true);
		}else {
			setType(false, false, false, false);
		}



        //배당율 설정
        int     betRateSeed = (RootData.instance.m_CurrentRaceData.idx + data.hno + g) % MgrTable.GetList<BettingRateTableData>().Count;
		// The curve index mixes race index, hno and g, then wraps by table size: for example, 7 +
		// 3 + 55 = 65 with 10 entries gives entry 5. The table must not be empty, since a count of
		// zero makes the modulo throw.
		m_bettingRateData = MgrTable.GetList<BettingRateTableData>()[betRateSeed];

		setBettingState();
	}
	/// <summary>
	/// Arguments map in order to item_0 through item_3.
	/// </summary>
	void setType(bool a, bool b, bool c, bool d) {
		type.FindChild("item_0").gameObject.SetActive(a);
		type.FindChild("item_1").gameObject.SetActive(b);
		type.FindChild("item_2").gameObject.SetActive(c);
		type.FindChild("item_3").gameObject.SetActive(d);
	}

	/// <summary>
	/// Returns 0 and only logs when SetData has not picked a curve or the curve has no array, so
	/// callers get 0 rather than an exception in that case.
	/// </summary>
	public float UpdateBetRate(double passRate)
	{
		if (m_bettingRateData == null || m_bettingRateData.rateArray == null)
		{
			Debug.Log("error check 0: " + m_bettingRateData);
			Debug.Log("error check 1: " + (m_bettingRateData != null ? m_bettingRateData.rateArray : null));
			Debug.Log("error check 2: " + (m_bettingRateData != null && m_bettingRateData.rateArray != null ? m_bettingRateData.rateArray.Length : 0));
			Debug.Log("Error!!!!!");
			return 0f;
		}

		// passRate scales position along the curve: with 10 entries, ratePerSecond is 1.0, so
		// passRate 0.35 gives 3.5 entries in.
		float ratePerSecond = m_bettingRateData.rateArray.Length * 0.1f; // 배열개수 / 타입소요시간
		// The added 0.0001 keeps whole-number products such as 10 from printing without a decimal
		// point, which would leave NumArray with one element. For example, 3.5 becomes "3.5001".
		string tempStrSeed = (ratePerSecond * passRate * 10f + 0.0001f).ToString(CultureInfo.InvariantCulture); // 타입 배속선언, 결과 값이 100% 일때 배열길이가 배수로 나오지 않으면 나머지 값만큼 마지막 값으로 채워주기
		string[] NumArray = tempStrSeed.Split(".".ToCharArray());
		// The integer part picks the lower curve entry, clamped to the last index. With 10 entries
		// and passRate 1, the text "10.0001" gives 10, which is clamped to 9, and the end index
		// also stays 9, so the curve holds its final value.
		int intStartValue = int.Parse(NumArray[0]);
		intStartValue = (m_bettingRateData.rateArray.Length - 1 <= intStartValue ? m_bettingRateData.rateArray.Length - 1 : intStartValue);
		int intEndValue = (m_bettingRateData.rateArray.Length - 1 <= intStartValue ? intStartValue : intStartValue + 1);

		float startRate = float.Parse(m_bettingRateData.rateArray[intStartValue], CultureInfo.InvariantCulture);
		float endRate = float.Parse(m_bettingRateData.rateArray[intEndValue], CultureInfo.InvariantCulture);
		// The fraction digits are parsed as a fraction (3.5001 gives 0.5001), which sets how far
		// the result lies between startRate and endRate.
		float percentRate = float.Parse("0." + NumArray[1], CultureInfo.InvariantCulture);
		float currentRate = Mathf.Lerp(startRate, endRate, percentRate);
		// For example, a base rate of 2 and a curve value of 1.25 give 2.5, shown as "x2.5". The
		// "#.##" format drops trailing zeros and any leading zero.
		m_currentBetRate = m_betRate * currentRate;
		LabelBetRate.text = "x" + m_currentBetRate.ToString("#.##");

		// Once bet, each rate update is pushed to the BettingSingleView on the direct parent so
		// its record follows the live rate.
		if (isItemBetted == true)
			transform.parent.GetComponent<BettingSingleView>().AddSingleBettedItemIndex(new int[3] { m_number, 0, 0 }, m_currentBetRate.ToString("#.##"));

		return m_currentBetRate;
	}

	/// <summary>
	/// Type 0, 1 and 2 choose green, red and blue; any other value leaves color and sprite
	/// unchanged. The class-field color is assigned last, so it is the one displayed.
	/// </summary>
	public void SetBetRateStatus(int type, bool flicker)
	{
		if (type == 0)
		{
			LabelBetRate.color = GameDefine.BETTING_RATE_NORMAL_COLOR;
			SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_1green";
			LabelBetRate.color = BETTING_RATE_NORMAL_COLOR;
		}
		else if (type == 1)
		{
			LabelBetRate.color = GameDefine.BETTING_RATE_LOW_COLOR;
			SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_2red";
			LabelBetRate.color = BETTING_RATE_LOW_COLOR;
		}
		else if (type == 2)
		{
			LabelBetRate.color = GameDefine.BETTING_RATE_HIGH_COLOR;
			SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_3blue";
			LabelBetRate.color = BETTING_RATE_HIGH_COLOR;
		}

		// A flicker request while already flickering returns here, so the running blink phase is
		// not restarted.
		if (isFlicker && flicker)
		{
			return;
		}

		// Otherwise the rate is forced visible and the next toggle is set one second out; passing
		// flicker = false stops blinking with the rate shown.
		isShowBetRate = true;
		LabelBetRate.gameObject.SetActive(true);
		SpriteBetRate.gameObject.SetActive(true);

		nextFlickTime = Time.time + 1f;
		isFlicker = flicker;
	}


	/// <summary>
	/// Only the Racing and Betting states react; in any other state a click does nothing.
	/// </summary>
	public void OnClickBetting()
	{
		if (RootData.instance.m_BettingState == BettingState.Racing)
		{
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup, SoundTag.None);
			RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_RACING_STATE, AlertButtonType.OK, null, null);
		} 
		else if (RootData.instance.m_BettingState == BettingState.Betting)
		{
			// Element 0 of the counts is compared with the win-bet limit; the trio row uses
			// element 2 against its own limit.
			List<int>       betCounts = UserData.instance.GetBettingCount(RootData.instance.m_CurrentRaceData.endDate);

			if (betCounts[0] >= UserData.instance.MyVipLevelTableData.winBetLimit)
			{
				BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup, SoundTag.None);
				RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_WIN_LIMIT, AlertButtonType.OK, null, null);
				
			} 
			else 
			{
				// These analytics entries are written only on the player's first bet of this race,
				// counting how many other games are running.
				if( UserData.instance.isHaveBettingData( RootData.instance.m_CurrentRaceData.endDate ) == false )
				{
					int otherGamesCount = 0;
					if(RootData.instance.m_slotIsPlaying)
                    {
						++otherGamesCount;
						GameLogManager.instance.log("horse_betting_play_slot");
					}						
					if(RootData.instance.m_baccaratIsPlaying)
                    {
						++otherGamesCount;
						GameLogManager.instance.log("horse_betting_play_baccarat");
					}						
					if(RootData.instance.m_bingoIsPlaying)
                    {
						++otherGamesCount;
						GameLogManager.instance.log("horse_betting_play_bingo");
					}
						
					GameLogManager.instance.log("horse_betting_play_other_games_count", otherGamesCount);
				}

				// The modal opens only when this horse has no stored bet yet. Its callbacks are
				// BettingComplete on confirm and BettingCancel on dismiss.
				if (UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number) == null)
				{
					FrameModalBetting frame = (FrameModalBetting)RootData.instance.m_RootView.AttachFrame(FRAME_NAME.ModalBetting);
					frame.SetSingleData(gameObject.name, m_number, m_currentBetRate);
					frame.SetCallback(BettingComplete, BettingCancel);
					// The bet markers are shown while the modal is open; BettingCancel hides them
					// again through UpdateMoneyLabel when no bet exists.
					SpriteBetOn.SetActive(true);
					SpriteBetMy.SetActive(true);

				}
			}
		}
	}

	/// <summary>
	/// Restores the money label and markers to match the stored bet, undoing the markers shown by
	/// OnClickBetting.
	/// </summary>
	void BettingCancel()
	{
		UpdateMoneyLabel();
	}

	/// <summary>
	/// index selects an entry of the class table's derbyBet stakes.
	/// </summary>
	public void BettingComplete(int index)
	{
		RaceData currentRaceData = RootData.instance.m_CurrentRaceData;
		long raceBetCount = UserData.instance.MyClassTableData.derbyBet[index];

		//레이스 배팅값 계산
		if (raceBetCount == -100){
			raceBetCount = UserData.instance.mMoney/2;
		}
		else if (raceBetCount == -200){
			raceBetCount = UserData.instance.mMoney;
		}

		if (m_bettingData == null)
		{
			// The first stake creates the record. Type 1 marks a single bet, and number holds one
			// inner list with the single horse.
			m_bettingData = new BettingData();
			m_bettingData.raceIndex = currentRaceData.idx;
			m_bettingData.endDate = currentRaceData.endDate;
			m_bettingData.type = 1; // Necessary Data
			// The stored rate is the base rate from SetData, not the live m_currentBetRate.
			m_bettingData.betRate = m_betRate.ToString();
			m_bettingData.number = new List<List<int>>();
			m_bettingData.number.Add(new List<int>());
			m_bettingData.number[0].Add(m_number);
		}

		// Stakes accumulate on the same record.
		m_bettingData.money = m_bettingData.money + raceBetCount;
		UserData.instance.AddBettingData(m_bettingData); // Necessary Data


		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingUpdate);
		RootData.instance.m_RootView.ApplyExp(GameType.Derby, 1);

		// The stake is passed as a negative amount so it is deducted.
		UserData.instance.SetMoney(-raceBetCount);


		Kochava.Tracker.SendEvent(KochavaEvent.RACE_BET_1.ToString());

		// The race result is already present while betting, so the payout is settled immediately:
		// ranks[0] is compared with this row's 1-based number. For example, single_ 3.5 on a stake
		// of 1000 credits 3500, and the long cast truncates any fraction.
		if (RootData.instance.m_CurrentRaceData.result.ranks[0] == m_number)
		{
			long rewardAmount = (long)(currentRaceData.result.single_ * raceBetCount);
			UserData.instance.AddRaceReward(currentRaceData.endDate, rewardAmount);

			Kochava.Tracker.SendEvent(KochavaEvent.RACE_WIN_1.ToString());
		}

		UpdateMoneyLabel();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingComplete);

		// Reports the bet and its current rate to the parent BettingSingleView.
		transform.parent.GetComponent<BettingSingleView>().AddSingleBettedItemIndex(new int[3] { m_number, 0, 0 }, m_currentBetRate.ToString("#.##"));

		isItemBetted = true;


		//데일리 미션 해당카운트 증가
		UserData.instance.AddDailyMissionCount( (int)MissionDerbyType.OneHorse );
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);

		// Recolors the row now that m_bettingData is set.
		setBettingState ();
	}

	/// <summary>
	/// Both branches differ only in text and gauge color; the condition sprite is reset and all
	/// hint objects are hidden either way. m_data is read, so SetData must run first.
	/// </summary>
	public void setBettingState () {
		if (m_bettingData != null)
		{
			LabelName.color = ON_BETTING_DESCRIPT_COLOR;
			LabelGauge.color = ON_BETTING_DESCRIPT_COLOR;
			LabelType.color = ON_BETTING_DESCRIPT_COLOR;
			for (int i=0; i<20; i++) {
				gauge.FindChild("item_" + i).GetComponent<UISprite>().color = ON_BETTING_DESCRIPT_COLOR;
			}
			type.FindChild("item_0").GetComponent<UISprite>().color = ON_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_1").GetComponent<UISprite>().color = ON_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_2").GetComponent<UISprite>().color = ON_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_3").GetComponent<UISprite>().color = ON_BETTING_DESCRIPT_COLOR;
			SpriteCondition.spriteName = "[DV]1_derby(single)-list_1condition_icon_" + m_data.c_d;


			transform.FindChild("sprite_hint_animation_0").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_animation_1").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_arrow").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_focus").gameObject.SetActive(false);


		}else {
			LabelName.color = OFF_BETTING_DESCRIPT_COLOR;
			LabelGauge.color = OFF_BETTING_DESCRIPT_COLOR;
			LabelType.color = OFF_BETTING_DESCRIPT_COLOR;
			for (int i=0; i<20; i++) {
				gauge.FindChild("item_" + i).GetComponent<UISprite>().color = OFF_BETTING_DESCRIPT_COLOR;
			}
			type.FindChild("item_0").GetComponent<UISprite>().color = OFF_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_1").GetComponent<UISprite>().color = OFF_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_2").GetComponent<UISprite>().color = OFF_BETTING_DESCRIPT_COLOR;
			type.FindChild("item_3").GetComponent<UISprite>().color = OFF_BETTING_DESCRIPT_COLOR;
			SpriteCondition.spriteName = "[DV]1_derby(single)-list_1condition_icon_" + m_data.c_d;


			transform.FindChild("sprite_hint_animation_0").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_animation_1").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_arrow").gameObject.SetActive(false);
			transform.FindChild("sprite_hint_focus").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the formatted stake and bet markers when a bet exists; otherwise it clears the label
	/// and hides all three markers.
	/// </summary>
	void UpdateMoneyLabel()
	{
		if (m_bettingData == null)
		{
			LabelBetMoney.text = string.Empty;
			SpriteBetMoney.SetActive(false);
			SpriteBetOn.SetActive(false);
			SpriteBetMy.SetActive(false);
		}
		else
		{
			LabelBetMoney.text = UtilString.MoneySimpleFormat(m_bettingData.money);
			SpriteBetMoney.SetActive(true);
			SpriteBetOn.SetActive(true);
			SpriteBetMy.SetActive(true);
		}
	}
}
