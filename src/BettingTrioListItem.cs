/*
 * Drives one row of the trio betting list, where a bet names three horses that must take the top
 * three places in any order. SetData stores the three numbers and the base rate, restores any
 * existing bet and seeds a rate curve from the shared table. UpdateBetRate then moves the shown
 * rate along that curve, pinned at the base rate while IsPlayHorseRacing is true and capped at
 * 999.9. Clicking opens the betting modal when betting is open and under the trio limit. Its
 * completion callback records and charges the stake, credits a reward at once on a matching
 * result, and reports the bet to a BettingTrioView three levels up.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;


public class BettingTrioListItem : MonoBehaviour 
{
	UILabel                 LabelBetRate;
	UILabel                 LabelBetMoney;
	UISprite				SpriteNumber;
	UISprite				SpriteBetRate;
	GameObject				SpriteBetMoney;
	GameObject				SpriteBetOn;
	GameObject				SpriteBetMy;

	BettingData m_bettingData;
	BettingRateTableData m_bettingRateData;
	/// <summary>
	/// The three horse numbers in the order given; the title sprite is built from m_number3.
	/// </summary>
	int m_number1;
	int m_number2;
	int m_number3;
	float m_betRate;
	float m_currentBetRate;
	bool isFlicker = false;
	float nextFlickTime = 0;

	/// <summary>
	/// Set only in BettingComplete; afterwards each UpdateBetRate re-reports the rate to the trio
	/// view.
	/// </summary>
	public bool isItemBetted = false;
	bool isShowBetRate = true;

	/// <summary>
	/// Same one-second show/hide cycle as the single row, driven by isFlicker and nextFlickTime.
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

	public void CreateUI()
	{
		LabelBetRate            = transform.FindChild("label_bet_rate").GetComponent<UILabel>();
		LabelBetMoney           = transform.FindChild("label_bet_money").GetComponent<UILabel>();
		SpriteNumber			= transform.FindChild("sprite_number").GetComponent<UISprite>();
		SpriteBetRate			= transform.FindChild("sprite_bet_rate").GetComponent<UISprite>();
		SpriteBetMoney			= transform.FindChild("sprite_bet_money").gameObject;
		SpriteBetOn				= transform.FindChild("sprite_bet_on").gameObject;
		SpriteBetMy				= transform.FindChild("sprite_bet_my").gameObject;
	}

	public void SetData(int index0, int index1, int index2, float betRate, int totalPr)
	{
		m_number1 = index0;
		m_number2 = index1;
		m_number3 = index2;
		m_betRate = betRate;

		// Only the shown text is clamped; m_betRate keeps the unclamped value, which UpdateBetRate
		// multiplies and then caps at 999.9.
		if (betRate > 1000f) 
		{
			betRate = 999.99f;
		}
			
		LabelBetRate.text = "x" + betRate.ToString("#.##");
		LabelBetRate.gameObject.SetActive(true);
		SpriteBetRate.gameObject.SetActive(true);
		// Unlike the single row, SetData also stops any blinking.
		isFlicker = false;

		nextFlickTime = 0;

		m_bettingData = UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number1, m_number2, m_number3);
		// The seed also adds totalPr: for example, race 7, horses 1, 2, 3 and totalPr 40 give 53,
		// which with 10 entries picks entry 3. An empty table makes the modulo throw.
		int     betRateSeed = ((RootData.instance.m_CurrentRaceData.idx + m_number1 + m_number2 + m_number3 + totalPr) % MgrTable.GetList<BettingRateTableData>().Count);
		m_bettingRateData = MgrTable.GetList<BettingRateTableData>()[betRateSeed];
		UpdateMoneyLabel();
	}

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

		// Same curve lookup and interpolation as the single row: the integer part picks the entry
		// and the fraction sets the blend.
		float ratePerSecond = m_bettingRateData.rateArray.Length * 0.1f; // 배열개수 / 타입소요시간
		string tempStrSeed = (ratePerSecond * passRate * 10f + 0.0001f).ToString(CultureInfo.InvariantCulture); // 타입 배속선언, 결과 값이 100% 일때 배열길이가 배수로 나오지 않으면 나머지 값만큼 마지막 값으로 채워주기
		string[] NumArray = tempStrSeed.Split(".".ToCharArray());
		int intStartValue = int.Parse(NumArray[0]);
		intStartValue = (m_bettingRateData.rateArray.Length - 1 <= intStartValue ? m_bettingRateData.rateArray.Length - 1 : intStartValue);
		int intEndValue = (m_bettingRateData.rateArray.Length - 1 <= intStartValue ? intStartValue : intStartValue + 1);

		float startRate = float.Parse(m_bettingRateData.rateArray[intStartValue], CultureInfo.InvariantCulture);
		float endRate = float.Parse(m_bettingRateData.rateArray[intEndValue], CultureInfo.InvariantCulture);
		// As in the single row, the fraction digits are parsed as a fraction.
		float percentRate = float.Parse("0." + NumArray[1], CultureInfo.InvariantCulture);
		float currentRate = Mathf.Lerp(startRate, endRate, percentRate);

		#region " 배팅율 고정 "

		// While IsPlayHorseRacing is true the curve is ignored and the rate equals the base rate.
		if (RootData.instance.IsPlayHorseRacing())
		{
			currentRate = 1f;
		}

		#endregion

		m_currentBetRate = m_betRate * currentRate;
		// Caps the live rate; for example, a base of 500 times 2.4 gives 1200, which is shown as
		// 999.9.
		if (m_currentBetRate >= 999.9)
			m_currentBetRate = 999.9f;
		
		LabelBetRate.text = "x" + m_currentBetRate.ToString("#.##");

		// The trio view sits three transform levels above this row, so the hierarchy must keep
		// that depth.
		if (isItemBetted == true)
			transform.parent.parent.parent.GetComponent<BettingTrioView>().AddTrioBettedItemIndex(new int[3] { m_number1, m_number2, m_number3 }, m_currentBetRate.ToString("#.##"));

		return m_currentBetRate;
	}

	public void SetBetRateStatus(int type, bool flicker)
	{
		// Types 0 and 2 both use green; type 1 uses red, and any other value leaves color and
		// sprite unchanged.
		if (type == 0 || type == 2)
		{
			LabelBetRate.color = GameDefine.BETTING_RATE_NORMAL_COLOR;
			SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_1green";
		}
		else if (type == 1)
		{
			LabelBetRate.color = GameDefine.BETTING_RATE_LOW_COLOR;
			SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_2red";
		}

		// An already-running blink is left untouched when flicker is requested again.
		if (isFlicker && flicker)
		{
			return;
		}

		isShowBetRate = true;
		LabelBetRate.gameObject.SetActive(true);

		nextFlickTime = Time.time + 1f;
		isFlicker = flicker;
	}

	public void OnClickBetting()
	{
		if (RootData.instance.m_BettingState == BettingState.Racing)
		{
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup, SoundTag.None);
			RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_RACING_STATE, AlertButtonType.OK, null, null);
		} 
		else if (RootData.instance.m_BettingState == BettingState.Betting)
		{
			List<int>       betCounts = UserData.instance.GetBettingCount(RootData.instance.m_CurrentRaceData.endDate);

			// Element 2 of the bet counts is checked against the trio limit.
			if (betCounts[2] >= UserData.instance.MyVipLevelTableData.trioBetLimit)
			{
				BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup, SoundTag.None);
				RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_TRIO_LIMIT, AlertButtonType.OK, null, null);
			} 
			else 
			{
				// Analytics are written only on the player's first bet of this race.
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

				// The modal opens only when no bet exists for this exact ordered triple.
				if (UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number1, m_number2, m_number3) == null)
				{
					Debug.Log("GetBettingData : [" + m_number1 + "][" + m_number2 + "][" + m_number3 + "]");

					// The title switches from gray to normal while the modal is open; on cancel,
					// UpdateMoneyLabel restores gray if no bet was stored.
					SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number3;


					FrameModalBetting frame = (FrameModalBetting)RootData.instance.m_RootView.AttachFrame(FRAME_NAME.ModalBetting);
					frame.SetTrioData( gameObject.name, m_number1, m_number2, m_number3, m_currentBetRate );
					frame.SetCallback(BettingComplete, BettingCancel);

					SpriteBetOn.SetActive(true);
					SpriteBetMy.SetActive(true);
				}
			}
		}
	}

	void BettingCancel()
	{
		UpdateMoneyLabel();
	}

	/// <summary>
	/// Same settlement flow as the single row: resolve the stake, record it, charge it and pay any
	/// win at once.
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
			m_bettingData = new BettingData();
			m_bettingData.raceIndex = currentRaceData.idx;
			m_bettingData.endDate = currentRaceData.endDate;
			// Type 3 marks a trio record, whose inner list holds the three numbers in stored
			// order.
			m_bettingData.type = 3; // Necessary Data
			m_bettingData.betRate = m_betRate.ToString();
			m_bettingData.number = new List<List<int>>();
			m_bettingData.number.Add(new List<int>());
			m_bettingData.number[0].Add(m_number1);
			m_bettingData.number[0].Add(m_number2);
			m_bettingData.number[0].Add(m_number3);
		}

		m_bettingData.money = m_bettingData.money + raceBetCount;
		UserData.instance.AddBettingData(m_bettingData); // Necessary Data

		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingUpdate);
		RootData.instance.m_RootView.ApplyExp(GameType.Derby, 1); 

		UserData.instance.SetMoney(-raceBetCount); // -마이너스 소모해야함

		Kochava.Tracker.SendEvent(KochavaEvent.RACE_BET_3.ToString());


		// The six clauses cover every ordering, so the bet wins whenever the top three ranks are
		// exactly these horses. For example, ranks 5, 2, 8 match numbers 2, 5, 8.
		if (
			(currentRaceData.result.ranks[0] == m_number1 && currentRaceData.result.ranks[1] == m_number2 && currentRaceData.result.ranks[2] == m_number3)
			||
			(currentRaceData.result.ranks[0] == m_number1 && currentRaceData.result.ranks[1] == m_number3 && currentRaceData.result.ranks[2] == m_number2) 
			||
			(currentRaceData.result.ranks[0] == m_number2 && currentRaceData.result.ranks[1] == m_number3 && currentRaceData.result.ranks[2] == m_number1)
			||
			(currentRaceData.result.ranks[0] == m_number2 && currentRaceData.result.ranks[1] == m_number1 && currentRaceData.result.ranks[2] == m_number3)
			||
			(currentRaceData.result.ranks[0] == m_number3 && currentRaceData.result.ranks[1] == m_number1 && currentRaceData.result.ranks[2] == m_number2)
			||
			(currentRaceData.result.ranks[0] == m_number3 && currentRaceData.result.ranks[1] == m_number2 && currentRaceData.result.ranks[2] == m_number1)
			)
		{
			// The payout is triple_ times the stake, truncated to a whole amount.
			long rewardAmount = (long)(currentRaceData.result.triple_ * raceBetCount);
			UserData.instance.AddRaceReward(currentRaceData.endDate, rewardAmount);

			Kochava.Tracker.SendEvent(KochavaEvent.RACE_WIN_3.ToString());
		}

		UpdateMoneyLabel();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingComplete);

		isItemBetted = true;

		// Reports the bet to the BettingTrioView three levels up, just as UpdateBetRate does
		// later.
		transform.parent.parent.parent.GetComponent<BettingTrioView>().AddTrioBettedItemIndex(new int[3] { m_number1, m_number2, m_number3 }, m_currentBetRate.ToString("#.##"));

		//데일리 미션 해당카운트 증가
		UserData.instance.AddDailyMissionCount( (int)MissionDerbyType.ThreeHorse );
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);
	}

	/// <summary>
	/// With no bet, the label is cleared, the markers are hidden and a gray title is shown; with a
	/// bet, the formatted stake and normal title are shown.
	/// </summary>
	void UpdateMoneyLabel()
	{
		if (m_bettingData == null)
		{
			LabelBetMoney.text = string.Empty;
			SpriteBetMoney.SetActive(false);
			SpriteBetOn.SetActive(false);
			SpriteBetMy.SetActive(false);
			SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number3 + "_gray";
		}
		else
		{
			LabelBetMoney.text = UtilString.MoneySimpleFormat(m_bettingData.money);
			SpriteBetMoney.SetActive(true);
			SpriteBetOn.SetActive(true);
			SpriteBetMy.SetActive(true);
			SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number3;
		}
	}
}
