/*
 * Drives one baccarat table's view. Awake looks up the cards, labels, chip stacks, buttons and
 * PlayMaker FSM by child path, and Start moves the six cards to their reset positions. The three
 * betting methods take the selected chip value from the user's money, add it to that side's total
 * and chip counts, and refresh the labels through OnUpdateMoney; OnCancleBetBtn refunds one side.
 * OnResult shows the winning banner and sound, the win-streak counter feeds ShowWins and
 * GetWinBonusMultiple, and sit or table changes are passed to the FSM as named events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaccaractTable : MonoBehaviour
{
	/// <summary>
	/// Signature of the callback that a game message runs once, after its fade tween finishes.
	/// </summary>
	public delegate void OnGameMsgCallBack();

	/// <summary>
	/// Fixed order: indices 0–2 are player cards and 3–5 are banker cards. Awake appends them, so
	/// any entries assigned in the inspector come first and shift these indices. Start relies on
	/// this order when it sets the reset positions.
	/// </summary>
	public List<Card> m_listCard = new List<Card>();
	public GameObject m_moveCard;
	public GameObject m_BettingChipsDisable;
	public UISprite m_BettingTimeSprite;
	public GameObject m_BettingTimeCursor;

	public UILabel m_PlayerPoint;
	public UILabel m_BankerPoint;
	public UILabel m_BetLabel;
	public UILabel m_PlayerBetLabel;
	public UILabel m_BankerBetLabel;
	public UILabel m_TieBetLabel;

	public GameObject m_PlayerChip;
	public GameObject m_BankerChip;
	public GameObject m_TieChip;

	public UIToggle m_ToggleChip_0;
	public UIToggle m_ToggleChip_1;
	public UIToggle m_ToggleChip_2;

	public GameObject m_ButtonBetBanker;
	public GameObject m_ButtonBetPlayer;
	public GameObject m_ButtonBetTie;
	public UISprite m_SpriteResultBanker;
	public UISprite m_SpriteResultPlayer;
	public UISprite m_SpriteResultTie;

	/// <summary>
	/// Set by every successful bet; OnCancleBetBtn clears it only when all three side totals are
	/// back to zero.
	/// </summary>
	public bool m_IsNBetted = false;

	/// <summary>
	/// Makes TweenDealBtn start the deal-button rotation once; nothing in this class sets it back
	/// to false.
	/// </summary>
	public bool m_IsTimeWarning = false;
	public GameObject m_FlipTimer;

	public BaccaratHistoryGraph m_HistoryGraph;

	private GameObject		m_BtnTableChange;

	/// <summary>
	/// Filled by Awake with 18 entries, JoinWait/point0 to point17, which JoiningEffect lights in
	/// turn.
	/// </summary>
	public List<Animation>	m_listJoinPointLight = new List<Animation>();
	public Animation		m_joinTextLight;

	/// <summary>
	/// Maps each game message to the sprite that PlayGameMsg shows. A message missing from this map
	/// makes the indexer throw KeyNotFoundException.
	/// </summary>
	Dictionary<BaccaratGameMsg, string>	m_DicGameMsg = new Dictionary<BaccaratGameMsg, string>() 
					{ 
						 { BaccaratGameMsg.BETTING_START, "[TORRIREX]3_baccarat-12_gametext-1bettingstart"}
						,{ BaccaratGameMsg.GAME_START, "[TORRIREX]3_baccarat-12_gametext-2gamestart"}
						,{ BaccaratGameMsg.TIME_OVER, "[TORRIREX]3_baccarat-12_gametext-3timeover"}
					};

	
	public float m_fLogGameTime = 0.0f;
	/// <summary>
	/// Set in Start; OnSitBtn raises the "Sit" event only while it is true.
	/// </summary>
	public bool m_isSitAvaible = false;


	/// <summary>
	/// Every lookup uses a fixed child path. If a child is missing, FindChild returns null and the
	/// following GetComponent or .gameObject throws, which stops the rest of Awake.
	/// </summary>
	void Awake () {
		
		m_listCard.Add (transform.FindChild ("CardP0").GetComponent<Card> ());
		m_listCard.Add (transform.FindChild ("CardP1").GetComponent<Card> ());
		m_listCard.Add (transform.FindChild ("CardP2").GetComponent<Card> ());
		m_listCard.Add (transform.FindChild ("CardB0").GetComponent<Card> ());
		m_listCard.Add (transform.FindChild ("CardB1").GetComponent<Card> ());
		m_listCard.Add (transform.FindChild ("CardB2").GetComponent<Card> ());
		
		m_moveCard = transform.FindChild ("CardMove").gameObject;
		m_BettingChipsDisable = transform.FindChild ("sprite_bet_chips_disable").gameObject;
		m_PlayerPoint = transform.FindChild ("Score/Player/label_point_player").GetComponent<UILabel> ();
		m_BankerPoint = transform.FindChild ("Score/Banker/label_point_banker").GetComponent<UILabel> ();
		m_BetLabel = transform.FindChild ("TotalBet/label_bet").GetComponent<UILabel> ();
		m_PlayerBetLabel = transform.FindChild ("betStatus_Player/label_bet_player").GetComponent<UILabel> ();
		m_BankerBetLabel = transform.FindChild ("betStatus_Banker/label_bet_banker").GetComponent<UILabel> ();
		m_TieBetLabel = transform.FindChild ("betStatus_Tie/label_bet_tie").GetComponent<UILabel> ();
		m_BettingTimeSprite = transform.FindChild ("button_deal/buttonBack/Fill").GetComponent<UISprite> ();
		m_BettingTimeCursor = transform.FindChild ("button_deal/buttonBack/bg1").gameObject;
		m_PlayerChip = transform.FindChild ("gameobject_chips_player").gameObject;
		m_BankerChip = transform.FindChild ("gameobject_chips_banker").gameObject;
		m_TieChip = transform.FindChild ("gameobject_chips_tie").gameObject;
		m_ToggleChip_0 = transform.FindChild ("toggle_chip_0").GetComponent<UIToggle> ();
		m_ToggleChip_1 = transform.FindChild ("toggle_chip_1").GetComponent<UIToggle> ();
		m_ToggleChip_2 = transform.FindChild ("toggle_chip_2").GetComponent<UIToggle> ();
		m_SpriteResultBanker = transform.FindChild ("sprite_result_banker").GetComponent<UISprite> ();
		m_SpriteResultPlayer = transform.FindChild ("sprite_result_player").GetComponent<UISprite> ();
		m_SpriteResultTie = transform.FindChild ("sprite_result_tie").GetComponent<UISprite> ();

		m_ButtonBetBanker = transform.FindChild ("button_bet_banker").gameObject;
		m_ButtonBetPlayer = transform.FindChild ("button_bet_player").gameObject;
		m_ButtonBetTie = transform.FindChild ("button_bet_tie").gameObject;
		
		m_FlipTimer = transform.FindChild ("FlipTimer").gameObject;
		m_HistoryGraph = transform.FindChild ("HistoryGraph").GetComponent<BaccaratHistoryGraph> ();
		
		m_BtnTableChange = transform.FindChild ("button_deal").gameObject;

		// The count of 18 must match the number of JoinWait/pointN children, or a lookup throws.
		for (int i = 0; i < 18; i++)
		{
			m_listJoinPointLight.Add (transform.FindChild ("JoinWait/point" + i).GetComponent<Animation> ());
		}

		// The FSM reference is used by Event, OnSitBtn and SlideTable, so Awake must run before
		// any of them.
		fsm = transform.GetComponent<PlayMakerFSM> ().Fsm;
	}

	void Start()
	{
		// -1 means no wins in the current streak, so ShowWins activates none of m_ListWins.
		iWinContinue = -1;

		m_listCard[0].transform.localPosition = CardPos.CardP0_POS_RESET;
		m_listCard[1].transform.localPosition = CardPos.CardP1_POS_RESET;
		m_listCard[2].transform.localPosition = CardPos.CardP2_POS_RESET;
		m_listCard[3].transform.localPosition = CardPos.CardB0_POS_RESET;
		m_listCard[4].transform.localPosition = CardPos.CardB1_POS_RESET;
		m_listCard[5].transform.localPosition = CardPos.CardB2_POS_RESET;

		m_isSitAvaible = true;
	}
	
	// Update is called once per frame
	void Update () {	
		// Keyboard shortcut that calls the same change-table path as the button.
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			OnTableChangeBtn();
		}
		
	}

	
	public void Event(string eventName)
	{
		// Forwards the named event to the table's PlayMaker FSM, which decides what state change
		// follows.
		fsm.Event(eventName);
	}
	
	public void OnUpdateMoney()
	{
		// The total is the sum of the three sides; for example, player 100, banker 0 and tie 50
		// show 150.
		m_BetLabel.text = UtilString.MoneySimpleFormat(m_bankerBetMoney + m_playerBetMoney + m_tieBetMoney);
		m_PlayerBetLabel.text = UtilString.MoneySimpleFormat (m_playerBetMoney);
		m_BankerBetLabel.text = UtilString.MoneySimpleFormat (m_bankerBetMoney);
		m_TieBetLabel.text = UtilString.MoneySimpleFormat (m_tieBetMoney);
	}

	/* 승리금 표현 */
	public void OnResult(BaccaratBetType type, int playerCardCount, int bankerCardCount)
	{
		// Each side with a stake grants one experience call, so a round with player and tie bets
		// makes two calls.
		if (m_bankerBetMoney > 0)
		{
			RootData.instance.m_RootView.ApplyExp(GameType.Baccarat, 1);
		}
		if (m_playerBetMoney > 0)
		{
			RootData.instance.m_RootView.ApplyExp(GameType.Baccarat, 1);
		}
		if (m_tieBetMoney > 0)
		{
			RootData.instance.m_RootView.ApplyExp(GameType.Baccarat, 1);
		}

		// Each result branch shows only its own banner and hides the others.
		m_Bettype = type;

		if (type == BaccaratBetType.BANKER)
		{
			m_SpriteResultBanker.gameObject.SetActive(true);
			// ResetToBeginning restarts the fade, so the banner animates again each round even if
			// it was already active.
			m_SpriteResultBanker.GetComponent<TweenAlpha>().ResetToBeginning();
			m_SpriteResultPlayer.gameObject.SetActive(false);
			m_SpriteResultTie.gameObject.SetActive(false);

			MgrSound.Instance.PlaySound(CommonSound.BACCARAT_VOICE_BANKER_WIN, SoundLayer.Game, SoundTag.Baccarat);
		}
		else if (type == BaccaratBetType.PLAYER)
		{
			m_SpriteResultBanker.gameObject.SetActive(false);
			m_SpriteResultPlayer.gameObject.SetActive(true);
			m_SpriteResultPlayer.GetComponent<TweenAlpha>().ResetToBeginning();
			m_SpriteResultTie.gameObject.SetActive(false);

			MgrSound.Instance.PlaySound(CommonSound.BACCARAT_VOICE_PLAYER_WIN, SoundLayer.Game, SoundTag.Baccarat);
		}
		else if (type == BaccaratBetType.TIE)
		{
			m_SpriteResultTie.gameObject.SetActive(true);
			m_SpriteResultTie.GetComponent<TweenAlpha>().ResetToBeginning();
			m_SpriteResultBanker.gameObject.SetActive(false);
			m_SpriteResultPlayer.gameObject.SetActive(false);

			MgrSound.Instance.PlaySound(CommonSound.BACCARAT_VOICE_TIE, SoundLayer.Game, SoundTag.Baccarat);
		}
		else
		{
			m_SpriteResultTie.gameObject.SetActive(false);
			m_SpriteResultBanker.gameObject.SetActive(false);
			m_SpriteResultPlayer.gameObject.SetActive(false);
		}

		// A player bet locks the banker button and a banker bet locks the player button. Both are
		// re-enabled here so either side can be bet on in the next round. The tie button is never
		// locked.
		if (m_ButtonBetBanker.GetComponent<BoxCollider>().enabled == false)
		{
			m_ButtonBetBanker.GetComponent<BoxCollider>().enabled = true;
		}

		if (m_ButtonBetPlayer.GetComponent<BoxCollider>().enabled == false)
		{
			m_ButtonBetPlayer.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/* 승리금 표현 */
	public Dictionary<BaccaratBetType, string>	m_DicWinMsg = new Dictionary<BaccaratBetType, string>() 
														{ 
															 { BaccaratBetType.PLAYER, "[TORRIREX]3_baccarat-17_win(effect)-1player"}
															,{ BaccaratBetType.BANKER, "[TORRIREX]3_baccarat-17_win(effect)-2banker"}
															,{ BaccaratBetType.TIE, "[TORRIREX]3_baccarat-17_win(effect)-3tie"}
														};


	//==================//
	/* 베팅 처리 함수 */
	//==================//

	public BaccaratBetType m_Bettype;

	public bool m_IsWonGame = false;

	public string m_HistoryGraphKey = "BaccaraHistoryGraph";
	public bool m_isShowHistoryGraph = false;


	/* 플레이어 베팅 처리  */
	public void OnBettingPlayer()
	{
		// Per-side cap of baccaratBet[2] times BACCARAT_MAX_BETTING_FACTOR. The check runs before
		// adding, so the total can pass the cap by up to one chip: with a cap of 1000, a total of
		// 990 and a 100 chip, the total becomes 1090.
		if ( m_playerBetMoney >= UserData.instance.MyClassTableData.baccaratBet[2] * GameDefine.BACCARAT_MAX_BETTING_FACTOR)  return;

		// Not enough money: sends a NeedMoney notification with the chip value and changes nothing
		// else.
		if (UserData.instance.mMoney < selectedBetMoney)
		{
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.NeedMoney, "bacca", selectedBetMoney);
			return;
		}

		// Money leaves the user's balance at bet time; cancelling refunds the side's whole total.
		UserData.instance.SetMoney (-selectedBetMoney);
		RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
		m_playerBetMoney += selectedBetMoney;
		AddChip (BaccaratBetType.PLAYER, m_selectedBetIndex, "gameobject_chips_player");
		OnUpdateMoney ();

		m_IsNBetted = true;

		// While any stake is down, the change-table button is disabled and the opposite side's bet
		// button is locked until OnResult or a cancel.
		SetChangeTabelBtnCollider(false);
		m_ButtonBetBanker.GetComponent<BoxCollider>().enabled = false;

		int _UID = PlayerPrefs.GetInt("bacarratUid");
	}

	/* 뱅커 베팅 처리*/
	public void OnBettingBanker()
	{
		// Same flow as OnBettingPlayer for the banker side.
		if ( m_bankerBetMoney >= UserData.instance.MyClassTableData.baccaratBet[2] * GameDefine.BACCARAT_MAX_BETTING_FACTOR)  return;

		if (UserData.instance.mMoney < selectedBetMoney)
		{
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.NeedMoney, "bacca", selectedBetMoney);
			return;
		}

		UserData.instance.SetMoney (-selectedBetMoney);
		RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
		m_bankerBetMoney += selectedBetMoney;
		AddChip (BaccaratBetType.BANKER, m_selectedBetIndex, "gameobject_chips_banker");
		OnUpdateMoney ();

		m_IsNBetted = true;

		SetChangeTabelBtnCollider(false);
		// A banker bet locks the player button instead.
		m_ButtonBetPlayer.GetComponent<BoxCollider>().enabled = false;

		int _UID = PlayerPrefs.GetInt("bacarratUid");
	}
	
	/* Tie 베팅 처리 */
	public void OnBettingTie()
	{
		// Same flow for tie, but a tie bet locks neither side's button.
		if ( m_tieBetMoney >= UserData.instance.MyClassTableData.baccaratBet[2] * GameDefine.BACCARAT_MAX_BETTING_FACTOR)  return;

		if (UserData.instance.mMoney < selectedBetMoney)
		{
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.NeedMoney, "bacca", selectedBetMoney);
			return;
		}

		UserData.instance.SetMoney (-selectedBetMoney);
		RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
		m_tieBetMoney += selectedBetMoney;
		AddChip (BaccaratBetType.TIE, m_selectedBetIndex, "gameobject_chips_tie");
		OnUpdateMoney ();

		m_IsNBetted = true;

		SetChangeTabelBtnCollider(false);

		int _UID = PlayerPrefs.GetInt("bacarratUid");
	}


	/* 칩 얹기 처리 */
	public void AddChip(BaccaratBetType type, int betIndex, string objectName) {
		if (!m_dicBetChips.ContainsKey(type)) {
			m_dicBetChips.Add(type, new int[3]);
		}

		// For example, counts {10,0,0} with betIndex 0 become {0,1,0}, and {0,0,15} with betIndex
		// 2 becomes {0,0,16}.
		if (m_dicBetChips[type][betIndex] < 10 || m_dicBetChips[type].Length-1 == betIndex) {
			MgrSound.Instance.PlaySound (CommonSound.BACCARAT_BET_TABLE, SoundLayer.Game, SoundTag.Baccarat);

			m_dicBetChips[type][betIndex]++;
		} else {
			m_dicBetChips[type][betIndex+1]++;
			m_dicBetChips[type][betIndex] = 0;

			MgrSound.Instance.PlaySound (CommonSound.BACCARAT_BET_TABLE, SoundLayer.Game, SoundTag.Baccarat);
		}
		// Passes the counts array itself to the chip stack's SetBet receiver for display.
		transform.FindChild (objectName).SendMessage ("SetBet", m_dicBetChips[type]);
	}

	public int m_PlayerCardCount = 0;
	public int m_BankerCardCount = 0;
	public long m_playerBetMoney = 0;
	public long m_bankerBetMoney = 0;
	public long m_tieBetMoney = 0;
	public int m_selectedBetIndex = 0;
	/// <summary>
	/// Cancelling replaces a side's array with a new int[3], so the three denominations always use
	/// indices 0 to 2.
	/// </summary>
	public Dictionary<BaccaratBetType, int[]> m_dicBetChips = new Dictionary<BaccaratBetType, int[]>();

	/// <summary>
	/// Read from the class table data on each access, using the index set by OnChip1, OnChip5 or
	/// OnChip10.
	/// </summary>
	long selectedBetMoney { get { return UserData.instance.MyClassTableData.baccaratBet[m_selectedBetIndex]; } }

	/// <summary>
	/// The chip handlers only select an index and play a sound; no money moves until a bet button
	/// is pressed.
	/// </summary>
	public void OnChip1()
	{
		m_selectedBetIndex = 0;
		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_BET_SELECT, SoundLayer.Game, SoundTag.Baccarat);
	}
	
	public void OnChip5()
	{
		m_selectedBetIndex = 1;
		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_BET_SELECT, SoundLayer.Game, SoundTag.Baccarat);
	}
	
	public void OnChip10()
	{
		m_selectedBetIndex = 2;
		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_BET_SELECT, SoundLayer.Game, SoundTag.Baccarat);
	}

	/* 딜버튼 돌아가기 */
	public void TweenDealBtn()
	{
		// Repeated calls do nothing once the rotation has started.
		if (m_IsTimeWarning)
		{
			return;
		}
			
		m_IsTimeWarning = true;
		transform.FindChild ("button_deal").GetComponent<TweenRotation>().enabled =true;
		transform.FindChild ("button_deal").GetComponent<TweenRotation>().ResetToBeginning();
	}






	/* 배당 배수 처리 함수 */
	//========================//

	// 연승횟수 다음 스택에 저장
	public void SaveWinCount()
	{
		// The streak starts at -1, so the first win makes it 0, which ShowWins shows as one image.
		iWinContinue++;
		m_IsWonGame = true;
	}

	public void ResetWinCount()
	{
		iWinContinue = -1;
		m_IsWonGame = false;
	}

	// 연승 배수별 이미지 보여주기
	public void ShowWins()
	{		
		// Activates entries 0 to iWinContinue and hides the rest; for example, iWinContinue 2
		// shows the first three.
		for (int i = 0; i < m_ListWins.Count; i++)
		{
			if (i <= iWinContinue)
			{
				m_ListWins[i].SetActive(true);
			}
			else
			{
				m_ListWins[i].SetActive(false);
			}
		}
	}
	
	public List<GameObject>	m_ListWins = new List<GameObject>();

	private int iWinContinue = -1;

	// 승리 배수 구해오기
	public int GetWinBonusMultiple(string winString)
	{
		if (winString.Equals("T") || winString.Equals("B") || winString.Equals("P"))
		{
			if (iWinContinue < 4)
			{
				return 2;
			}
			else
			{
				return 3;
			}
		}
		
		return 0;
	}





	/// <summary>
	/// Holds at most one pending callback; each PlayGameMsg replaces it.
	/// </summary>
	private OnGameMsgCallBack m_GameMsgCallback;
	HutongGames.PlayMaker.Fsm fsm;

	/// <summary>
	/// Sets and sizes the message sprite, activates the message, restarts both tweens and registers
	/// the alpha tween's finish handler, which hides the message and fires the stored callback.
	/// </summary>
	public void PlayGameMsg(BaccaratGameMsg msg, OnGameMsgCallBack callback)
	{
		m_GameMsgCallback = null;
		if (callback != null)
		{
			m_GameMsgCallback = callback;
		}

		transform.FindChild ("GameMessage/Sprite").GetComponent<UISprite> ().spriteName = m_DicGameMsg [msg];
		transform.FindChild ("GameMessage/Sprite").GetComponent<UISprite> ().MakePixelPerfect ();
		transform.FindChild ("GameMessage").gameObject.SetActive (true);
		transform.FindChild ("GameMessage").GetComponent<TweenScale> ().enabled = true;
		transform.FindChild ("GameMessage").GetComponent<TweenScale> ().ResetToBeginning ();
		transform.FindChild ("GameMessage").GetComponent<TweenAlpha> ().enabled = true;
		transform.FindChild ("GameMessage").GetComponent<TweenAlpha> ().SetOnFinished (OnGameMsgTweenAlphaFinished);
		transform.FindChild ("GameMessage").GetComponent<TweenAlpha> ().ResetToBeginning ();
	}

	
	public void OnGameMsgTweenAlphaFinished()
	{
		transform.FindChild ("GameMessage").gameObject.SetActive (false);
		
		// Copies the callback and clears the field before invoking it, so a callback that calls
		// PlayGameMsg keeps its own new callback.
		OnGameMsgCallBack callback = m_GameMsgCallback;
		m_GameMsgCallback = null;
		transform.FindChild ("GameMessage").GetComponent<TweenScale> ().enabled = false;
		transform.FindChild ("GameMessage").GetComponent<TweenAlpha> ().enabled = false;
		// Called before the callback so that a callback starting a new message keeps its handler,
		// tweens and callback.
		transform.FindChild ("GameMessage").GetComponent<TweenAlpha> ().RemoveOnFinished (new EventDelegate (OnGameMsgTweenAlphaFinished));
		if (callback != null)
		{
			callback();
		}
	}


	/* 베팅취소하기 */
	public void OnCancleBetBtn()
	{		
		int iUID = PlayerPrefs.GetInt("bacarratUid");
		
		string strBetType = UIButton.current.transform.parent.name;

		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_CANCEL_BET, SoundLayer.Game, SoundTag.Baccarat);

		if ("betStatus_Banker".Equals (strBetType)) {
			UserData.instance.SetMoney (m_bankerBetMoney);
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
			m_bankerBetMoney = 0;

				m_ButtonBetPlayer.GetComponent<BoxCollider> ().enabled = true;
			
			OnUpdateMoney ();
			m_dicBetChips[BaccaratBetType.BANKER] = new int[3];
			RemoveChips("gameobject_chips_banker");
		} else if ("betStatus_Player".Equals (strBetType)) {
			UserData.instance.SetMoney (m_playerBetMoney);
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
			m_playerBetMoney = 0;

			m_ButtonBetBanker.GetComponent<BoxCollider>().enabled = true;

			m_dicBetChips[BaccaratBetType.PLAYER] = new int[3];
			OnUpdateMoney ();
			RemoveChips("gameobject_chips_player");
		} else if ("betStatus_Tie".Equals (strBetType)) {
			UserData.instance.SetMoney (m_tieBetMoney);
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);
			m_tieBetMoney = 0;
			m_dicBetChips[BaccaratBetType.TIE] = new int[3];
			OnUpdateMoney ();
			RemoveChips("gameobject_chips_tie");
		}

		// The betting flag and change-table button follow whether any stake remains; cancelling
		// banker while tie still holds 50 keeps the button disabled.
		if (m_playerBetMoney == 0 && m_bankerBetMoney==0 && m_tieBetMoney==0)
		{
			m_IsNBetted = false;
			SetChangeTabelBtnCollider(true);
		}
		else
		{
			m_IsNBetted = true;
		}
	}
	
	// 모든칩 제거
	void RemoveChips(string chips)
	{
		transform.FindChild(chips).GetComponent<BaccaratChipView>().Reset();
	}
	 
	
	/* SITOUT */
	public void OnSitBtn()
	{
		// The sound plays on every press; the "Sit" event is raised only when m_isSitAvaible is
		// true.
		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_WATCH_BUTTON, SoundLayer.Game, SoundTag.Baccarat);
	
		if (m_isSitAvaible)
		{
			fsm.Event ("Sit");
		}
	}
	
	/* 테이블 체인지 버튼 할때 */
	public void OnTableChangeBtn()
	{
		MgrSound.Instance.PlaySound (CommonSound.BACCARAT_WATCH_BUTTON, SoundLayer.Game, SoundTag.Baccarat);

		StartCoroutine(SlideTable());
	}

	/// <summary>
	/// Calls SlideInOut(false) on the SubBaccarat frame and DownUpHistory(false) on the graph.
	/// After 0.2 s it calls SlideInOut(true) and only then raises "ChangeTable" on the FSM.
	/// </summary>
	private IEnumerator SlideTable()
	{
		RootBase.GetRoot.GetFrame(FRAME_NAME.SubBaccarat).SlideInOut(false);
		m_HistoryGraph.DownUpHistory(false);
		yield return new WaitForSeconds(0.2f);
		RootBase.GetRoot.GetFrame(FRAME_NAME.SubBaccarat).SlideInOut(true);
		fsm.Event ("ChangeTable");
	}
	
	public void OnHistoryGraphBtn()
	{
		// Flips the graph using its current m_IsDown flag.
		m_HistoryGraph.DownUpHistory(!m_HistoryGraph.m_IsDown);
	}

	public void DisableScoreLabels()
	{		
		// Hides both score animations and sets each sprite to the same fixed name, so both start
		// from it when shown again.
		UISpriteAnimation animation_banker = transform.FindChild ("Score/Banker/animation").GetComponent<UISpriteAnimation>();
		animation_banker.gameObject.SetActive (false);
		animation_banker.GetComponent<UISprite>().spriteName = "TORRIREX]3_baccarat(2)-00_table-score_flip00";

		UISpriteAnimation animation_player = transform.FindChild ("Score/Player/animation").GetComponent<UISpriteAnimation>();
		animation_player.gameObject.SetActive (false);
		animation_player.GetComponent<UISprite>().spriteName = "TORRIREX]3_baccarat(2)-00_table-score_flip00";
	}
	
	/// <summary>
	/// Toggles the UIButton component rather than a collider, and sets the button's visual state to
	/// Normal or Disabled to match.
	/// </summary>
	public void SetChangeTabelBtnCollider (bool flag)
	{
		UIButton btnChangeTabel = transform.FindChild ("button_deal").GetComponent<UIButton>();
		btnChangeTabel.enabled = flag;
		if(flag) { 
			btnChangeTabel.SetState(UIButtonColor.State.Normal, false);
		} else { 
			btnChangeTabel.SetState(UIButtonColor.State.Disabled, false);
		}
	}

	/// <summary>
	/// Plays LightOff on every point, then after 0.1 s plays LightOnOff on one point every 0.1 s,
	/// wrapping from the last index to 0. The loop never exits, so it runs until the coroutine is
	/// stopped or the object is deactivated or destroyed.
	/// </summary>
	IEnumerator JoiningEffect()
	{
		for (int i = 0; i < m_listJoinPointLight.Count; ++i)
		{
			m_listJoinPointLight[i].Play("LightOff");
		}

		yield return new WaitForSeconds (0.1f);

		int iIndex = 0;
		while(true)
		{
			m_listJoinPointLight[iIndex].Play("LightOnOff");
			++iIndex;
			if (iIndex == m_listJoinPointLight.Count)
			{
				iIndex = 0;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
