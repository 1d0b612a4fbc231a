/*
 * Drives the video poker screen: OnEnter builds a VideopokerMachine, hands it this frame and the
 * first configured bet, and fills the pay-table board, while click handlers forward input to the
 * machine. Each setState call starts delaySetState as a coroutine that plays one state's visuals,
 * sounds, money changes and logs, then refreshes the buttons from machine.state as it stands once
 * the waits end. Awake must cache the child widgets first, and machine must exist before Update
 * keys, SlideInOut or clicks read it. boardBetFlicker is shared: delaySetState sets or clears it
 * and Update blinks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FrameSubVideopoker : FrameBase
{
	private UILabel label_descript;
	private UILabel label_bet_amount;
	/// <summary>
	/// Animated number label; the win states count it up with SetValue, and the ready and
	/// double-lose paths reset its text to "0".
	/// </summary>
	private DynamicLabel label_winpaid;
	private UIButton button_payout;
	private UIButton button_double;
	private UIButton button_deal;
	private UIButton button_draw;
	
	private UIButton button_black;
	private UIButton button_red;
	private UIButton button_clover;
	private UIButton button_diamond;
	private UIButton button_spade;
	private UIButton button_heart;
	
	private UIButton button_bet;
	
	/// <summary>
	/// One Card per hand position, indexed like machine.playerCardIndexArray and
	/// machine.playerHoldStateArray.
	/// </summary>
	private Card[] cardItems;
	/// <summary>
	/// One highlight object per bet step; Awake hides all of them.
	/// </summary>
	private GameObject[] betSelected;
	
	private VideopokerMachine machine;

	private Transform animationManager;
	private Transform doubleGame;
	
	/// <summary>
	/// Time.time after which Update next toggles boardBetFlicker.
	/// </summary>
	private float nextFlickTime;
	/// <summary>
	/// Pay-table label of the current win, painted gold in POKER_WIN and blinked by Update; null
	/// means nothing blinks, and POKER_READY restores it and sets it back to null.
	/// </summary>
	private GameObject boardBetFlicker;
	
	public FrameSubVideopoker() {
	}
	
	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		
		m_Name = FRAME_NAME.SubVideopoker;
		m_Type = FRAME_TYPE.Sub;
		
	}
	
	/// <summary>
	/// Lookups go by child path, so a renamed or missing child makes FindChild return null and the
	/// GetComponent call that follows throws.
	/// </summary>
	private void Awake()
	{
		label_descript = transform.FindChild("label_descript").GetComponent<UILabel>();
		label_bet_amount = transform.FindChild("label_bet_amount").GetComponent<UILabel>();
		label_winpaid = transform.FindChild("label_winpaid").GetComponent<DynamicLabel>();
		button_payout = transform.FindChild("button_payout").GetComponent<UIButton>();
		button_double = transform.FindChild("button_double").GetComponent<UIButton>();
		button_deal = transform.FindChild("button_deal").GetComponent<UIButton>();
		button_draw = transform.FindChild("button_draw").GetComponent<UIButton>();
		button_black = transform.FindChild("doubleGame/button_black").GetComponent<UIButton>();
		button_red = transform.FindChild("doubleGame/button_red").GetComponent<UIButton>();
		button_clover = transform.FindChild("doubleGame/button_clover").GetComponent<UIButton>();
		button_diamond = transform.FindChild("doubleGame/button_diamond").GetComponent<UIButton>();
		button_spade = transform.FindChild("doubleGame/button_spade").GetComponent<UIButton>();
		button_heart = transform.FindChild("doubleGame/button_heart").GetComponent<UIButton>();
		button_bet = transform.FindChild("button_betone").GetComponent<UIButton>();
		
		animationManager = transform.FindChild("AnimationManager");
		doubleGame = transform.FindChild("doubleGame");
		
		// Children cardItem_0 onward map to hand positions; each card's starting scale is recorded
		// before the win branch tweens losing cards up to 1.2.
		cardItems = new Card[VideopokerMachine.PLAYER_CARD_COUNT];
		for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i)
		{
			cardItems[i] = transform.FindChild("cardItems/cardItem_"+i).GetComponent<Card>();
			cardItems[i].SetOriginScale(cardItems[i].transform.localScale);
		}
		
		betSelected = new GameObject[VideopokerMachine.BET_MAX_COUNT];
		for (int i = 0; i < VideopokerMachine.BET_MAX_COUNT; ++i)
		{
			betSelected[i] = transform.FindChild("board/sprite_select_"+i).gameObject;
			betSelected[i].SetActive(false);
		}
	}
	
	void Update() {
		// Blink cycle: the label stays visible for 0.7 s and hidden for 0.5 s, e.g. shown at t=10,
		// hidden at 10.7, shown again at 11.2.
		if (boardBetFlicker != null && Time.time > nextFlickTime) {
			bool active = !boardBetFlicker.activeSelf;
			boardBetFlicker.SetActive(active);
			nextFlickTime = Time.time + (active ? 0.7f : 0.5f);
		}
		
		// Keyboard test hooks that print the card table and the pay result and force states; the
		// fixed hand needs GameDebug.CHEET_KEY. They read machine, so they throw if a key is
		// pressed before OnEnter has created it.
		if (Input.GetKeyDown(KeyCode.Space)) {
			Debug.Log(machine.getInfoCardStateTable());
			Debug.Log(machine.checkPay().name);
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			machine.setState(VideopokerState.POKER_READY);
		}
		// From POKER_READY the cheat key deals; from POKER_DEAL it replaces the dealt hand with a
		// fixed one and draws.
		if (GameDebug.CHEET_KEY && Input.GetKeyDown(KeyCode.Keypad0)) {
			if (machine.state == VideopokerState.POKER_READY) {
				machine.setState(VideopokerState.POKER_DEAL);
			}else if (machine.state == VideopokerState.POKER_DEAL) {
				// Clears the suit-by-number table to -1 so only the five entries set below count;
				// each stored value is the position in the hand.
				for (int i = 0; i < VideopokerMachine.CARD_TYPE_COUNT; ++i) {
					for (int j = 0; j < VideopokerMachine.CARD_NUMBER_COUNT; ++j) {
						machine.playerCardStateTable[i, j] = -1;
					}
				}
				machine.playerCardStateTable[0, 10] = 0;
				machine.playerCardStateTable[1, 9] = 1;
				machine.playerCardStateTable[0, 11] = 2;
				machine.playerCardStateTable[2, 12] = 3;
				machine.playerCardStateTable[0, 0] = 4;
				
				// Rebuilds the card indices from the table; column j is zero-based, so it passes
				// j+1, e.g. entry [0,10] gives CARD_SETTING.getIndex(0, 11) at position 0.
				for (int i = 0; i < VideopokerMachine.CARD_TYPE_COUNT; ++i) {
					for (int j = 0; j < VideopokerMachine.CARD_NUMBER_COUNT; ++j) {
						int index = machine.playerCardStateTable[i, j];
						if (index >= 0) {
							int cardIndex = CARD_SETTING.getIndex(i, j+1);
							machine.playerCardIndexArray[index] = cardIndex;
						}
					}
				}
				// Marks every position held, so the POKER_DRAW visuals flip none of the forced
				// cards.
				for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
					machine.playerHoldStateArray[i] = 1;
				}
				machine.draw();
			}
		}
		if (Input.GetKeyDown(KeyCode.Keypad8)) {
		}
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// A fresh machine is created on every entry, and the first entry of the class table's
		// videopokerBet list is its bet amount.
		machine = new VideopokerMachine();
		machine.setData(this, UserData.instance.MyClassTableData.videopokerBet[0]);
		
		List<VideopokerPayTableData> list = MgrTable.GetList<VideopokerPayTableData>();
		foreach(VideopokerPayTableData item in list) {
			int uid = item.uid;
			
			for (int i = 0; i < VideopokerMachine.BET_MAX_COUNT; ++i) {
				// Board value is pay x multiplier x base bet, with the cast to long before
				// multiplying, e.g. pay 5, i = 2, base 100 gives 1500, shown through CommaFormat;
				// POKER_WIN later finds these labels by the same board/label_bet_{i}_{uid} path.
				long amount = (long)item.pay * (i+1) * UserData.instance.MyClassTableData.videopokerBet[0];
				transform.FindChild("board/label_bet_"+i+"_"+uid).GetComponent<UILabel>().text = UtilString.CommaFormat(amount.ToString());
			}
		}
		updateBet();
	}
	
	public override void OnLeave()
	{
		base.OnLeave();
	}
	
	public override void SlideInOut(bool In) {
		base.SlideInOut(In);
		if (In) {
			MgrSound.Instance.SetVolumeGameTag(SoundTag.Videopoker);
		} else {
			// An unpaid win is paid out and the machine reset to POKER_READY as the frame slides
			// out.
			if (machine.state == VideopokerState.POKER_WIN || machine.state == VideopokerState.DOUBLE_WIN) {
				machine.payout();
				machine.setState(VideopokerState.POKER_READY);
			}
		}
	}
	
	public void setState(VideopokerState _state) {
		// Starts by name and does not stop earlier runs, so a state change that arrives during
		// another state's waits runs alongside it.
		StartCoroutine("delaySetState", _state);
	}
	IEnumerator delaySetState(VideopokerState _state) {
		// Ends any blinking with the label left visible and white, credits a pending winPaid to
		// money once and zeroes it, then closes the win and double panels.
		if (_state == VideopokerState.POKER_READY) {
			if (boardBetFlicker != null) {
				boardBetFlicker.SetActive(true);
				boardBetFlicker.GetComponent<UILabel>().color = Color.white;
				boardBetFlicker = null;
			}
			
			if (machine.winPaid > 0) {
				UserData.instance.SetMoney(machine.winPaid);
				machine.winPaid = 0;
                m_Root.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_VIDEOPOKER_MONEY);
				m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
				label_winpaid.label.text = "0";
				
				MgrSound.Instance.PlaySound(CommonSound.COMMON_GOLD_UPCOUNT);
			}
			label_winpaid.label.text = "0";
			
			animationManager.gameObject.SetActive(false);
			doubleGame.gameObject.SetActive(false);

			// Every card is set back face down (Flip) with its hold badge hidden and its front
			// undimmed.
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				cardItems[i].setNumber(machine.playerCardIndexArray[i]);
				cardItems[i].SetState(Card.CardState.Flip);
				cardItems[i].transform.FindChild("hold").gameObject.SetActive(false);
				cardItems[i].transform.FindChild("Front").GetComponent<UISprite>().color = new Color(1f,1f,1f);
			}
			for (int i = 0; i < MgrTable.GetList<VideopokerPayTableData>().Count; ++i) {
				this.transform.FindChild("board/label_name_"+i).gameObject.SetActive(false);
			}
			label_descript.text = "Click DEAL to start.";
		} else if (_state == VideopokerState.POKER_DEAL) {
			// The bet is charged here, not in OnClickDeal: SetMoney takes a negative total, e.g.
			// index 2 at amount 100 gives -300.
			UserData.instance.SetMoney(-(machine.currentBetIndex+1) * machine.currentBetAmount);
            m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
			
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				int cardIndex = machine.playerCardIndexArray[i];
				cardItems[i].setNumber(cardIndex);
				cardItems[i].transform.FindChild("hold").gameObject.SetActive(false);
			}
			
			// Cards open one by one 0.3 s apart with no wait before the first; with five cards the
			// prompt appears about 1.7 s later (4 x 0.3 + 0.5).
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				if (i > 0)
					yield return new WaitForSeconds(0.3f);
				
				MgrSound.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Videopoker, false);
				cardItems[i].SetState(Card.CardState.Opening);
			}
			yield return new WaitForSeconds(0.5f);
			
			label_descript.text = "Click cards to hold and then click DRAW.";
		} else if (_state == VideopokerState.POKER_DRAW) {
			label_descript.text = "";
			
			// Cards with hold flag 0 are turned face down and given their new index; held cards
			// stay open.
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				if (machine.playerHoldStateArray[i] == 0) {
					cardItems[i].SetState(Card.CardState.Flip);
				}
				int cardIndex = machine.playerCardIndexArray[i];
				cardItems[i].setNumber(cardIndex);
				cardItems[i].transform.FindChild("hold").gameObject.SetActive(false);
			}
			
			// openCount keeps the stagger among replaced cards only, e.g. with positions 1 and 3
			// held, cards 0, 2 and 4 open at 0, 0.3 and 0.6 s.
			int openCount = 0;
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				if (machine.playerHoldStateArray[i] == 0) {
					if (openCount > 0)
						yield return new WaitForSeconds(0.3f);
					
					MgrSound.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Videopoker, false);
					cardItems[i].SetState(Card.CardState.Opening);
					openCount++;
				}
			}
			yield return new WaitForSeconds(0.5f);
		} else if (_state == VideopokerState.POKER_CHECK) {
			
		} else if (_state == VideopokerState.POKER_WIN) {
			// Waits out the POKER_DRAW reveal stagger, 0.3 s per replaced card plus 0.1 s; e.g.
			// two held of five gives 1.0 s.
			yield return new WaitForSeconds((VideopokerMachine.PLAYER_CARD_COUNT - machine.getPlayerHoldStateCount()) * 0.3f + 0.1f);
			
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				// Winning cards (cardWinStateArray value 1) stay bright; the rest dim to 40% and
				// grow to 1.2 over 0.5 s.
				if (machine.cardWinStateArray[i] == 1) {
					cardItems[i].transform.FindChild("Front").GetComponent<UISprite>().color = new Color(1f,1f,1f);
				} else {
					TweenScale.Begin(cardItems[i].gameObject, 0.5f, new Vector3(1.2f, 1.2f, 1.2f)).method = UITweener.Method.Linear;
					cardItems[i].transform.FindChild("Front").GetComponent<UISprite>().color = new Color(0.4f,0.4f,0.4f);
				}
			}
			// The label in the current bet column and the winning pay row turns gold, and Update
			// starts blinking it.
			boardBetFlicker = transform.FindChild("board/label_bet_" + machine.currentBetIndex + "_" + machine.payTableData.uid).gameObject;
			boardBetFlicker.GetComponent<UILabel>().color = new Color(1f, 0.84f, 0f);
			
			transform.FindChild("board/label_name_"+machine.payTableData.uid).gameObject.SetActive(true);
			
			MgrSound.Instance.PlaySound(CommonSound.SLOT_LINE_CORRECT);
			// The win total counts up from 0 over 0.5 s.
			label_winpaid.SetValue(0, machine.winPaid, 0.5f);
			
			
			// 애니메이션 준비 시작 /////////
			animationManager.gameObject.SetActive(true);
			UISprite sprite_win_word = animationManager.FindChild("sprite_win_word").GetComponent<UISprite>() as UISprite;
			GameObject sprite_animation_win_light = animationManager.FindChild("sprite_animation_win_light").gameObject;
			DynamicLabel label_win_reward = animationManager.FindChild("label_win_reward").GetComponent<DynamicLabel>();

			// Same product as the board labels, computed in long, e.g. pay 5, index 1, amount 100
			// gives 1000.
			long reward = (long)machine.payTableData.pay * (machine.currentBetIndex+1) * machine.currentBetAmount;
			label_descript.text = machine.payTableData.name+" win!!!";

			sprite_animation_win_light.SetActive(false);
			// The word sprite starts at y = -400 and slides to -300 over 1 s; the zero-length
			// alpha tween shows it at full alpha before the one-second ease-in fade to 0.
			sprite_win_word.transform.localPosition = new Vector3(-200, -400);
			TweenAlpha.Begin(sprite_win_word.gameObject,0,1);
			TweenPosition.Begin(sprite_win_word.gameObject,1,new Vector3(-200,-300,0));

			TweenAlpha aniAlpha = TweenAlpha.Begin (sprite_win_word.gameObject,1,0) as TweenAlpha;
			aniAlpha.method = UITweener.Method.EaseIn;

			// The word sprite is chosen by the winning pay row's uid.
			sprite_win_word.spriteName = "double_win_word_" + machine.payTableData.uid;
			sprite_win_word.gameObject.SetActive(true);
			label_win_reward.gameObject.SetActive(false);
			yield return new WaitForSeconds(label_win_reward.GetDestTime());
			
			label_win_reward.label.text = "$" + UtilString.CommaFormat(reward.ToString());
			// 애니메이션 준비 끝 /////////
			
			yield return new WaitForSeconds(1f);

			animationManager.gameObject.SetActive(false);
			// The reward goes to score after the hold; winPaid reaches money only later, in the
			// POKER_READY branch.
			UserData.instance.addScore(reward);

			GameLogManager.instance.log("video_poker_win", 1);
			GameLogManager.instance.log("video_poker_get_gold", reward);
			PlayLogManager.instance.log("video_poker_win", 1, 0);
			PlayLogManager.instance.log("video_poker_get_gold", reward, 0);
			PlayLogManager.instance.log("video_poker_max_bet", 0, machine.payTableData.pay);
			

		} else if (_state == VideopokerState.POKER_LOSE) {
			// Same wait as the win branch, then every card dims to 40%.
			yield return new WaitForSeconds((VideopokerMachine.PLAYER_CARD_COUNT - machine.getPlayerHoldStateCount()) * 0.3f + 0.1f);
			
			for (int i = 0; i < VideopokerMachine.PLAYER_CARD_COUNT; ++i) {
				cardItems[i].transform.FindChild("Front").GetComponent<UISprite>().color = new Color(0.4f,0.4f,0.4f);
			}
			
			GameLogManager.instance.log("video_poker_fail", 1);
			PlayLogManager.instance.log("video_poker_fail", 1, 0);


		} else if (_state == VideopokerState.DOUBLE_READY) {
			
			doubleGame.gameObject.SetActive(true);
			doubleGame.FindChild("sprite_result").gameObject.SetActive(false);
			doubleGame.FindChild("selectCard").gameObject.SetActive(false);
			// The picked card goes back to x = 91 each round, so the DOUBLE_CHECK slide to -409
			// always starts from the same point.
			doubleGame.FindChild("selectCard").localPosition = new Vector3(91,0,0);
			for (int i = 0; i < VideopokerMachine.DOUBLE_CARD_COUNT; ++i) {
				// The double cards show their faces from machine.doubleCardIndexArray.
				doubleGame.FindChild("cardItems/item_"+i).GetComponent<Card>().setSimpleType(machine.doubleCardIndexArray[i]);
			}
			
			MgrSound.Instance.PlaySound(CommonSound.SLOT_DOUBLE_START);
		} else if (_state == VideopokerState.DOUBLE_CHECK) {
			MgrSound.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_SLOW);
			
			// Reveals the card for machine.doubleCheckType, sliding it over 0.5 s while it opens.
			Card item = doubleGame.FindChild("selectCard").GetComponent<Card>();
			item.gameObject.SetActive(true);
			item.setSimpleType(machine.doubleCheckType);
			TweenPosition tp = TweenPosition.Begin(item.gameObject, 0.5f, new Vector3(-409,0,0));
			tp.method = UITweener.Method.EaseInOut;
			
			item.SetState(Card.CardState.Opening);
		} else if (_state == VideopokerState.DOUBLE_WIN) {
			yield return new WaitForSeconds(0.5f);
			
			// Counts from the value currently on screen up to the new winPaid; the double panel
			// stays open for another round or payout.
			label_winpaid.SetValue(label_winpaid.currentValue, machine.winPaid, 0.5f);
			
			doubleGame.FindChild("sprite_result").GetComponent<UISprite>().spriteName = "slot_double_win";
			doubleGame.FindChild("sprite_result").gameObject.SetActive(true);
			doubleGame.FindChild("sprite_result").localScale = Vector3.zero;
			// The result badge pops from scale 0 to 1 in 0.3 s and is hidden again a second later.
			TweenScale.Begin(doubleGame.FindChild("sprite_result").gameObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
			
			MgrSound.Instance.PlaySound(CommonSound.SLOT_DOUBLE_WIN);
			yield return new WaitForSeconds(1f);
			
			doubleGame.FindChild("sprite_result").gameObject.SetActive(false);

			GameLogManager.instance.log("video_poker_double_win", 1);
			PlayLogManager.instance.log("video_poker_double_win", 1, 0);
      


		} else if (_state == VideopokerState.DOUBLE_LOSE) {
			yield return new WaitForSeconds(0.5f);
			
			doubleGame.FindChild("sprite_result").GetComponent<UISprite>().spriteName = "slot_double_lose";
			doubleGame.FindChild("sprite_result").gameObject.SetActive(true);
			doubleGame.FindChild("sprite_result").localScale = Vector3.zero;
			TweenScale.Begin(doubleGame.FindChild("sprite_result").gameObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
			
			MgrSound.Instance.PlaySound(CommonSound.SLOT_DOUBLE_LOSE);
			yield return new WaitForSeconds(1f);
			
			doubleGame.FindChild("sprite_result").gameObject.SetActive(false);
			// A lost double closes the panel and shows 0 won, which lets setButtonState bring back
			// Deal.
			doubleGame.gameObject.SetActive(false);
			label_winpaid.label.text = "0";

			GameLogManager.instance.log("video_poker_double_fail", 1);
			PlayLogManager.instance.log("video_poker_double_fail", 1, 0);
        }

		// Runs after the branch's waits, so the buttons follow the machine's state at that moment.
		setButtonState();
	}
	
	private void setButtonState() {
		// Suit buttons are visible while the double panel is open and no double result shows, and
		// clickable only in DOUBLE_READY.
		bool badleyPlay = machine.state == VideopokerState.DOUBLE_READY;
		bool doubleButtonState = doubleGame.gameObject.activeSelf 
			&& machine.state != VideopokerState.DOUBLE_LOSE
			&& machine.state != VideopokerState.DOUBLE_WIN;
		
		button_black.enabled = badleyPlay;
		button_black.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_black.gameObject.SetActive(doubleButtonState);
		button_red.enabled = badleyPlay;
		button_red.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_red.gameObject.SetActive(doubleButtonState);
		button_clover.enabled = badleyPlay;
		button_clover.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_clover.gameObject.SetActive(doubleButtonState);
		button_diamond.enabled = badleyPlay;
		button_diamond.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_diamond.gameObject.SetActive(doubleButtonState);
		button_spade.enabled = badleyPlay;
		button_spade.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_spade.gameObject.SetActive(doubleButtonState);
		button_heart.enabled = badleyPlay;
		button_heart.state = badleyPlay ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_heart.gameObject.SetActive(doubleButtonState);
		
		
		bool isPaysState = (machine.state == VideopokerState.POKER_WIN || machine.state == VideopokerState.DOUBLE_WIN);
		// Payout and Double are visible while paying or whenever the suit buttons are hidden, and
		// clickable only in POKER_WIN or DOUBLE_WIN.
		bool gameBoardActive = isPaysState || !doubleButtonState;
		
		button_payout.enabled = isPaysState;
		button_payout.state = isPaysState ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_payout.gameObject.SetActive(gameBoardActive);
		button_double.enabled = isPaysState;
		button_double.state = isPaysState ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		button_double.gameObject.SetActive(gameBoardActive);
		
		// Deal shows only in the three betting states with the double panel closed; Draw takes its
		// place whenever Deal is hidden but is clickable only in POKER_DEAL.
		bool isDealState = (machine.state == VideopokerState.POKER_READY || machine.state == VideopokerState.POKER_LOSE || machine.state == VideopokerState.DOUBLE_LOSE) && !doubleGame.gameObject.active;
		button_deal.gameObject.SetActive(isDealState);
		button_deal.enabled = isDealState;
		button_deal.state = isDealState ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		
		button_draw.gameObject.SetActive(!button_deal.gameObject.activeSelf);
		button_draw.enabled = machine.state == VideopokerState.POKER_DEAL;
		button_draw.state = machine.state == VideopokerState.POKER_DEAL ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		
		// Same three states that OnClickBet accepts and that make isPlaying false.
		bool isBetState = machine.state == VideopokerState.POKER_READY || machine.state == VideopokerState.POKER_LOSE || machine.state == VideopokerState.DOUBLE_LOSE;
		button_bet.enabled = isBetState;
		button_bet.state = isBetState ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
	}
	
	private void updateBet() {
		// Total bet is base amount x multiplier, e.g. 100 at index 2 shows "300"; only the current
		// step's highlight stays lit.
		label_bet_amount.text = ((machine.currentBetAmount)*(machine.currentBetIndex+1)).ToString();
		
		for (int i = 0; i < VideopokerMachine.BET_MAX_COUNT; ++i) {
			transform.FindChild("board/sprite_select_"+i).gameObject.SetActive(i == machine.currentBetIndex);
		}
	}
	
	public void OnClickHoldCard(GameObject obj) {
		if (machine.state == VideopokerState.POKER_DEAL) {
			// The position is the single character at index 9 of the object name, which is the
			// digit in names like "cardItem_3"; it reads only one digit, so positions 0 to 9.
			int index = int.Parse(obj.name.Substring(9, 1));
			
			// Toggles the hold flag between 0 and 1 and shows the hold badge while it is 1; clicks
			// outside POKER_DEAL are ignored.
			int hold = machine.playerHoldStateArray[index] == 0 ? 1 : 0;
			machine.playerHoldStateArray[index] = hold;
			cardItems[index].transform.FindChild("hold").gameObject.SetActive(hold == 1);
            MgrSound.Instance.PlaySound(CommonSound.BINGO_TICKET_SELECT_1, SoundLayer.None, SoundTag.None, false);
		}
	}
	
	/// <summary>
	/// Cycles the bet multiplier through 1..BET_MAX_COUNT and wraps back to 1, in the states in
	/// which setButtonState enables the button.
	/// </summary>
	public void OnClickBet() {
		if (machine.state == VideopokerState.POKER_READY || machine.state == VideopokerState.POKER_LOSE || machine.state == VideopokerState.DOUBLE_LOSE) {
			int betIndex = (machine.currentBetIndex + 1) % VideopokerMachine.BET_MAX_COUNT;
			machine.currentBetIndex = betIndex;
			updateBet();
            
			MgrSound.Instance.PlaySound(CommonSound.SLOT_BET_CHANGE);
		}
	}
	
	public void OnClickPayout() {
		// No state check here; the enabled flags set in setButtonState decide when these can be
		// clicked.
		machine.payout();
	}
	
	public void OnClickDouble() {
		machine.doubleGame();
	}
	
	public void OnClickDeal() {
		MgrSound.Instance.PlaySound(CommonSound.BACCARAT_BET_SELECT);
		long betAmount = (machine.currentBetIndex+1)*machine.currentBetAmount;
		// Too little money raises NeedMoney with the total and stops before anything is charged or
		// dealt.
		if (UserData.instance.mMoney < betAmount) {
			m_Root.Notify(NOTIFICATION_TYPE.NeedMoney, "videopoker", betAmount);
			return ;
		}
		
		UserData.instance.addPigMoney(betAmount);
		GameLogManager.instance.log("video_poker_use_gold",betAmount);
		GameLogManager.instance.log("video_poker_bet_index",machine.currentBetIndex);
		PlayLogManager.instance.log("video_poker_use_gold", betAmount, 0);
		
		machine.deal();

		RootData.instance.m_RootView.ApplyExp(GameType.Videopoker, 1);
	}
	
	public void OnClickDraw() {
		machine.draw();
	}
	
	
	/// <summary>
	/// Suit guesses map to checkDouble codes 0 clover, 1 diamond, 2 heart, 3 spade, 4 red and 5
	/// black.
	/// </summary>
	public void OnClickDoubleClover() {
		machine.checkDouble(0);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1 );
	}
	public void OnClickDoubleDiamond() {
		machine.checkDouble(1);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
	}
	public void OnClickDoubleHeart() {
		machine.checkDouble(2);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1 );
	}
	public void OnClickOubleSpade() {
		machine.checkDouble(3);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1 );
	}
	public void OnClickDoubleRed() {
		machine.checkDouble(4);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1 );
	}
	public void OnClickDoubleBlack() {
		machine.checkDouble(5);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
	}
	
	public bool isPlaying {
		get {
			// False only in the three betting states; a win whose money has not been paid still
			// counts as playing.
			if (machine.state == VideopokerState.POKER_READY 
				|| machine.state == VideopokerState.POKER_LOSE
				|| machine.state == VideopokerState.DOUBLE_LOSE)
				return false;
			return true;
		}
	}
}
