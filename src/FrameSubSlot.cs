/*
 * Runs a slot machine with an optional double-or-nothing high-low round, all coordinated through
 * SetSlotState, which SlotMachine and HighLowMachine call back into once Awake registers it. A
 * spin charges bet per line times lines up front. ResultSlotMachine adds any reward to the pending
 * m_winnerPaid, and OnPayOut credits that sum on a payout button, on the next spin, or when the
 * frame is left or slides out. Auto mode chains spins through delayed coroutines from the ready
 * and win states and switches itself off when money runs short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FrameSubSlot : FrameBase {
	private SlotMachine SlotMachine;
	private HighLowMachine HighLowMachine;
	private SlotAnimationManager AnimationManager;

	private UIButton SpinButton;
	private UIButton AutoButton;
	private UIButton DoubleButton;
	private UIButton PayoutButton;
	private UIButton BetButton;
	private UIButton LineButton;

	UILabel LabelTotalBet;
	UILabel LabelLineBet;
	UILabel LabelLineCount;
	DynamicLabel LabelWinnerPaid;

	/// <summary>
	/// Current phase of the game, assigned in this class only by SetSlotState.
	/// </summary>
	public SlotState m_state;

	bool isAuto;
	/// <summary>
	/// Reward won but not yet credited. The high-low round multiplies or zeroes it, and it returns
	/// to zero on payout and on reaching ready.
	/// </summary>
	long m_winnerPaid;

	int m_autoDoubleBetCount = 0;

	bool m_isShowPayTable = false;

	public FrameSubSlot() {}

	void Awake()
	{
		SlotMachine = transform.FindChild("SlotMachine").GetComponent<SlotMachine>();
		HighLowMachine = transform.FindChild("HighLowMachine").GetComponent<HighLowMachine>();
		AnimationManager = transform.FindChild("AnimationManager").GetComponent<SlotAnimationManager>();
		SpinButton = transform.FindChild("button_spin").GetComponent<UIButton>();
		AutoButton = transform.FindChild("button_auto").GetComponent<UIButton>();
		DoubleButton = transform.FindChild("button_double").GetComponent<UIButton>();
		PayoutButton = transform.FindChild("button_payout").GetComponent<UIButton>();
		BetButton = transform.FindChild("button_bet").GetComponent<UIButton>();
		LineButton = transform.FindChild("button_line").GetComponent<UIButton>();
		LabelTotalBet = transform.FindChild("label_totalBet").GetComponent<UILabel>();
		LabelLineBet = transform.FindChild("label_lineBet").GetComponent<UILabel>();
		LabelLineCount = transform.FindChild("label_lineCount").GetComponent<UILabel>();
		LabelWinnerPaid = transform.FindChild("label_winnerPaid").GetComponent<DynamicLabel>();

		AnimationManager.gameObject.SetActive(true);
		HighLowMachine.gameObject.SetActive(true);

		// Both machines report phase changes and results through these callbacks, so the callbacks
		// must be registered before any spin.
		SlotMachine.SetData(SetSlotState, ResultSlotMachine);
		HighLowMachine.SetData(SetSlotState, ResultHighLow);
		AnimationManager.SetObject(LabelWinnerPaid);
	}

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		
		m_Name = FRAME_NAME.SubSlot;
		m_Type = FRAME_TYPE.Sub;
	}
	
	public override void OnEnter() {
		base.OnEnter();

		isAuto = false;
		SlotMachine.ShowInit();
		HighLowMachine.gameObject.SetActive(false);
		m_autoDoubleBetCount = 0;
		
		// The saved bet index is clamped to the last entry of the current class's bet table. With
		// four bets and a saved 6, index 3 is used; with nothing saved, the highest bet is chosen.
		int index = UserData.instance.MyClassTableData.slotBet.Length - 1;
		SetBet(Mathf.Min(index, PlayerPrefs.GetInt(UserData.LOCAL_SLOT_BET_INDEX, index)));
		// Line count is not remembered between visits; each entry starts at BET_MAX_LINE.
		SlotMachine.m_bet_line = SlotMachine.BET_MAX_LINE;
		AnimationManager.SetCorrectLine(SlotMachine.m_bet_line, SlotMachine.m_bet_line);
		SetPayTable(true);
		m_winnerPaid = 0;
		LabelWinnerPaid.SetUpdateAnimationValue(0);
		setPayTable();
		SetSlotState(SlotState.SLOT_READY);

		transform.FindChild("background_left").GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-02_machine-side_" + UserData.instance.MyClassTableData.uid;
		transform.FindChild("background_right").GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-02_machine-side_" + UserData.instance.MyClassTableData.uid;
		transform.FindChild("SlotMachine/background_slotMachine").GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-00_roll_back_" + UserData.instance.MyClassTableData.uid;
	}

	public override void	OnLeave	() {
		base.OnLeave();

		// Pending winnings from a slot win or a high-low win are paid out on leaving, so the
		// amount is credited before the frame closes.
		if(m_state == SlotState.SLOT_WIN || m_state == SlotState.HIGHLOW_WIN) {
			OnPayOut();
			SetSlotState(SlotState.SLOT_READY);
		}
	}

	/// <summary>
	/// The game counts as idle only when ready with auto off; any other phase, or auto being on,
	/// counts as playing.
	/// </summary>
	public bool isPlaying {
		get {
			if(m_state == SlotState.SLOT_READY && isAuto == false) {
				return false;
			}
			return true;
		}
	}
	public override void SlideInOut(bool In) {
		base.SlideInOut(In);

		if(In) {
			BaseSingleton<MgrSound>.Instance.SetVolumeGameTag(SoundTag.Slot);
		} else {
			// Sliding out pays a plain slot win, but unlike OnLeave it does not pay a pending
			// high-low win.
			if(m_state == SlotState.SLOT_WIN) {
				OnPayOut();
				SetSlotState(SlotState.SLOT_READY);
			}
		}
	}

	/// <summary>
	/// The labels, the animation manager and the buttons are updated at the end. The HIGHLOW_DRAW
	/// case returns early because its recursive call to HIGHLOW_READY has already done that work.
	/// </summary>
	public void SetSlotState(SlotState state, object value = null) {
		m_state = state;
		switch(state) {
		case SlotState.SLOT_READY:
			HighLowMachine.Hide();
			m_winnerPaid = 0;
			m_autoDoubleBetCount = 0;
			// In auto mode a spin follows half a second after reaching ready. The callback
			// rechecks isAuto, so turning auto off during the wait cancels the spin.
			if(isAuto) {
				StartCoroutine(delayAction(0.5f, () => {if(isAuto) OnClickSpin();}));
			}
			UpdateLabel();
			break;
		case SlotState.SLOT_PLAYING:
			break;
		case SlotState.SLOT_WIN:
			if(isAuto) {
				// After a win, auto waits two seconds and then calls OnClickSpin, which pays out
				// the win and spins again.
				StartCoroutine(delayAction(2.0f, () => {if(isAuto) OnClickSpin();}));
			}
			break;
		case SlotState.HIGHLOW_READY:
			StartCoroutine(HighLowMachine.Show());
			HighLowMachine.Initialize();
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_DOUBLE_START, SoundLayer.Game, SoundTag.Slot);
			break;
		case SlotState.HIGHLOW_PLAYING:
			break;
		case SlotState.HIGHLOW_WIN:
			break;
		case SlotState.HIGHLOW_DRAW:
			// A draw restarts the high-low round with the same pending amount.
			SetSlotState(SlotState.HIGHLOW_READY);
			return;
		case SlotState.HIGHLOW_LOSE:
			break;
		}

		UpdateLabel();
		AnimationManager.SetState(state);
		SetButtonState(state);
	}

	public void SetButtonState(SlotState state) {
		bool isReady = state == SlotState.SLOT_READY;
		bool isPlay = state == SlotState.SLOT_PLAYING;
		bool isWin = state == SlotState.SLOT_WIN;
		bool isHighLowWin = state == SlotState.HIGHLOW_WIN;
		// HIGHLOW_WIN counts both as a win for the double button and as a high-low phase that
		// hides the spin button.
		bool isHighLow = state == SlotState.HIGHLOW_READY || state == SlotState.HIGHLOW_PLAYING || state == SlotState.HIGHLOW_WIN;

		BetButton.enabled = isPlay == false ? true : false;
		BetButton.state = isPlay == false ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		LineButton.enabled = isPlay == false ? true : false;
		LineButton.state = isPlay == false ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

		DoubleButton.enabled = isWin || isHighLowWin ? true : false;
		DoubleButton.state = isWin || isHighLowWin ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

		// Spin is enabled in ready and in win, where a press first pays out, but never while auto
		// is on.
		SpinButton.enabled = (isReady || isWin) && !isAuto ? true : false;
		SpinButton.state = (isReady || isWin) && !isAuto ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;

		SpinButton.gameObject.SetActive(!isHighLow);
		PayoutButton.gameObject.SetActive(isWin);
		AutoButton.gameObject.SetActive(!isWin);
		SetAutoButtonState();

		HighLowMachine.SetPayoutButtonState(state);
	}

	void SetAutoButtonState() {
		AutoButton.normalSprite = isAuto ? "[DV]2_slot(2)-03[btn]_04-auto_on" : "[DV]2_slot(2)-03[btn]_04-auto_on(white)";
	}

	public void UpdateLabel() {
		LabelTotalBet.text = (SlotMachine.m_bet_money * SlotMachine.m_bet_line).ToString().CommaFormat(); 
		LabelLineBet.text = SlotMachine.m_bet_money.MoneySimpleFormat();
		LabelLineCount.text = SlotMachine.m_bet_line.ToString();
	}

	public void ResultSlotMachine(SlotResultData resultData) 
	{
		// A result is a win only with a positive reward and at least one matching tile. The state
		// moves to SLOT_WIN only when the animation manager invokes the callback, so it stays
		// SLOT_PLAYING meanwhile.
		if(resultData != null && resultData.reward > 0 && resultData.correctTileList.Count > 0) {
			Action CallBack = () => {
				SetSlotState(SlotState.SLOT_WIN, resultData);
			};
			m_winnerPaid += resultData.reward;
			AnimationManager.CorrectAnimation(resultData, CallBack);
			for(int i=0; i<resultData.payTableDataList.Count;++i) {
				SlotPayTableData data = resultData.payTableDataList[i];
			}
			UserData.instance.AddDailyMissionCount(UserData.DAILY_MISSION.Slot_Win, 1);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null);
			GameLogManager.instance.log("slot_win", 1);
			PlayLogManager.instance.log("slot_max_bet", 0, resultData.maxBet);
		} else {
			long bet = SlotMachine.m_bet_money * SlotMachine.m_bet_line;
			int slotuid = PlayerPrefs.GetInt("slotuid");
			SetSlotState(SlotState.SLOT_READY, resultData);
			GameLogManager.instance.log("slot_fail", 1);
		}
		// Experience is granted on every result by line count, whether the spin won or lost.
		RootData.instance.m_RootView.ApplyExp(GameType.Slot, SlotMachine.m_bet_line);
	}

	public void ResultHighLow(int resultType, float rate) 
	{
		// resultType 0 is a win, 1 a loss, and any other value a draw.
		if(resultType == 0) {
			// A double win multiplies the pending payout by rate, truncated to a whole number; e.g. 150 at
			// rate 2 gives 300.
			m_winnerPaid = (long)(m_winnerPaid * rate);
			LabelWinnerPaid.gameObject.SetActive(true);
			LabelWinnerPaid.SetValue(LabelWinnerPaid.currentValue, m_winnerPaid, 0.5f);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null);
			UserData.instance.AddDailyMissionCount(UserData.DAILY_MISSION.Slot_DoubleWin, 1);
			SetSlotState(SlotState.HIGHLOW_WIN);
			GameLogManager.instance.log("slot_double_win", 1);
			PlayLogManager.instance.log("slot_double_win", 1);
		} else if(resultType == 1) {
			m_winnerPaid = 0;
			LabelWinnerPaid.SetUpdateAnimationValue(0);
			LabelWinnerPaid.gameObject.SetActive(true);
			// A loss passes through HIGHLOW_LOSE so the animation manager receives it, then
			// returns straight to ready.
			SetSlotState(SlotState.HIGHLOW_LOSE);
			SetSlotState(SlotState.SLOT_READY);
			GameLogManager.instance.log("slot_double_fail", 1);
			PlayLogManager.instance.log("slot_double_fail", 1);
			long bet = SlotMachine.m_bet_money * SlotMachine.m_bet_line;
			int slotuid = PlayerPrefs.GetInt("slotuid");
		} else {
			SetSlotState(SlotState.HIGHLOW_DRAW);
		}
		m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
	}

	public void OnClickSpin() {
		if(m_state == SlotState.SLOT_READY) {
			long need = SlotMachine.m_bet_money * SlotMachine.m_bet_line;
			// When money is short, the need notice appears only for a manual press. Auto mode is
			// switched off silently and the buttons are refreshed to the ready layout.
			if(UserData.instance.mMoney < need) {
				if(isAuto == false) {
					RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.NeedMoney, "slot", need);
				}
				isAuto = false;
				SetButtonState(SlotState.SLOT_READY);
				return;
			}
			// The stake goes to SetMoney as a negative amount; for example, 100 per line on 9
			// lines passes -900.
			UserData.instance.SetMoney(-need);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
			SlotMachine.DoSpin();
			SetSlotState(SlotState.SLOT_PLAYING);
			UserData.instance.AddDailyMissionCount(UserData.DAILY_MISSION.Slot_MinigameCount, 1);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null);
			UserData.instance.addPigMoney(need);
			GameLogManager.instance.log("slot_use_gold", need);
			GameLogManager.instance.log("slot_play_count", 1);
			GameLogManager.instance.log("slot_bet_index", SlotMachine.m_bet_index);
			PlayLogManager.instance.log("slot_use_gold", need);
			PlayLogManager.instance.log("slot_play_count", 1);
			// A persisted spin counter is advanced once per paid spin.
			int slotuid = PlayerPrefs.GetInt("slotuid") + 1;
			PlayerPrefs.SetInt("slotuid", slotuid);

			// The pay table slides shut whenever a spin starts.
			m_isShowPayTable = false;
			SetPayTable(m_isShowPayTable);
		} else if(m_state == SlotState.SLOT_WIN || m_state == SlotState.HIGHLOW_WIN) 
		{
			// From a win, a spin press first pays out and returns to ready, then recurses once so
			// the spin starts from ready.
			OnPayOut();
			SetSlotState(SlotState.SLOT_READY);
			OnClickSpin();
		}
	}

	public void OnClickPayTable() {
		SetPayTable(!m_isShowPayTable);
	}

	public void SetPayTable(bool flag) {
		Transform parent = transform.FindChild("PayTable/contents");
		m_isShowPayTable = flag;
		if(flag) {
			TweenPosition.Begin(parent.gameObject, 0.5f, new Vector3(0, 20, 0)).method = UITweener.Method.BounceIn;
			parent.transform.FindChild("button/sprite").localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		} else {
			TweenPosition.Begin(parent.gameObject, 0.4f, new Vector3(0, 545, 0)).method = UITweener.Method.EaseOut;
			parent.transform.FindChild("button/sprite").localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		}
	}

	public void OnPayOut() {
		long bet = SlotMachine.m_bet_money * SlotMachine.m_bet_line;
		int slotuid = PlayerPrefs.GetInt("slotuid");
		// The pending sum is added to both money and score, then cleared, so a second payout in a
		// row credits zero.
		UserData.instance.SetMoney(m_winnerPaid);
		UserData.instance.addScore(m_winnerPaid);
		GameLogManager.instance.log("slot_get_gold", m_winnerPaid);
		PlayLogManager.instance.log("slot_get_gold", m_winnerPaid);
		m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
		m_Root.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_SLOT_MONEY);
		m_winnerPaid = 0;
		LabelWinnerPaid.SetUpdateAnimationValue(0);
	}

	public void OnClickAuto() {
		isAuto = !isAuto;
		SetAutoButtonState();
		// Turning auto on starts a spin at once. Turning it off only stops the pending delayed
		// spins when their callbacks recheck isAuto.
		if(isAuto)
			OnClickSpin();
	}

	public void OnClickBet() {
		if(m_state != SlotState.SLOT_PLAYING) {
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_BET_CHANGE, SoundLayer.Game, SoundTag.Slot);
			// The bet index wraps to 0 after the last entry of the class's bet table and is saved,
			// so OnEnter restores it next time.
			int betIndex = SlotMachine.m_bet_index + 1;
			if(betIndex >= UserData.instance.MyClassTableData.slotBet.Length) {
				betIndex = 0;
			}
			PlayerPrefs.SetInt(UserData.LOCAL_SLOT_BET_INDEX, betIndex);
			SetBet(betIndex);
		}
	}

	public void SetBet(int index) {
		SlotMachine.m_bet_money = UserData.instance.MyClassTableData.slotBet[index];
		SlotMachine.m_bet_index = index;
		UpdateLabel();
	}

	public void OnClickLine() {
		if(m_state != SlotState.SLOT_PLAYING) {
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_LINE_CHANGE, SoundLayer.Game, SoundTag.Slot);
			// Line count cycles from 1 up to BET_MAX_LINE and then back to 1.
			int lineCount = SlotMachine.m_bet_line +1;
			if(lineCount > SlotMachine.BET_MAX_LINE)
				lineCount = 1;
			SlotMachine.m_bet_line = lineCount;
			AnimationManager.SetCorrectLine(lineCount, SlotMachine.m_bet_line);
			UpdateLabel();
		}
	}

	public void OnClickDouble() {
		if(m_state == SlotState.SLOT_WIN || m_state == SlotState.HIGHLOW_WIN) {
			SetSlotState(SlotState.HIGHLOW_READY);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null);
			GameLogManager.instance.log("slot_double", 1);
			PlayLogManager.instance.log("slot_double", 1);
		}
	}

	public void OnClickPayOut() {
		OnPayOut();
		SetSlotState(SlotState.SLOT_READY);
	}

	public void OnClickDoubleUp() {
		// Up and down guesses reach the high-low machine as 0 and 1, and only while a round is
		// waiting for a guess.
		if(m_state == SlotState.HIGHLOW_READY) {
			HighLowMachine.Check(0);
		}
	}

	public void OnClickDoubleDown() {
		if(m_state == SlotState.HIGHLOW_READY) {
			HighLowMachine.Check(1);
		}
	}

	public void OnClickDoublePayout() {
		if(m_state == SlotState.HIGHLOW_WIN) {
			OnPayOut();
			SetSlotState(SlotState.SLOT_READY);
			GameLogManager.instance.log("slot_double_check_out", 1);
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then runs the callback. Callers recheck state inside the
	/// callback, since the state may have changed by then.
	/// </summary>
	IEnumerator delayAction(float time, Action callback) {
		yield return new WaitForSeconds(time);
		callback();
	}

	void setPayTable() {
		transform.FindChild("PayTable/contents/background").GetComponent<UISprite>().spriteName = "slot_paytable_" + RootData.instance.m_currentClassType;

		List<SlotPayTableData> list = MgrTable.GetList<SlotPayTableData>("category", RootData.instance.m_currentClassType.ToString());
		// Each of the 12 pay labels shows the pay of the last table row for the current class
		// whose index matches. A label with no matching row or a zero pay is hidden.
		for(int index=0; index<12; ++index) {
			UILabel label = transform.FindChild("PayTable/contents/label_pay_" + index).GetComponent<UILabel>();
			int pay = 0;
			foreach(SlotPayTableData data in list) {
				if(data.index == index)
					pay = data.pay;
			}

			if(pay > 0) {
				label.text = "X " + pay;
				label.gameObject.SetActive(true);
			} else {
				label.gameObject.SetActive(false);
			}
		}
	}
}
