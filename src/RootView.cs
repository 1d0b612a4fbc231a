/*
 * Drives the shared top-level interface of a multi-game casino client. It switches between a lobby
 * and a game room with a screen fade, and swaps game tabs and menu popups. It also routes typed
 * notifications to whichever frames are active and runs modal popups one after another from a
 * queue. Selection state is kept in index fields where -1 means nothing is chosen. Lobby and room
 * entry both end by re-running the side-button layout, and reward, class-up and coupon effects are
 * played as coroutines. A one-second polling coroutine keeps each game tab's "playing" marker in
 * sync while the game room is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Root View.
/// </summary>
public class RootView : RootBase
{
	/// <summary>
	/// Ready state switches these scene objects: entering the game room turns the show view on and
	/// the racing view off, and SetRaceMode calls End or Show on each to match the simulation
	/// state.
	/// </summary>
	public RacingMain m_RacingMain;
	public ShowMain m_ShowMain;

	/// <summary>
	/// Animation that delayUpdateClassView restarts after the class sprite has slid back into
	/// place.
	/// </summary>
	protected UISpriteAnimation AnimationClass;
	protected UISprite SpriteClass;
	/// <summary>
	/// Its fillAmount is the fraction of the current level's experience already earned, as computed
	/// in UpdateUserInfo.
	/// </summary>
	protected UISprite SpriteLevel;
	/// <summary>
	/// Counts up to the new amount when money rises; other changes go through
	/// SetUpdateAnimationValue.
	/// </summary>
	protected DynamicLabel LabelMoney;
	protected UILabel LabelLevel;
	protected UILabel LabelCash;
	protected UILabel LabelTicket;
	protected UILabel LabelVip;

	public List<Color> ClassColor = new List<Color>();
	public List<Vector2> Positions = new List<Vector2>();
	/// <summary>
	/// TabButton, TabType and TabFrameName are parallel lists indexed by the tab number that
	/// SetGameType takes. CheckGamePlaying and the reward effect assume the order derby, slot,
	/// baccarat, bingo, video poker at indices 0 to 4. The list must hold no more than five
	/// entries, because the reset loops also index the five-element m_TabEffectRewardPlaying.
	/// </summary>
	public List<GameObject> TabButton = new List<GameObject>();
	public List<GameType> TabType = new List<GameType>();
	public List<FRAME_NAME> TabFrameName = new List<FRAME_NAME>();

	/// <summary>
	/// MenuFrameName and MenuButton are parallel lists indexed by SetMenuType. EnterView uses 0 for
	/// mail, 1 for daily rewards, 2 for the shop and 3 for options, and UpdateMenuInfo reads all
	/// four entries.
	/// </summary>
	public List<FRAME_NAME> MenuFrameName = new List<FRAME_NAME>();
	public List<GameObject> MenuButton = new List<GameObject>();
	protected BoxCollider[] m_arrMenuColliders;

	/// <summary>
	/// Gates the "new" badges in UpdateMenuInfo; a badge is shown only when this is true and there
	/// is something new.
	/// </summary>
	protected bool m_isMenu = true;
	/// <summary>
	/// Receives the "PlayAD" message. Its visibility is decided in the ADUIState handler, which
	/// also stacks it with the other side buttons.
	/// </summary>
	protected GameObject m_AdPlayer;

	/// <summary>
	/// Both selection indexes start at -1, meaning nothing is selected. Because SetGameType and
	/// SetMenuType return early when asked for the current index, the first real selection always
	/// goes through.
	/// </summary>
	protected int m_currentGameButtonType = -1;
	protected int m_currentMenuButtonType = -1;


	/// <summary>
	/// Set by SetMenuType to the frame it attached. EnterView sends "MoveCategory" to it right
	/// after opening the shop, which works because the shop attaches synchronously.
	/// </summary>
	protected FrameBase m_activeMenuPopup;

	/// <summary>
	/// Carries the requested tab across the fade. ReadyGameRoom is invoked by name as the fade
	/// callback, so it cannot take an argument.
	/// </summary>
	protected int m_readyGameType;
	/// <summary>
	/// True while the class sprite is sliding out and back. UpdateClassView then only swaps the
	/// sprite name and does not start a second tween.
	/// </summary>
	protected bool isAnimationSpriteClass;
	/// <summary>
	/// True while a queued popup step is running. Notify starts nextProcess only when this is
	/// false, so new steps wait behind the current one.
	/// </summary>
	protected bool m_processing;

	protected bool[] m_TabEffectRewardPlaying = new bool[5];
	protected string[] m_TabEffectRewardSprite = new string[] { "[DV]menu_btn(2)-4derby_multi", "[DV]menu_btn(2)-5slot_multi", "[DV]menu_btn(2)-6baccarat_multi", "[DV]menu_btn(2)-7bingo_multi", "[DV]menu_btn(2)-7bingo_multi", };
	/// <summary>
	/// FIFO queue of popup steps. Each step must end by calling nextProcess to continue, or
	/// finishProcess to drop whatever is left; otherwise m_processing stays true and later steps
	/// never start.
	/// </summary>
	protected System.Collections.Generic.List<System.Action> m_listProcess = new System.Collections.Generic.List<System.Action>();

	/// <summary>
	/// Maps the reward type to a tab index (derby 0 through video poker 4). Any other type, such as
	/// NONE sent by showLevelup, only plays the sound and refreshes the labels. For a tab, gold and
	/// particles are shown for 2 s; the reward flag is cleared 2 s later, so the "playing" marker
	/// can turn off on CheckGamePlaying's next tick, about 4 s after start.
	/// </summary>
	protected IEnumerator delayStartAnimationGoldReward(EffectGoldType type)
	{
		int index = -1;
		if(type == EffectGoldType.GET_DERBY_MONEY) index = 0;
		else if(type == EffectGoldType.GET_SLOT_MONEY) index = 1;
		else if(type == EffectGoldType.GET_BACCARAT_MONEY) index = 2;
		else if(type == EffectGoldType.GET_BINGO_MONEY) index = 3;
		else if(type == EffectGoldType.GET_VIDEOPOKER_MONEY) index = 4;

		if(index >= 0)
		{
			MgrSound.Instance.PlaySound(CommonSound.COMMON_GOLD_UPCOUNT);
			UpdateUserInfo();
			// Set before the markers are shown so that CheckGamePlaying's one-second refresh keeps
			// "playing" on even when the game itself is idle.
			m_TabEffectRewardPlaying[index] = true;
			GameObject playing1 = TabButton[index].transform.FindChild("playing").gameObject;
			playing1.SetActive(true);
			GameObject gold = TabButton[index].transform.FindChild("gold").gameObject;
			gold.SetActive(true);
			GameObject particle = TabButton[index].transform.FindChild("animation_particle").gameObject;
			particle.SetActive(true);
			yield return new WaitForSeconds(2.0f);
			gold.SetActive(false);
			particle.SetActive(false);
			yield return new WaitForSeconds(2.0f);
			m_TabEffectRewardPlaying[index] = false;
		}
		else
		{
			MgrSound.Instance.PlaySound(CommonSound.COMMON_GOLD_UPCOUNT);
			UpdateUserInfo();
		}
	}

	/// <summary>
	/// Handles navigation requests in three independent stages: room (lobby or game room), game
	/// tab, then menu or popup. A tab request made from the lobby goes through the fading
	/// ShowGameRoom, so the tab is selected later in ReadyGameRoom. Inside the game room,
	/// SetGameType switches the tab directly. LOBBY_ROOM is ignored when already in the lobby, and
	/// GAME_ROOM when already in a room.
	/// </summary>
	public void EnterView(ENTER_VIEW_TYPE type)
	{
		if(type == ENTER_VIEW_TYPE.LOBBY_ROOM)
		{
			if(!RootData.instance.isLobbyRoom)
				ShowLobbyRoom(true);
		}
		if(type == ENTER_VIEW_TYPE.GAME_ROOM)
		{
			if(RootData.instance.isLobbyRoom)
				ShowGameRoom(true, 0);
		}
		// For example, SLOT_GAME sent from the lobby stores 1 in m_readyGameType and fades; sent
		// from a room it slides the slot tab in at once.
		if(type == ENTER_VIEW_TYPE.DERBY_GAME)
		{
			if(RootData.instance.isLobbyRoom)
				ShowGameRoom(true, 0);
			else
			{
				SetGameType(0);
			}
		}
		else if(type == ENTER_VIEW_TYPE.SLOT_GAME)
		{
			if(RootData.instance.isLobbyRoom)
				ShowGameRoom(true, 1);
			else
			{
				SetGameType(1);
			}
		}
		else if(type == ENTER_VIEW_TYPE.BACCARAT_GAME)
		{
			if(RootData.instance.isLobbyRoom)
				ShowGameRoom(true, 2);
			else
			{
				SetGameType(2);
			}
		}
		else if(type == ENTER_VIEW_TYPE.BINGO_GAME)
		{
			if(RootData.instance.isLobbyRoom)
				ShowGameRoom(true, 3);
			else
			{
				SetGameType(3);
			}
		}
		// Shop requests differ only in the category sent after opening: no argument, 1 or 2.
		if(type == ENTER_VIEW_TYPE.MAIL_POPUP)
		{
			SetMenuType(0);
		}
		else if(type == ENTER_VIEW_TYPE.DAILY_POPUP)
		{
			SetMenuType(1);
		}
		else if(type == ENTER_VIEW_TYPE.SHOP_PACKAGE_POPUP)
		{
			SetMenuType(2);
			m_activeMenuPopup.SendMessage("MoveCategory");
		}
		else if(type == ENTER_VIEW_TYPE.SHOP_CASH_POPUP)
		{
			SetMenuType(2);
			m_activeMenuPopup.SendMessage("MoveCategory", 1);
		}
		else if(type == ENTER_VIEW_TYPE.SHOP_GOLD_POPUP)
		{
			SetMenuType(2);
			m_activeMenuPopup.SendMessage("MoveCategory", 2);
		}
		else if(type == ENTER_VIEW_TYPE.OPTION_POPUP)
		{
			SetMenuType(3);
		}
		else if(type == ENTER_VIEW_TYPE.ROULETTE_POPUP)
		{
			// -1 passes SetMenuType's equality guard every time, so the menu buttons are reset and
			// all modal frames detached before the roulette or ad is shown.
			SetMenuType(-1);
			OnRoulletShow();
		}
		else if(type == ENTER_VIEW_TYPE.VIP_POPUP)
		{
			OnVipShow();
		}
		else if(type == ENTER_VIEW_TYPE.VIP_LEVEL_UP)
		{
			AttachFrame(FRAME_NAME.ModalVipLevelUp);
		}
		else if(type == ENTER_VIEW_TYPE.AD)
		{
			SetMenuType(-1);
			m_AdPlayer.SendMessage("PlayAD");
		}
	}

	/// <summary>
	/// The base handler runs first; then a single notification type is dispatched. Most branches
	/// look up a frame and forward the call by SendMessage only when that frame is active. Each
	/// branch casts value1 or value2 to its own expected type, so callers must pass a boxed value
	/// of that type.
	/// </summary>
	public override void Notify(NOTIFICATION_TYPE type, object value1 = null, object value2 = null)
	{
		base.Notify(type, value1, value2);
		if(type == NOTIFICATION_TYPE.UpdateUserInfo)
		{
			UpdateUserInfo();
		}
		else if(type == NOTIFICATION_TYPE.EnterLobbyRoom)
		{
			ShowLobbyRoom(true);
		}
		else if(type == NOTIFICATION_TYPE.EnterGameRoom)
		{
			ShowGameRoom(true, 0);
		}
		else if(type == NOTIFICATION_TYPE.ChangeCurrentClassView)
		{
			// value1 must be a boxed int class index. It goes to the lobby frame when that is
			// visible and is always applied to this view's class sprite.
			FrameBase frame = GetFrame(FRAME_NAME.MainLobbyRoom);
			if(frame != null && frame.gameObject.activeSelf) frame.gameObject.SendMessage("UpdateClassView", (int)value1);
			UpdateClassView((int)value1);
		}
		else if(type == NOTIFICATION_TYPE.SetLobbyClassView)
		{
			FrameBase frame = GetFrame(FRAME_NAME.MainLobbyRoom);
			if(frame != null && frame.gameObject.activeSelf) frame.gameObject.SendMessage("SetClassItems");
		}
		else if(type == NOTIFICATION_TYPE.RaceDataUpdate)
		{
			FrameBase frame = GetFrame(FRAME_NAME.SubDerby);
			if(frame != null && frame.IsActive()) frame.SendMessage("RefreshData");
		}
		else if(type == NOTIFICATION_TYPE.BettingComplete)
		{
			FrameBase frame = GetFrame(FRAME_NAME.SubDerby);
			if(frame.gameObject.activeSelf) frame.gameObject.SendMessage("RefreshBetMoney");
		}
		else if(type == NOTIFICATION_TYPE.RankUpdate)
		{
			// The rank type forwarded here is always 0.
			int rankType = 0;
			FrameBase frame = GetFrame(FRAME_NAME.MainLobbyRoom);
			if(frame != null && frame.gameObject.activeSelf)
				frame.gameObject.SendMessage("SetRankType", rankType);
		}
		else if(type == NOTIFICATION_TYPE.RankMe)
		{
			FrameBase frame = GetFrame(FRAME_NAME.MainLobbyRoom);
			if(frame != null && frame.gameObject.activeSelf)
				frame.gameObject.SendMessage("SetRankMe", (int)value1);
		}
		else if(type == NOTIFICATION_TYPE.RankDetail)
		{
			// value1 must be a FriendRankData.
			GetFrame(FRAME_NAME.SubRank).SendMessage("OnRankDetail", (FriendRankData)value1);
		}
		else if(type == NOTIFICATION_TYPE.UpdateMenuInfo)
		{
			UpdateMenuInfo();
		}
		else if(type == NOTIFICATION_TYPE.RacingStateUpdate)
		{
		}
		else if(type == NOTIFICATION_TYPE.BettingStateUpdate)
		{
			FrameMainGameRoom frame = GetFrame(FRAME_NAME.MainGameRoom) as FrameMainGameRoom;
			if(frame.gameObject.activeSelf)
			{
				GetFrame(FRAME_NAME.MainGameRoom).SendMessage("SetBettingState", (BettingState)value1);
			}
		}
		else if(type == NOTIFICATION_TYPE.EffectReward)
		{
			// value1 must be an EffectGoldType; the effect runs as a coroutine so the 2 s waits do
			// not block.
			StartCoroutine(delayStartAnimationGoldReward((EffectGoldType)value1));
		}
		else if(type == NOTIFICATION_TYPE.ShowMenu)
		{
			// value1 is a menu index into MenuButton, or -1 to close everything.
			SetMenuType((int)value1);
		}
		else if(type == NOTIFICATION_TYPE.BettingUpdate)
		{
			FrameSubShow frame = (FrameSubShow)GetFrame(FRAME_NAME.SubShow);
			if(frame.IsActive())
				frame.SetBettingBoardData();
		}
		else if(type == NOTIFICATION_TYPE.PlayDerbyRewardAnimation)
		{
		}
		else if(type == NOTIFICATION_TYPE.BgmPlaySetting)
		{
			GameObject frame = GetFrame(FRAME_NAME.MainGameRoom).gameObject;
			if(frame.activeSelf) frame.SendMessage("SetBgmPlay", (int)value1);
		}
		else if(type == NOTIFICATION_TYPE.ADUIState)
		{
			// Recomputes which side buttons are visible, then stacks only the visible ones. value1
			// is not read; ReadyLobbyRoom and ReadyGameRoom pass a flag, and SetGameType passes
			// nothing.
			GameObject facebook = transform.FindChild("CommonView/FacebookHome").gameObject;
			GameObject help = transform.FindChild("CommonView/Help").gameObject;
			// Help appears only in lobby, game or tutorial-game scenes, and only while the derby
			// tab (index 0) is selected.
			help.SetActive((RootData.instance.m_currentScene == SceneType.GAME || RootData.instance.m_currentScene == SceneType.TUTORIAL_GAME || RootData.instance.m_currentScene == SceneType.LOBBY)  &&  m_currentGameButtonType == 0);

			GameObject timeReward = transform.FindChild("CommonView/time_reward").gameObject;
			timeReward.SetActive(RootData.instance.m_currentScene == SceneType.GAME || RootData.instance.m_currentScene == SceneType.LOBBY);

			GameObject pig = transform.FindChild("CommonView/PIG").gameObject;
			pig.SetActive(true);

			GameObject productPackage = transform.FindChild("CommonView/ProductPackage").gameObject;
			if(UserData.instance.isPurcasePackage)
			{
				productPackage.SetActive(false);
			}
			else
			{
				// Shown only when no package has been bought and the sale end time, minus the
				// server time cast to int, is still positive.
				productPackage.SetActive((RootData.instance.m_productPackageData != null) && (RootData.instance.m_productPackageData.saleEndTime - (int)RootData.instance.ServerTime > 0));
			}

			// A DailyTableData row looked up by uid gates the ad button, together with being in
			// the GAME scene; its active field must equal 1.
			DailyTableData data = MgrTable.GetValue<DailyTableData>("uid", "17"); 
			m_AdPlayer.SetActive(RootData.instance.m_currentScene == SceneType.GAME && data != null && data.active == 1);

			Transform trFacebookLoginAlarm = transform.FindChild("CommonView/FacebookLoginAlarm");
			// The login reward hint appears in game or lobby scenes while the Facebook SDK reports
			// no login, and its label shows the ticket reward constant.
			if((RootData.instance.m_currentScene == SceneType.GAME || RootData.instance.m_currentScene == SceneType.LOBBY) && Facebook.Unity.FB.IsLoggedIn == false)
			{
				trFacebookLoginAlarm.gameObject.SetActive(true);
				trFacebookLoginAlarm.FindChild("label_reward").GetComponent<UILabel>().text = GameDefine.FACEBOOK_LINK_REWARD_TICKET.ToString();
			}
			else
			{
				trFacebookLoginAlarm.gameObject.SetActive(false);
			}

			// This locale check runs after the earlier decisions, so it overrides them and hides
			// the Facebook home button and the login hint.
			if(UserData.instance.mLocale.ToUpper().Equals("CN"))
			{
				facebook.SetActive(false);
				trFacebookLoginAlarm.gameObject.SetActive(false); // 페북 링크 리워드 비활성화
			}

			// The add order fixes the bottom-to-top stacking: Facebook home, login hint, pig,
			// help, ad, package. Hidden buttons take no slot, so the stack has no gaps.
			List<GameObject> listObj = new List<GameObject>();
			if(facebook.activeSelf) listObj.Add(facebook);
			if(trFacebookLoginAlarm.gameObject.activeSelf) listObj.Add(trFacebookLoginAlarm.gameObject);
			if(pig.activeSelf) listObj.Add(pig);
			if(help.activeSelf) listObj.Add(help);
			if(m_AdPlayer.activeSelf) listObj.Add(m_AdPlayer);
			if(productPackage.activeSelf) listObj.Add(productPackage);

			// In the lobby the stack starts at y = -125 and rises 155 per button.
			if(RootData.instance.isLobbyRoom)
			{
				Vector3 basePos = new Vector3(-870, -125f, 0f);
				for(int i = 0; i < listObj.Count; ++i)
				{
					listObj[i].transform.localPosition = basePos + i * new Vector3(0, 155f, 0f);
				}
			}
			else
			{
				// In a room the stack is centred. listObj.Count / 2 is already integer division,
				// so with 4 buttons the base is -310 and the buttons sit at -310, -155, 0 and 155;
				// with 5 they run from -310 to 310.
				Vector3 basePos = new Vector3(-870, -155 * Mathf.FloorToInt(listObj.Count / 2), 0f);
				for(int i = 0; i < listObj.Count; ++i)
				{
					listObj[i].transform.localPosition = basePos + i * new Vector3(0, 155f, 0f);
				}
			}
		}
		else if(type == NOTIFICATION_TYPE.RoulletMenuAni)
		{
			UpdateRoulletBtn();
		}
		else if(type == NOTIFICATION_TYPE.EffectCouponReward)
		{
			List<ClassRewardTableData> crd = MgrTable.GetList<ClassRewardTableData>();

			// Started by name with the ticket count in value1, so it can also be stopped by name.
			StartCoroutine("StartCouponEffect",(int)value1);
		}
		else if(type == NOTIFICATION_TYPE.EffectClassUp)
		{
			// Class-up is skipped during a login process or while the roulette is open. Because
			// isChangedClass stays set, a later EffectClassUp can still show it. This early return
			// also skips LockGames.
			if(RootData.instance.m_isFacebookLoginProcess || RootData.instance.m_isServerLoginProcess) return;
			FrameBase frame = GetFrame(FRAME_NAME.ModalRoullet);
			if(frame != null && frame.gameObject.activeSelf) return;

			// The popup waits until no menu popup is selected (index below 0); LockGames still
			// runs either way.
			if(UserData.instance.isChangedClass && m_currentMenuButtonType < 0)
			{
				MgrSound.Instance.PlaySound(CommonSound.COMMON_CLASS_UP);

				ClassTableData data = MgrTable.GetValue<ClassTableData>("uid", UserData.instance.classIndex.ToString());

				// Cleared before the modal is attached, so a repeated notification does not stack
				// a second class-up popup.
				UserData.instance.isChangedClass = false;
				FrameBase frame2 = AttachFrame(FRAME_NAME.ModalClassUp);

				if(RootData.instance.m_currentScene == SceneType.LOBBY)
				{
					FrameMainLobbyRoom frameMainLobbyRoom = (FrameMainLobbyRoom)(GetFrame(FRAME_NAME.MainLobbyRoom));
					frameMainLobbyRoom.SetClassItems();
				}
			}
			LockGames();
		}
		else if(type == NOTIFICATION_TYPE.NeedMoney)
		{

			string classDesc = (string)value1;
			string category = value2.ToString();

			// Queues two steps. The refill step either shows the refill popup and continues on
			// close, or continues at once when refills are used up; either way the need-money
			// alert follows.
			m_listProcess.Add(showRefillPopupProcess);
			m_listProcess.Add(showNeedMoneyPopupProcess);
			if(!m_processing) nextProcess();
		}
		else if(type == NOTIFICATION_TYPE.NeedMoneyClassEnter)
		{	
			// Only the need-money alert is queued, without a refill offer.
			m_listProcess.Add(showNeedMoneyPopupProcess);
			if(!m_processing) nextProcess();
		}
		else if(type == NOTIFICATION_TYPE.InAppPurchaseSuccess)
		{
			// Refreshes the shop contents after a purchase, as long as the shop frame is found.
			FrameModalShop popup = GetFrame(FRAME_NAME.ModalShop) as FrameModalShop;
			if(popup != null)
			{
				popup.SetData();
			}
		}
		else if(type == NOTIFICATION_TYPE.ShowProductPackagePopup)
		{
			// The package popup waits its turn in the same queue as the money popups.
			m_listProcess.Add(showProductPackagePopup);
			if(!m_processing) nextProcess();
		}
	}

	/// <summary>
	/// Picks the roulette button look from cash and tickets. With both above zero, the background
	/// alternates via SwitchRoulletBtn. With only one, a fixed background is set and blinking
	/// stops. With neither, the icon animation also stops. Start and stop use the method name
	/// string so they refer to the same coroutine.
	/// </summary>
	protected void UpdateRoulletBtn()
	{
		UISprite spriteCt = transform.FindChild("CommonView/RoulletMenu/BtnRoullet/Background1").GetComponent<UISprite>();
		Animation ani = transform.FindChild("CommonView/RoulletMenu/BtnRoullet/Icon").GetComponent<Animation>();
		if(UserData.instance.mCash > 0 && UserData.instance.m_ticket > 0)
		{
			StartCoroutine("SwitchRoulletBtn");
			ani.Play();
		}
		else if(UserData.instance.mCash > 0)
		{
			spriteCt.spriteName = "[DV]menu_btn(3)-1[btn]roullet_3-on_nomal";
			StopCoroutine("SwitchRoulletBtn");
			ani.Play();
		}
		else if(UserData.instance.m_ticket > 0)
		{
			spriteCt.spriteName = "[DV]menu_btn(3)-1[btn]roullet_4-on_nomal";
			StopCoroutine("SwitchRoulletBtn");
			ani.Play();
		}
		else
		{
			spriteCt.spriteName = "[DV]menu_btn(3)-1[btn]roullet_3-on_nomal";
			StopCoroutine("SwitchRoulletBtn");
			ani.Stop();
		}
	}

	/// <summary>
	/// Loops until stopped by name. bType starts false, so the first swap after 0.5 s sets the
	/// second sprite, and the sprite then alternates every 0.5 s.
	/// </summary>
	IEnumerator SwitchRoulletBtn()
	{
		UISprite sp = transform.FindChild("CommonView/RoulletMenu/BtnRoullet/Background1").GetComponent<UISprite>();
		bool bType = false;
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(bType)
			{
				sp.spriteName = "[DV]menu_btn(3)-1[btn]roullet_3-on_nomal";
			}
			else
			{
				sp.spriteName = "[DV]menu_btn(3)-1[btn]roullet_4-on_nomal";
			}
			bType =! bType;
		}
	}

	/// <summary>
	/// 유저 금액 보고 해당 관 설정
	/// </summary>
	public void DeciedClassType()
	{
		List<ClassTableData> listClassData = MgrTable.GetList<ClassTableData>();
		int currentClassType = 0;
		// Scans from the last table row backwards and keeps the first row whose limit the money
		// meets; 0 if none does. With limits [0, 1000, 50000] and 20000 money, row 2 fails and row
		// 1 matches, so the class becomes 1.
		for(int i = listClassData.Count-1; i >= 0; i--)
		{
			if(UserData.instance.mMoney >= listClassData[i].limit)
			{
				currentClassType = i;
				break;
			}
		}

		RootData.instance.m_currentClassType = currentClassType;
	}

	protected void UpdateUserInfo()
	{
		// A rise animates from the displayed value to the new one over 0.5 s; a drop or equal
		// value goes through SetUpdateAnimationValue.
		if(UserData.instance.mMoney > LabelMoney.currentValue)
		{
			LabelMoney.SetValue(LabelMoney.currentValue, UserData.instance.mMoney, .5f);
		}
		else
		{
			LabelMoney.SetUpdateAnimationValue(UserData.instance.mMoney);
		}


		LabelCash.text = UserData.instance.mCash.ToString(); 
		LabelTicket.text = UserData.instance.m_ticket.ToString();
		LabelVip.text = UserData.instance.mVipLevel.ToString();

		// exp - requireExp is the cumulative experience at which the current level began. With exp
		// 1500, requireExp 500 and mExp 1200, progress is 1200 - 1000 = 200, and the fill is 200 /
		// 500 = 0.4.
		float currentLevelExp = (float)(UserData.instance.mExp - (UserData.instance.MyLevelTableData.exp - UserData.instance.MyLevelTableData.requireExp));
		SpriteLevel.fillAmount = currentLevelExp / UserData.instance.MyLevelTableData.requireExp;
		LabelLevel.text = UserData.instance.MyLevelTableData.level.ToString();
	}

	protected void UpdateMenuInfo()
	{
		// Shop and setting badges are fixed to false, so only the mail and daily badges can
		// appear.
		bool isNewMail = UserData.instance.newMailCount == 0 ? false : true;
		bool isNewDaily = UserData.instance.GetDailyRewardStateListCount() > 0 ? true : false;
		bool isNewShop = false;
		bool isNewSetting = false;

		MenuButton[0].transform.FindChild("new").gameObject.SetActive(m_isMenu && isNewMail);
		MenuButton[1].transform.FindChild("new").gameObject.SetActive(m_isMenu && isNewDaily);
		MenuButton[2].transform.FindChild("new").gameObject.SetActive(m_isMenu && isNewShop);
		MenuButton[3].transform.FindChild("new").gameObject.SetActive(m_isMenu && isNewSetting);
	}

	/// <summary>
	/// Experience is awarded only in lobby or game scenes. The per-play amount comes from the row
	/// matching the game index and current class uid, multiplied by count. When a next level exists
	/// and the new total reaches the current level's exp threshold, the level-up is sent to the
	/// server after SetExp, and showLevelup receives the reward amount. At the top level,
	/// experience is only added.
	/// </summary>
	public void ApplyExp(GameType gameType, int count = 1)
	{
		if(RootData.instance.m_currentScene == SceneType.LOBBY || RootData.instance.m_currentScene == SceneType.GAME)
		{
			int gType = (int)gameType;
			ExpTableData expData = MgrTable.GetValueByFields<ExpTableData>(new string[] { "gameIndex", "classIndex" }, new string[] { gType.ToString(), UserData.instance.MyClassTableData.uid.ToString() });

			float exp = expData.exp * count;
			LevelTableData levelData = MgrTable.GetValue<LevelTableData>("level", (UserData.instance.MyLevelTableData.level + 1).ToString());
			// For example, threshold 1500, mExp 1450 and a gain of 60 give 1510 ≥ 1500, so the
			// level-up path is taken.
			if(levelData != null && (UserData.instance.MyLevelTableData.exp <= UserData.instance.mExp + exp))
			{
				UserData.instance.SetExp(exp);
				UpdateUserInfo();

				System.Action<int> func = (amount) =>
				{
					showLevelup(amount);
				};
				UserData.instance.SendLevelUp(UserData.instance.MyLevelTableData.level, func);
			}
			else
			{
				UserData.instance.SetExp(exp);
				UpdateUserInfo();
			}
		}
	}

	public void UpdateClassView(int index)
	{
		// During the tween, only the name changes, so the sprite shows the latest index when it
		// slides back.
		if(isAnimationSpriteClass)
		{
			SpriteClass.spriteName = "[DV]menu_btn(2)-2class_" + index;
		}
		else
		{
			StartCoroutine(delayUpdateClassView(index));
		}
	}

	/// <summary>
	/// Slides the class sprite up to y = 580 over 0.15 s, swaps its sprite, slides it back to y =
	/// 497 over 0.25 s, then restarts the class animation. Each wait equals its tween time.
	/// </summary>
	protected IEnumerator delayUpdateClassView(int index)
	{
		isAnimationSpriteClass = true;

		TweenPosition.Begin(SpriteClass.gameObject, 0.15f, new Vector3(SpriteClass.transform.localPosition.x, 580f, SpriteClass.transform.localPosition.z)).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds(0.15f);
		SpriteClass.spriteName = "[DV]menu_btn(2)-2class_" + index;

		TweenPosition.Begin(SpriteClass.gameObject, 0.25f, new Vector3(SpriteClass.transform.localPosition.x, 497f, SpriteClass.transform.localPosition.z)).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds(0.25f);
		AnimationClass.Reset();
		isAnimationSpriteClass = false;
	}

	/// <summary>
	/// Stops all sound and detaches every tab frame. It then either fades out with ReadyLobbyRoom
	/// named as the callback, or builds the lobby at once.
	/// </summary>
	protected virtual void ShowLobbyRoom(bool isFade = false)
	{
		MgrSound.Instance.StopAllSound();

		for(int i = 0; i < TabFrameName.Count; i++)
			DetachFrame(TabFrameName[i]);

		if(isFade)
			StartFadeOutScreen("ReadyLobbyRoom");
		else
			ReadyLobbyRoom();
	}

	/// <summary>
	/// Order matters here. SetGameType(-1) deselects tabs and fires ADUIState while isLobbyRoom is
	/// still false. The explicit Notify after the flag is set then lays the side buttons out again
	/// with the lobby rule.
	/// </summary>
	protected void ReadyLobbyRoom()
	{
		AttachFrame(FRAME_NAME.MainLobbyRoom);
		SetRaceMode(SimulationState.None);
		SetGameType(-1);

		ShowMeneBar(true, false);
		RootData.instance.isLobbyRoom = true;

		Notify(NOTIFICATION_TYPE.ADUIState, true);

		transform.FindChild("CommonView/button_games").gameObject.SetActive(false);
		transform.FindChild("CommonView/button_open").gameObject.SetActive(false);
		transform.FindChild("CommonView/button_exit").gameObject.SetActive(true);
		transform.FindChild("CommonView/button_home").gameObject.SetActive(false);

		transform.FindChild("CommonView/CouponEffect").gameObject.SetActive(false);

		// Clears reward markers and flags on every tab, so effects interrupted by leaving the room
		// do not linger.
		for(int i = 0; i < TabButton.Count; ++i)
		{
			TabButton[i].transform.FindChild("gold").gameObject.SetActive(false);
			TabButton[i].transform.FindChild("animation_particle").gameObject.SetActive(false);
			TabButton[i].transform.FindChild("playing").gameObject.SetActive(false);
			m_TabEffectRewardPlaying[i] = false;
		}

		// Stopped by the same name string that ReadyGameRoom uses to start it.
		StopCoroutine("CheckGamePlaying");

		StartFadeInScreen();
	}

	/// <summary>
	/// Both fades take 0.3 s on this object, and the callback is a method name resolved by the base
	/// FadeScreen.
	/// </summary>
	protected void StartFadeInScreen(string callback = "")
	{
		FadeScreen(true, 0.3f, gameObject, callback);
	}

	protected void StartFadeOutScreen(string callback = "")
	{
		FadeScreen(false, 0.3f, gameObject, callback);
	}

	/// <summary>
	/// Stores the tab for ReadyGameRoom, which runs either now or as the fade-out callback.
	/// </summary>
	protected virtual void ShowGameRoom(bool isFade = false, int gameType = 0)
	{
		m_readyGameType = gameType;

		if(isFade)
			StartFadeOutScreen("ReadyGameRoom");
		else
			ReadyGameRoom();
	}

	/// <summary>
	/// Mirrors ReadyLobbyRoom. SetGameType lays out the buttons while isLobbyRoom is still true, so
	/// ADUIState is fired again after the flag is cleared. The polling coroutine starts here and
	/// stops when returning to the lobby.
	/// </summary>
	protected void ReadyGameRoom()
	{
		AttachFrame(FRAME_NAME.MainGameRoom);
		m_ShowMain.gameObject.SetActive(true);
		m_RacingMain.gameObject.SetActive(false);

		SetGameType(m_readyGameType);
		ShowMeneBar(true, false);
		RootData.instance.isLobbyRoom = false;

		Notify(NOTIFICATION_TYPE.ADUIState, false);

		transform.FindChild("CommonView/button_games").gameObject.SetActive(true);
		transform.FindChild("CommonView/button_exit").gameObject.SetActive(false);
		transform.FindChild("CommonView/button_home").gameObject.SetActive(true);

		transform.FindChild("CommonView/CouponEffect").gameObject.SetActive(false);

		for(int i = 0; i < TabButton.Count; ++i)
		{
			TabButton[i].transform.FindChild("gold").gameObject.SetActive(false);
			TabButton[i].transform.FindChild("animation_particle").gameObject.SetActive(false);
			TabButton[i].transform.FindChild("playing").gameObject.SetActive(false);
			m_TabEffectRewardPlaying[i] = false;
		}

		StartCoroutine("CheckGamePlaying");

		StartFadeInScreen();
	}

	/// <summary>
	/// Removes the head step before invoking it, so a step that calls nextProcess synchronously
	/// moves straight on to the following one. Example: NeedMoney queues [refill, needMoney]. With
	/// refills used up, refill calls nextProcess and the alert runs; cancelling it empties the
	/// queue, and finishProcess clears m_processing.
	/// </summary>
	protected void nextProcess()
	{
		if(m_listProcess.Count > 0)
		{
			m_processing = true;
			System.Action action = m_listProcess[0];
			m_listProcess.RemoveAt(0);
			action();
		}
		else
		{
			finishProcess();
		}
	}

	/// <summary>
	/// Clears any remaining steps; confirm paths call it to abandon the rest of the sequence.
	/// </summary>
	protected void finishProcess()
	{
		m_listProcess.Clear();
		m_processing = false;
	}

	/// <summary>
	/// Shows the weekly attendance popup when there is a new entry and continues the queue when it
	/// closes; otherwise it continues immediately.
	/// </summary>
	protected void showAttendWeekPopupProcess()
	{
		if(UserData.instance.hasNewAttendWeek)
		{
			FrameModalAttendWeek popup = AttachFrame(FRAME_NAME.ModalAttendWeek) as FrameModalAttendWeek;
			popup.setCloseCallback(() => {
				nextProcess();
			});
		}
		else
		{
			nextProcess();
		}
	}

	/// <summary>
	/// Same pattern as the weekly step, for monthly attendance.
	/// </summary>
	protected void showAttendMonthPopupProcess()
	{
		if(UserData.instance.hasNewAttendMonth)
		{
			FrameModalAttendMonth popup = AttachFrame(FRAME_NAME.ModalAttendMonth) as FrameModalAttendMonth;
			popup.setCloseCallback(() => {
				nextProcess();
			});
		}
		else
		{
			nextProcess();
		}
	}

	/// <summary>
	/// Warns only when not logged in to Facebook, a new monthly attendance exists and the level is
	/// at least 5. OK goes to the lobby and drops the queue; cancel continues it.
	/// </summary>
	protected void showFacebookLoginWarningProcess()
	{
		if(!Facebook.Unity.FB.IsLoggedIn && UserData.instance.hasNewAttendMonth && UserData.instance.MyLevelTableData.level >= 5)
		{
			System.Action callbackOk = () => {
				EnterView(ENTER_VIEW_TYPE.LOBBY_ROOM);
				finishProcess();
			};
			
			ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_FACEBOOK_LOGIN_WARNING, AlertButtonType.OK_CANCEL, callbackOk, () => {
				nextProcess();
			});
		}
		else
		{
			nextProcess();
		}
	}

	/// <summary>
	/// While refills remain, the server count update runs behind a loading screen. Its callback
	/// opens the refill popup, and closing it credits the refill amount and continues. When refills
	/// are used up, it continues at once.
	/// </summary>
	protected void showRefillPopupProcess()
	{
		if(UserData.instance.refillCount < GameDefine.REFILL_MONEY_COUNT)
		{
			System.Action popupClose = () => {
				UserData.instance.SetMoney(GameDefine.REFILL_MONEY_AMOUNT);
				UpdateUserInfo();

				nextProcess();
			};

			System.Action showPopup = () => {
				ShowLoading(false);

				FrameModalRefill popup = AttachFrame(FRAME_NAME.ModalRefill) as FrameModalRefill;
				popup.setCloseCallback(popupClose);
			};

			ShowLoading(true);
			UserData.instance.SendUpdateRefillCount(showPopup);
		}
		else
		{
			nextProcess();
		}
	}

	protected void showNeedMoneyPopupProcess()
	{
		// Confirm opens the gold tab if the player has any cash, otherwise the cash tab, then
		// drops the queue; cancel continues it. The alert goes through the global root view
		// reference.
		System.Action confirm = () => {
			if(UserData.instance.mCash > 0)
			{
				EnterView(ENTER_VIEW_TYPE.SHOP_GOLD_POPUP);
			}
			else
			{
				EnterView(ENTER_VIEW_TYPE.SHOP_CASH_POPUP);
			}

			finishProcess();
		};
		
		RootData.instance.m_RootView.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_MONEY_DECIDE, AlertButtonType.OK_CANCEL, confirm, () => { 
			nextProcess();
		});
	}

	/// <summary>
	/// Opens the package popup only when package data exists and its sale has not ended; closing it
	/// continues the queue. Otherwise it logs which condition failed and continues.
	/// </summary>
	protected void showProductPackagePopup()
	{
		Debug.Log("showProductPackagePopup");
		if((RootData.instance.m_productPackageData != null) && (RootData.instance.m_productPackageData.saleEndTime - RootData.instance.ServerTime > 0))
		{
			FrameModalProductPackage popup = AttachFrame(FRAME_NAME.ModalProductPackage) as FrameModalProductPackage;
			popup.setData(() => { nextProcess();} );
		}
		else
		{
			if(RootData.instance.m_productPackageData == null)
			{
				Debug.Log("showProductPackagePopup RootData.instance.m_productPackageData is null");
			}
			else
			{
				Debug.Log("RootData.instance.m_productPackageData.saleEndTime - RootData.instance.ServerTime : " + (RootData.instance.m_productPackageData.saleEndTime - RootData.instance.ServerTime));
			}
			nextProcess();
		}
	}

	protected void showNoticePopup()
	{
		StartCoroutine(delayShowNotice());
	}

	/// <summary>
	/// Handles notices as one queue step. Each pass takes the first notice. Notices whose image URL
	/// is already stored in PlayerPrefs, or that have no texture, are skipped by starting a new
	/// pass. Others appear after 0.2 s, and confirming restarts the coroutine for the next one. The
	/// queue only continues once the list is empty.
	/// </summary>
	protected IEnumerator delayShowNotice()
	{
		ShowLoading(true);

		if(RootData.instance.m_listNoticeData.Count > 0)
		{
			NoticeData data = RootData.instance.m_listNoticeData[0];
			RootData.instance.m_listNoticeData.RemoveAt(0);

			if(PlayerPrefs.HasKey(data.imageUrl) || data.texture == null)
			{
				showNoticePopup();
			}
			else
			{
				yield return new WaitForSeconds(0.2f);

				System.Action confirm = () => {
					StartCoroutine(delayShowNotice());
				};

				ShowLoading(false);
				AttachFrame(FRAME_NAME.ModalNotice).SetData(data, confirm);
			}
		}
		else
		{
			ShowLoading(false);
			nextProcess();
		}
	}

	public void OnClickShop()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
		SetMenuType(2);
	}

	
	/// <summary>
	/// After logging the raw share result in debug builds, it resets the betting state through the
	/// global root view.
	/// </summary>
	private void CallbackShareACtion(Facebook.Unity.IShareResult result)
	{
		if(GameDebug.LOG)
			Debug.Log("#FACEBOOK UserData CallbackFriendData " + result.RawResult);

		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing);
	}

	
	/// <summary>
	/// In the lobby this asks to quit the application. In a room it returns to the lobby, asking
	/// first only if a game is in progress.
	/// </summary>
	public virtual void OnClickHome()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2);
		if(RootData.instance.isLobbyRoom)
		{
			ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_GAME_QUIT, AlertButtonType.OK_CANCEL, () =>
			{
				Application.Quit();
			});
		}
		else
		{
			System.Action callbackOk = () => { ShowLobbyRoom(true); };
			
			if(isPlayGame())
				ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_BACK_LOBBY_DECIDE, AlertButtonType.OK_CANCEL, callbackOk);
			else
				callbackOk();	
		}
	}

	public void OnClickGame(GameObject obj)
	{
		if (!RootData.instance.isLobbyRoom)
		{			
			UnityEngine.Debug.Log("slide acting ==== "+GetFrame(TabFrameName[m_currentGameButtonType]).IsSlideActing());
			// Clicks are ignored while the current tab frame is sliding. This relies on a tab
			// already being selected, which ReadyGameRoom ensures.
			if(!GetFrame(TabFrameName[m_currentGameButtonType]).IsSlideActing())
			{
				// An object not in TabButton gives -1, which SetGameType treats as deselecting
				// every tab.
				int type = TabButton.IndexOf(obj);
				
				SetGameType(type);
				MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
			}
		}
	}

	public void OnClickMenu(GameObject obj)
	{
		// Clicking the menu button that is already open does nothing, because of SetMenuType's
		// equality guard.
		int type = MenuButton.IndexOf(obj);

		SetMenuType(type);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
	}

	public void OnClickOpen()
	{
		// Only in a room: toggles the menu bar request and refreshes the badges against m_isMenu.
		if(!RootData.instance.isLobbyRoom)
		{
			ShowMeneBar(!m_isMenu);			
			UpdateMenuInfo();
		}
	}

	public void ShowMeneBar(bool flag, bool playSound = true)
	{ 
	}

	public void OnRoulletShow()
	{
		AttachFrame(FRAME_NAME.ModalRoullet);
	}

	public void OnVipShow()
	{
		AttachFrame(FRAME_NAME.ModalVip);
	}

	/// <summary>
	/// Returns early for the current index unless it is -1. Otherwise it turns every button off,
	/// clears m_activeMenuPopup and detaches all modal frames, then opens the requested one. -1
	/// only closes. The index is recorded immediately, even when mail opens later.
	/// </summary>
	public void SetMenuType(int type)
	{
		if(type != -1 && m_currentMenuButtonType == type) return;

		foreach(GameObject obj in MenuButton)
		{
			obj.transform.FindChild("on").gameObject.SetActive(false);
			obj.transform.FindChild("off").gameObject.SetActive(true);
		}

		m_activeMenuPopup = null;

		DetachAllModalFrame();

		// 수신함이 열리기 직전(현재는 버튼을 클릭했을 때)에 수신함의 데이터를 서버에서 가져온다.
		if(type == 0 && UserData.instance.newMailCount > 0)
		{
			// Runs after the server reply, so m_activeMenuPopup stays null until then; EnterView's
			// MoveCategory is sent only for the shop, which attaches synchronously.
			System.Action callback = () => {
				ShowLoading(false);
				MenuButton[type].transform.FindChild("on").gameObject.SetActive(true);
				MenuButton[type].transform.FindChild("off").gameObject.SetActive(false);
				m_activeMenuPopup = AttachFrame(MenuFrameName[type]);
			};

			ShowLoading(true);
			UserData.instance.LoadNewMailData(callback);
		}
		else if(type >= 0)
		{
			MenuButton[type].transform.FindChild("on").gameObject.SetActive(true);
			MenuButton[type].transform.FindChild("off").gameObject.SetActive(false);
			m_activeMenuPopup = AttachFrame(MenuFrameName[type]);
		}

		m_currentMenuButtonType = type;
	}

	/// <summary>
	/// Returns early for the current tab. Otherwise it resets all tab buttons, highlights the
	/// target, slides the previous frame out and the target in, attaching it first if it is missing
	/// or inactive. -1 only deselects the buttons and does not slide the old frame out. ADUIState
	/// then runs again because help visibility depends on the tab.
	/// </summary>
	public void SetGameType(int type)
	{
		if(m_currentGameButtonType == type) return;

		foreach(GameObject obj in TabButton)
		{
			obj.transform.FindChild("on").gameObject.SetActive(false);
			obj.transform.FindChild("off").gameObject.SetActive(true);
		}

		if(type >= 0)
		{
			TabButton[type].transform.FindChild("on").gameObject.SetActive(true);
			TabButton[type].transform.FindChild("off").gameObject.SetActive(false);

			if(m_currentGameButtonType >= 0) GetFrame(TabFrameName[m_currentGameButtonType]).SlideInOut(false);

			if(GetFrame(TabFrameName[type]) != null && GetFrame(TabFrameName[type]).IsActive())
			{
				GetFrame(TabFrameName[type]).SlideInOut(true);
			}
			else
			{  
				AttachFrame(TabFrameName[type]);
				GetFrame(TabFrameName[type]).SlideInOut(true);
			}
		}

		m_currentGameButtonType = type;

		Notify(NOTIFICATION_TYPE.ADUIState);
	}

	/// <summary>
	/// Does nothing when the state is unchanged. None ends both views. Racing ends the show view,
	/// attaches racing and closes the betting modal. Any other state ends racing and shows the show
	/// view.
	/// </summary>
	public void SetRaceMode(SimulationState state)
	{
		if(RootData.instance.m_SimulationState == state)
			return;

		RootData.instance.m_SimulationState = state;

		if(RootData.instance.m_SimulationState == SimulationState.None)
		{
			DetachFrame(FRAME_NAME.SubShow);
			m_ShowMain.End();
			DetachFrame(FRAME_NAME.SubRacing);
			m_RacingMain.End();
		}
		else if(RootData.instance.m_SimulationState == SimulationState.Racing)
		{
			DetachFrame(FRAME_NAME.SubShow);
			m_ShowMain.End();
			AttachFrame(FRAME_NAME.SubRacing);
			m_RacingMain.Show();

			DetachFrame(FRAME_NAME.ModalBetting);
		}
		else
		{
			DetachFrame(FRAME_NAME.SubRacing);
			m_RacingMain.End();
			AttachFrame(FRAME_NAME.SubShow);
			m_ShowMain.Show();
		}
	}

	/// <summary>
	/// Scales the panel in with a bounce, showing the ticket count before the reward, clamped at 0.
	/// After 1 s it shows the real count, refreshes the labels and pops the "+count" label and
	/// particles. After 2 more seconds it scales out linearly. With 12 tickets and count 3, the
	/// label reads 9, then 12.
	/// </summary>
	private IEnumerator StartCouponEffect(int count)
	{
		Transform EffectRoot = transform.FindChild("CommonView/CouponEffect");
		EffectRoot.gameObject.SetActive(true);
		EffectRoot.GetComponent<TweenScale>().enabled = true;
		EffectRoot.GetComponent<TweenScale>().PlayForward();
		EffectRoot.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		UISpriteAnimation AnimationParticle = EffectRoot.FindChild("animation_particle").GetComponent<UISpriteAnimation>();
		AnimationParticle.gameObject.SetActive(false);
		UILabel RewardCount = EffectRoot.FindChild("label_reward").GetComponent<UILabel>();
		RewardCount.text = "+"+count;
		RewardCount.gameObject.SetActive(false);
		UILabel CouponCount =  EffectRoot.FindChild("label_count").GetComponent<UILabel>();
		CouponCount.text =  Mathf.Max(0, UserData.instance.m_ticket-count).ToString();
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3);

		yield return new WaitForSeconds(1f);
		CouponCount.text =  UserData.instance.m_ticket.ToString();
		MgrSound.Instance.PlaySound(CommonSound.BINGO_SUCCESS);
		Notify(NOTIFICATION_TYPE.UpdateUserInfo);
		RewardCount.gameObject.SetActive(true);
		RewardCount.GetComponent<TweenPosition>().enabled = true;
		RewardCount.GetComponent<TweenPosition>().ResetToBeginning();
		RewardCount.GetComponent<TweenAlpha>().enabled = true;
		RewardCount.GetComponent<TweenAlpha>().ResetToBeginning();
		AnimationParticle.gameObject.SetActive(true);
		AnimationParticle.Reset();
		yield return new WaitForSeconds(2f);
		EffectRoot.GetComponent<TweenScale>().enabled = true;
		EffectRoot.GetComponent<TweenScale>().PlayReverse();
		EffectRoot.GetComponent<TweenScale>().method = UITweener.Method.Linear;
	}

	/// <summary>
	/// True while a level-up popup is open. Further level-ups are then credited directly with a
	/// plain gold effect instead of opening another popup.
	/// </summary>
	public bool isShowLvPopup;
	private void showLevelup(int reward)
	{
		if(isShowLvPopup)
		{
			UserData.instance.SetMoney(reward);
			MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
			Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.NONE);
			Notify(NOTIFICATION_TYPE.UpdateUserInfo);
			return;

		}

		isShowLvPopup = true;
		System.Action callbackConfirm = () => { 
			isShowLvPopup = false;
			// After closing, the rating modal opens only while the stored value is absent or
			// negative and the level is at least 2.
			if(UnityEngine.PlayerPrefs.GetInt(UserData.LOCAL_EVALUATE_INDEX, -1) < 0 && UserData.instance.MyLevelTableData.level >= 2)
			{
				AttachFrame(FRAME_NAME.ModalEvaluate);
			}
		};

		FrameModalLevelUp frame = AttachFrame(FRAME_NAME.ModalLevelUp) as FrameModalLevelUp;
		frame.SetReward(reward);
		frame.SetCallback(callbackConfirm);
	}

	public void showTimeReward(int reward)
	{
		System.Action callbackConfirm = () => { 
		};

		// The confirm callback is empty, so closing this popup triggers nothing further.
		FrameModalTimeReward frame = AttachFrame(FRAME_NAME.ModalTimeReward) as FrameModalTimeReward;
		frame.SetReward(reward);
		frame.SetCallback(callbackConfirm);
	}

	/// <summary>
	/// Every second it refreshes each tab's "playing" marker: on when that game frame is active and
	/// either playing or showing a reward effect. It also publishes active flags for slot,
	/// baccarat, bingo and video poker, but not derby. The hard-coded indices 0 to 4 must match the
	/// TabButton order.
	/// </summary>
	private IEnumerator CheckGamePlaying()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);

			FrameSubDerby derby = (FrameSubDerby)GetFrame(FRAME_NAME.SubDerby);
			if(derby != null && derby.IsActive())
			{
				if(derby.isPlaying || m_TabEffectRewardPlaying[0])
				{
					TabButton[0].transform.FindChild("playing").gameObject.SetActive(true);
				}
				else
				{
					TabButton[0].transform.FindChild("playing").gameObject.SetActive(false);
				}
			}
			else
			{
				TabButton[0].transform.FindChild("playing").gameObject.SetActive(false);
			}

			FrameSubSlot slot = (FrameSubSlot)GetFrame(FRAME_NAME.SubSlot);
			if(slot != null && slot.IsActive())
			{
				RootData.instance.m_slotIsPlaying = true;
				if(slot.isPlaying || m_TabEffectRewardPlaying[1])
				{
					TabButton[1].transform.FindChild("playing").gameObject.SetActive(true);
				}
				else
				{
					TabButton[1].transform.FindChild("playing").gameObject.SetActive(false);
				}
			}
			else
			{
				TabButton[1].transform.FindChild("playing").gameObject.SetActive(false);
				RootData.instance.m_slotIsPlaying = false;
			}

			FrameSubBaccaract baccaract = (FrameSubBaccaract)GetFrame(FRAME_NAME.SubBaccarat);
			if(baccaract != null && baccaract.IsActive())
			{
				RootData.instance.m_baccaratIsPlaying = true;
				if(baccaract.isPlaying || m_TabEffectRewardPlaying[2])
				{
					TabButton[2].transform.FindChild("playing").gameObject.SetActive(true);
				}
				else
				{
					TabButton[2].transform.FindChild("playing").gameObject.SetActive(false);
				}
			}
			else
			{
				RootData.instance.m_baccaratIsPlaying = false;
				TabButton[2].transform.FindChild("playing").gameObject.SetActive(false);
			}

			FrameSubBingo bingo = (FrameSubBingo)GetFrame(FRAME_NAME.SubBingo);
			if(bingo != null && bingo.IsActive())
			{
				RootData.instance.m_bingoIsPlaying = true;
				if(bingo.isPlaying || m_TabEffectRewardPlaying[3])
				{
					TabButton[3].transform.FindChild("playing").gameObject.SetActive(true);
				}
				else
				{
					TabButton[3].transform.FindChild("playing").gameObject.SetActive(false);
				}
			}
			else
			{
				RootData.instance.m_bingoIsPlaying = false;
				TabButton[3].transform.FindChild("playing").gameObject.SetActive(false);
			}

			FrameSubVideopoker videopoker = (FrameSubVideopoker)GetFrame(FRAME_NAME.SubVideopoker);
			if(videopoker != null && videopoker.IsActive())
			{
				RootData.instance.m_videopokerIsPlaying = true;
				if(videopoker.isPlaying || m_TabEffectRewardPlaying[4])
				{
					TabButton[4].transform.FindChild("playing").gameObject.SetActive(true);
				}
				else
				{
					TabButton[4].transform.FindChild("playing").gameObject.SetActive(false);
				}
			}
			else
			{
				RootData.instance.m_videopokerIsPlaying = false;
				TabButton[4].transform.FindChild("playing").gameObject.SetActive(false);
			}
		}
	}

	public void OnClickPlayAd()
	{
		// Same message the AD entry view sends; visibility is handled by ADUIState.
		m_AdPlayer.SendMessage("PlayAD");

		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
	}

	public void OnClickFacebookHome()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
		// Locale ID or MY, or the Indonesian or Malaysian language, selects the alternate page;
		// everything else opens the default one.
		if(UserData.instance.mLocale.ToUpper().Equals("ID") || UserData.instance.mLocale.ToUpper().Equals("MY") || UserData.instance.mLanguage.ToLower().Equals(Language.INDONESIA) || UserData.instance.mLanguage.ToLower().Equals(Language.MALAYSIA))
		{
			Application.OpenURL(GameDebug.FACEBOOK_HOME_INDONESIA);
		}
		else
		{
			Application.OpenURL(GameDebug.FACEBOOK_HOME);
		}
	}
	
	public void OnClickFacebookLoginAlarm()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
		// Sends the player back to the lobby, confirming first if a game is running.
		System.Action callbackOk = () => { EnterView(ENTER_VIEW_TYPE.LOBBY_ROOM); };
		
		if(isPlayGame())
			ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_BACK_LOBBY_DECIDE, AlertButtonType.OK_CANCEL, callbackOk);
		else
			callbackOk();
	}
	
	public void OnClickProductPackage()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
		// Goes through the popup queue and logs a click event.
		Notify(NOTIFICATION_TYPE.ShowProductPackagePopup);
		GameLogManager.instance.log("package_click", 1);
	}
	
	public void OnClickHelp()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
		AttachFrame(FRAME_NAME.ModalHelp);
	}
	
	public void OnClickPig()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0);
		AttachFrame(FRAME_NAME.ModalPIG);
	}

	public bool isPlayGame()
	{
		// Checks derby, slot, baccarat and bingo; video poker is not included.
		return RootData.instance.IsPlayingDerby() || RootData.instance.IsPlayingSlot() || RootData.instance.IsPlayingBaccarat() || RootData.instance.IsPlayingBingo();
	}

	public void LockGames(int raceType = 0)
	{
		// The debug flag unlocks all five game panels and skips class and VIP rules.
		if(GameDebug.IGNORE_LIMIT_CLASS)
		{
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(false);
			return;
		}

		transform.FindChild("FrameSubVideopoker/panel_lock/label_descript").gameObject.GetComponent<UILabel>().text = StringTable.CLASS_LOCK_SILVER;
		transform.FindChild("FrameSubBaccarat/panel_lock/label_descript").gameObject.GetComponent<UILabel>().text = StringTable.CLASS_LOCK_GOLD;
		transform.FindChild("FrameSubBingo/panel_lock/label_descript").gameObject.GetComponent<UILabel>().text = StringTable.CLASS_LOCK_PLATINUM;

		// Tutorial scenes use class 4, which unlocks everything.
		int tempClassType = (RootData.instance.m_currentScene == SceneType.TUTORIAL_GAME || RootData.instance.m_currentScene == SceneType.TUTORIAL_LOBBY) ? 4 : RootData.instance.m_currentClassType;

		LockHorseRace(raceType, tempClassType);
		
		// Each class unlocks one more game: 0 slot only, 1 adds video poker, 2 adds baccarat, 3
		// and 4 add bingo. Other values leave the panels as they were.
		switch(tempClassType)
		{
		case 0:
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(true);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(true);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(true);
			break;
		case 1:
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(true);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(true);
			break;
		case 2:
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(true);
			break;
		case 3:
		case 4:
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(false);
			break;
		}

		// Any positive VIP type5 value unlocks all four panels, overriding the class result.
		if(UserData.instance.MyVipLevelTableData.type5 > 0)
		{
			transform.FindChild("FrameSubSlot/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubVideopoker/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBaccarat/panel_lock").gameObject.SetActive(false);
			transform.FindChild("FrameSubBingo/panel_lock").gameObject.SetActive(false);
		}
	}

	private void LockHorseRace(int raceType, int classIndex)
	{
		// Race 0 is always open, race 1 needs class 1 or more, and race 2 needs class 2 or more.
		// Other race types leave the panel unchanged. LockGames passes 0 by default, so the
		// class-up path always unlocks derby.
		switch(raceType)
		{
		case 0:
			transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(false);
			break;
		case 1:
			if(classIndex < 1)
			{
				transform.FindChild("FrameSubDerby/panel_lock/label_descript").gameObject.GetComponent<UILabel>().text = StringTable.CLASS_LOCK_SILVER;
				transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(false);
			}
			break;
		case 2:
			if(classIndex < 2)
			{
				transform.FindChild("FrameSubDerby/panel_lock/label_descript").gameObject.GetComponent<UILabel>().text = StringTable.CLASS_LOCK_GOLD;
				transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(false);
			}
			break;
		}

		// Checked after the race rules so a VIP value above zero unlocks derby in every case.
		if(UserData.instance.MyVipLevelTableData.type5 > 0)
		{
			transform.FindChild("FrameSubDerby/panel_lock").gameObject.SetActive(false);
		}
	}
}
