// The scenes and prefabs of the game, which Unity keeps as assets, declared for the stand-in player: for each, the
// objects that the code finds globally or that must carry a component, the inspector values that the code reads
// and never sets, and the clip events whose handlers the code holds and waits on. Everything else that a lookup asks
// for is made on demand by the engine. Shared by the start and the tests.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public static class Scenes
{
	public static void Declare()
	{
		Scene<RootSplash>("Splash", "RootSplash", root => Add<UITexture>(root, "texture_ci_fenvenix"));
		Scene<RootEntry>("Entry", "RootEntry", root =>
		{
			Add<UILabel>(root, "labelState");
			Add<UILabel>(root, "labelVersion");
			Add<UILabel>(root, "labelRate");
			Add<UISlider>(root, "slider");
		});
		Scene<RootTutorial>("Tutorial", "RootTutorial", Tutorial);
		Scene<RootMain>("Main", "RootMain", View);
		Scene<RootGame>("Game", "RootGame", root => World());

		Frame<FrameMainGameRoom>("MainGameRoom", (go, f) => f.TextureBackground = Add<UITexture>(go, "texture_background"));
		Frame<FrameMainLobbyRoom>("MainLobbyRoom", LobbyRoom);
		foreach (string name in new[] { "Alert", "AttendMonth", "AttendWeek", "ClassUp", "Evaluate", "Help", "Notice",
			"PlayerInfo", "ProductPackage", "VipLevelUp" })
			Frame("Modal" + name, typeof(FrameBase).Assembly.GetType("FrameModal" + name));
		// The betting modal's hide: the half second its close waits, at whose end the clip's event ends the leave.
		Frame<FrameModalBetting>("ModalBetting", (go, f) =>
		{
			AnimationClip hide = new AnimationClip { length = 0.5f };
			hide.AddEvent(new AnimationEvent { functionName = "OnAnimationFinished", time = 0.5f });
			go.AddComponent<Animation>().AddClip(hide, "BettingPopupHide");
		});
		// The music toggle: a click flips it, then its button calls the frame.
		Frame<FrameModalOption>("ModalOption", (go, f) =>
		{
			Add<UIToggle>(go, "Toggle_BGM").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(f, "OnClickBGM"));
		});
		// The list modals: their rows go under the grid, which must be there for NGUITools.AddChild to place them.
		Frame<FrameModalShop>("ModalShop", (go, f) => { Add<UIGrid>(go, "scrollView/grid"); f.PrefabItem = Item<ShopListItem>("ShopListItem"); });
		Frame<FrameModalDaily>("ModalDaily", (go, f) => { Add<UIGrid>(go, "scrollView/grid"); f.PrefabItem = Item<DailyListItem>("DailyListItem"); });
		Frame<FrameModalMail>("ModalMail", (go, f) => { Add<UIGrid>(go, "scrollView/grid"); f.PrefabItem = Item<MailListItem>("MailListItem"); });
		Frame<FrameModalRaceDetail>("ModalRaceDetail", (go, f) => { Add<UIGrid>(go, "scrollView/grid"); f.PrefabItem = Item<RaceDetailListItem>("RaceDetailListItem"); });
		Frame<FrameModalLevelUp>("ModalLevelUp", (go, f) => Counter(go, "contents/label_win_reward"));
		Frame<FrameModalTimeReward>("ModalTimeReward", (go, f) => Counter(go, "contents/label_win_reward"));
		Frame<FrameModalRefill>("ModalRefill", (go, f) => Counter(go, "contents/label_reward"));
		Frame<FrameModalPIG>("ModalPIG", (go, f) => Counter(go, "contents/ui/label_pig_money"));
		Frame<FrameModalRoullet>("ModalRoullet", (go, f) =>
		{
			foreach (string machine in new[] { "RoulletMachineFree", "RoulletMachineCash" })
				Add<UIPanel>(go, machine).gameObject.AddComponent<RoulletMachine>();
			Counter(go, "AnimationManager/label_win_reward");
		});
		Frame<FrameModalVip>("ModalVip", (go, f) => Rows(go, "items", 10));
		Frame<FrameModalRank>("ModalRank", (go, f) =>
		{
			Rows(go, "items", 10);
			List(go, "scroll_last_rank", typeof(LastRankScrollView), Item<RankListItem>("RankListItem"));
		});
		Frame<FrameModalInvite>("ModalInvite", (go, f) => List(go, "scrollList", typeof(InviteScrollView), Item<InviteListItem>("InviteListItem")));
		Frame<FrameSubRank>("SubRank", (go, f) => List(go, "contents_list/scrollList", typeof(RankScrollView), Item<RankListItem>("RankListItem")));
		Frame<FrameSubShow>("SubShow", (go, f) => List(go, "PanelBettingBoard/scrollView", typeof(RecycleScrollView), Item<BettingBoardListItem>("BettingBoardListItem")));
		Frame<FrameSubRacing>("SubRacing", SubRacing);
		Frame<FrameSubDerby>("SubDerby", SubDerby);
		Frame<FrameSubSlot>("SubSlot", SubSlot);
		Frame<FrameSubBaccaract>("SubBaccarat", SubBaccarat);
		Frame<FrameSubBingo>("SubBingo", SubBingo);
		Frame<FrameSubVideopoker>("SubVideopoker", SubVideopoker);

		Player.DeclarePrefab("Prefabs/Effect/effectCoin", () =>
		{
			GameObject go = new GameObject("effectCoin");
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<EffectCoin>();
			Add<UISprite>(go, "sprite");
			return go;
		});
		Player.DeclarePrefab("Prefabs/RaceInfo/BaccaratHistoryObject", () =>
		{
			GameObject go = new GameObject("BaccaratHistoryObject");
			foreach (string win in new[] { "P", "B", "T" }) Add<UISprite>(go, win).gameObject.SetActive(false);
			return go;
		});
		// A race's track: the path animation "Take 001" that the horses follow, with the gate marker Box01/Box02; the
		// marker faces the way the horses run (its up, or its down from 1700 m on), towards -x.
		foreach (int distance in new[] { 1000, 1100, 1200, 1300, 1400, 1700, 1800, 1900, 2000 })
			Player.DeclarePrefab("Game/prefabs/Spline" + distance, () =>
			{
				GameObject go = new GameObject("Spline" + distance);
				go.AddComponent<Animation>().AddClip(new AnimationClip { length = distance / 16f }, "Take 001");
				go.AddComponent<TrackPath>().Distance = distance;
				Node(go, "Box01/Box02");
				go.transform.Find("Box01").localRotation = Quaternion.Euler(0, 0, distance < 1700 ? 90 : -90);
				return go;
			});
	}

	// ---- scenes ----

	/// <summary>The lobby and game room view (Main, and Tutorial beside it): HUD, the game tabs in place, the 3D world.</summary>
	static void View(GameObject root)
	{
		RootView view = root.GetComponent<RootView>();
		foreach (Color c in new[] { new Color(0.55f, 0.35f, 0.2f), new Color(0.45f, 0.5f, 0.55f), new Color(0.6f, 0.5f, 0.1f),
			new Color(0.35f, 0.45f, 0.5f), new Color(0.3f, 0.5f, 0.65f) })
			view.ClassColor.Add(c);
		Counter(root, "CommonView/label_gold");
		foreach (string label in new[] { "label_cash", "label_ticket", "label_vip", "label_level" })
			Add<UILabel>(root, "CommonView/" + label);
		// The tab and menu buttons: the view tells them apart when they are clicked.
		foreach (string tab in new[] { "1_derby", "2_slot", "3_baccarat", "4_bingo", "5_videopoker" })
			Node(root, "CommonView/button_games/" + tab);
		foreach (string menu in new[] { "1_mail", "2_daily", "3_shop", "4_option" })
			Node(root, "CommonView/button_menus/" + menu);
		Add<UISprite>(root, "CommonView/sprite_class");
		Add<TimeReward.TimeReward>(root, "CommonView/time_reward"); // the time bonus button and its countdown
		Add<UISprite>(root, "CommonView/sprite_level");
		Add<UIPanel>(root, "Loading"); // the loading overlay: the back key is ignored while it shows
		SubDerby(Tab<FrameSubDerby>(root, "FrameSubDerby"), null);
		SubSlot(Tab<FrameSubSlot>(root, "FrameSubSlot"), null);
		SubBaccarat(Tab<FrameSubBaccaract>(root, "FrameSubBaccarat"), null);
		SubBingo(Tab<FrameSubBingo>(root, "FrameSubBingo"), null);
		SubVideopoker(Tab<FrameSubVideopoker>(root, "FrameSubVideopoker"), null);
		World();
	}

	/// <summary>The tutorial: the view with the racing frame in place, whose caps it finds by "FrameSubRacing/Cap&lt;k&gt;",
	/// and the copies of the caps with their bet marks that its race pauses (steps 9/3 and 9/4) lay over them.</summary>
	static void Tutorial(GameObject root)
	{
		View(root);
		SubRacing(Tab<FrameSubRacing>(root, "FrameSubRacing"), null);
		for (int k = 0; k < GameDefine.MAX_HORSE_COUNT; k++)
			foreach (string step in new[] { "3", "4" })
				Cap(root, "TutorialUI/steps/9/" + step + "/content/Cap" + k);
	}

	/// <summary>The 3D race world and the UI camera.</summary>
	static void World()
	{
		GameObject root3D = new GameObject("Root3D");
		GameObject racing = Node(root3D, "RacingMain");
		racing.AddComponent<RacingMain>();
		// The ten horses, each with its looping footstep sound (the sound manager's DERBY_RACE_FOOTSTEP_1..4).
		for (int i = 0; i < GameDefine.MAX_HORSE_COUNT; i++)
		{
			AudioSource footsteps = Node(racing, "HorseMan" + i).AddComponent<AudioSource>();
			footsteps.clip = Resources.Load("Sound/" + CommonSound.DERBY_RACE_FOOTSTEP + (i % 4 + 1)) as AudioClip;
			footsteps.loop = true;
			footsteps.gameObject.AddComponent<RacingHorse>();
		}
		Node(root3D, "ShowMain").AddComponent<ShowMain>();
		GameObject camera = new GameObject("2DCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
	}

	// ---- frames ----

	static void LobbyRoom(GameObject go, FrameMainLobbyRoom f)
	{
		for (int i = 0; i < 5; i++) f.ClassButton.Add(Add<ClassListItem>(go, "contents_class/class_" + i));
		f.Background = new List<UISprite> { Add<UISprite>(go, "background_0"), Add<UISprite>(go, "background_1") };
		string[] tabs = { "rank", "friend", "invite" };
		for (int i = 0; i < 3; i++) f.RankButton.Add(Node(go, "contents_rank/button_" + tabs[i]));
		f.RankScrollView.Add(List(go, "contents_rank/scroll_rank", typeof(RankScrollView), Item<RankListItem>("RankListItem")));
		f.RankScrollView.Add(List(go, "contents_rank/scroll_friend", typeof(RankScrollView), Item<RankListItem>("RankListItem")));
		f.RankScrollView.Add(List(go, "contents_rank/scroll_invite", typeof(InviteScrollView), Item<InviteListItem>("InviteListItem")));
		f.FacebookLoginButton = Node(go, "contents_rank/button_facebook_login");
		f.EnterDescriptLabel = Add<UILabel>(go, "label_enter_descript");
	}

	/// <summary>The race broadcast: the betting board, the result panels and the horses' caps.</summary>
	static void SubRacing(GameObject go, FrameSubRacing f)
	{
		List(go, "PanelBettingBoard/scrollView", typeof(RecycleScrollView), Item<BettingBoardListItem>("BettingBoardListItem"));
		Node(go, "PanelNextMatch").AddComponent<PanelNextMatch>();
		Counter(go, "PanelNextMatch/label_reward");
		for (int i = 0; i < 3; i++) Counter(go, "PanelRankResult/item_" + i + "/label_reward");
		for (int k = 0; k < GameDefine.MAX_HORSE_COUNT; k++) Cap(go, "Cap" + k);
	}

	/// <summary>A horse's cap with its bet marks: S1 for a single bet, D1..D9 and T1..T9 for the pairs and trios.</summary>
	static void Cap(GameObject parent, string path)
	{
		GameObject cap = Add<UISprite>(parent, path).gameObject;
		Add<UISprite>(cap, "S1");
		for (int n = 1; n <= 9; n++) { Add<UISprite>(cap, "D" + n); Add<UISprite>(cap, "T" + n); }
	}

	static void SubDerby(GameObject go, FrameSubDerby f)
	{
		Node(go, "AnimationManager").AddComponent<DerbyAnimationManager>();
		Counter(go, "AnimationManager/label_win_reward");
		// The trio view maps the rows it holds (first horse i, then j and k places on), so they must be there.
		GameObject trio = Node(go, "TrioView");
		trio.AddComponent<BettingTrioView>();
		int last = GameDefine.MAX_HORSE_COUNT - 3;
		for (int i = 0; i <= last; i++)
			for (int j = 0; j <= last - i; j++)
				for (int k = 0; k <= last - i - j; k++)
					Add<BettingTrioListItem>(trio, "Trioitems_" + i + "/items_" + j + "/BetTrioListItem_" + k);
	}

	static void SubSlot(GameObject go, FrameSubSlot f)
	{
		Node(go, "SlotMachine").AddComponent<SlotMachine>().SlotTilePrefab = Item<SlotTile>("SlotTile");
		Node(go, "AnimationManager").AddComponent<SlotAnimationManager>();
		Counter(go, "AnimationManager/label_win_reward");
		Counter(go, "label_winnerPaid");
	}

	static void SubVideopoker(GameObject go, FrameSubVideopoker f)
	{
		Counter(go, "label_winpaid");
		Counter(go, "AnimationManager/label_win_reward");
	}

	/// <summary>The baccarat frame: the table runs a round through its PlayMaker graph.</summary>
	static void SubBaccarat(GameObject go, FrameSubBaccaract f)
	{
		Node(go, "AnimationManager").AddComponent<BaccaratAnimationManager>();
		Counter(go, "AnimationManager/label_win_reward");
		GameObject table = Node(go, "Table");
		BaccaractTable t = table.AddComponent<BaccaractTable>();
		for (int i = 0; i < 5; i++) t.m_ListWins.Add(Add<UISprite>(table, "wins/win_" + i).gameObject);
		// The dealt cards and the one that moves from the shoe: a card opens once its back, holding the collider
		// the open adds, is dragged (or tweened) away.
		foreach (string card in new[] { "CardP0", "CardP1", "CardP2", "CardB0", "CardB1", "CardB2" })
		{
			Add<UISprite>(table, card + "/Front");
			Add<UISprite>(table, card + "/Back");
			Node(table, card).AddComponent<Card>();
		}
		Add<UISprite>(table, "CardMove");
		BaccaratBetType[] types = { BaccaratBetType.PLAYER, BaccaratBetType.BANKER, BaccaratBetType.TIE };
		string[] sides = { "player", "banker", "tie" };
		for (int i = 0; i < 3; i++) Node(table, "gameobject_chips_" + sides[i]).AddComponent<BaccaratChipView>().BetType = types[i];
		// A side's cancel button: the table tells the side by the button's parent.
		foreach (string side in new[] { "Player", "Banker", "Tie" })
			Add<UIButton>(table, "betStatus_" + side + "/button_cancle").onClick.Add(new EventDelegate(t, "OnCancleBetBtn"));
		Node(table, "HistoryGraph").AddComponent<BaccaratHistoryGraph>().m_CurrentPhase = Add<UISprite>(table, "HistoryGraph/contents/Grid/current").gameObject;
		Fsm fsm = table.AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("SitWait", () => new BaccaractFSMSitWait()).AddTransition("Sit", "JoinWait");
		fsm.AddState("JoinWait", () => new BaccaractFSMJoinWait()).AddTransition(Fsm.FINISHED, "Ready");
		fsm.AddState("Ready", () => new BaccaractFSMReady()).AddTransition(Fsm.FINISHED, "Betting");
		fsm.AddState("Betting", () => new BaccaractFSMBetting()).AddTransition(Fsm.FINISHED, "Open");
		fsm.AddState("Open", () => new BaccaractFSMOpen()).AddTransition(Fsm.FINISHED, "Result");
		fsm.AddState("Result", () => new BaccaractFSMResult()).AddTransition(Fsm.FINISHED, "Ready");
		fsm.AddGlobalTransition("ChangeTable", "SitWait");
		fsm.StartState = "SitWait";
	}

	/// <summary>The bingo frame: a round runs through the PlayMaker graph on the frame itself.</summary>
	static void SubBingo(GameObject go, FrameSubBingo f)
	{
		go.AddComponent<UIPanel>();
		Fsm fsm = go.AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("BuyTicket", () => new BingoFSMBuyTicket()).AddTransition("ShowTicket", "ShowTicket");
		fsm.AddState("ShowTicket", () => new BingoFSMShowTicket()).AddTransition(Fsm.FINISHED, "ShowBall");
		fsm.AddState("ShowBall", () => new BingoFSMShowBall()).AddTransition(Fsm.FINISHED, "Result");
		fsm.AddState("Result", () => new BingoFSMResult()).AddTransition("AddBall", "AddBall").AddTransition("BuyTicket", "BuyTicket");
		fsm.AddState("AddBall", () => new BingoFSMAddBall()).AddTransition(Fsm.FINISHED, "Result");
		fsm.StartState = "BuyTicket";
	}

	// ---- builders ----

	/// <summary>A scene whose root object carries T; the root wakes once the whole scene is built, as in a loaded scene.</summary>
	static void Scene<T>(string scene, string root, Action<GameObject> fill) where T : Component
	{
		Player.DeclareScene(scene, () =>
		{
			GameObject go = new GameObject(root);
			go.SetActive(false);
			go.AddComponent<T>();
			fill(go);
			go.SetActive(true);
		});
	}

	static GameObject Root<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>A game tab frame placed in the view, as AttachFrame and LockGames find it; it is kept inactive
	/// until the view enters it, so it wakes (and caches its children) in its first OnEnter.</summary>
	static GameObject Tab<T>(GameObject root, string name) where T : FrameBase
	{
		GameObject go = Node(root, name);
		go.SetActive(false);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>Prefabs/Frame&lt;name&gt;, whose root carries the frame class T.</summary>
	static void Frame<T>(string name, Action<GameObject, T> fill = null) where T : FrameBase
	{
		Player.DeclarePrefab("Prefabs/Frame" + name, () =>
		{
			GameObject go = new GameObject("Frame" + name);
			T frame = go.AddComponent<T>();
			Panel(go, name);
			fill?.Invoke(go, frame);
			return go;
		});
	}

	static void Frame(string name, Type type)
	{
		Player.DeclarePrefab("Prefabs/Frame" + name, () =>
		{
			GameObject go = new GameObject("Frame" + name);
			go.AddComponent(type);
			Panel(go, name);
			return go;
		});
	}

	/// <summary>A modal's panel, whose depth orders the modals as they show: the menus under the popups, the alert on top.</summary>
	static void Panel(GameObject go, string name)
	{
		if (name.StartsWith("Modal"))
			go.AddComponent<UIPanel>().depth = name == "ModalAlert" ? 30 : Array.IndexOf(new[] { "ModalMail", "ModalDaily", "ModalShop", "ModalOption" }, name) >= 0 ? 10 : 20;
	}

	/// <summary>A list row prefab that a frame instantiates (the inspector's item prefab): its root carries T.</summary>
	static GameObject Item<T>(string name) where T : Component
	{
		string path = "Prefabs/Items/" + name;
		if (items.Add(path)) Player.DeclarePrefab(path, () => Root<T>(name));
		return Resources.Load(path) as GameObject;
	}

	static readonly HashSet<string> items = new HashSet<string>();

	/// <summary>A recycling list: the scroll view with its clipped panel, the row prefab and the row height.</summary>
	static RecycleScrollView List(GameObject parent, string path, Type type, GameObject item)
	{
		GameObject go = Node(parent, path);
		UIPanel panel = go.AddComponent<UIPanel>();
		panel.baseClipRegion = new Vector4(0, 0, 600, 400);
		UIScrollView scroll = go.AddComponent<UIScrollView>();
		scroll.movement = UIScrollView.Movement.Vertical;
		RecycleScrollView list = (RecycleScrollView)go.AddComponent(type);
		list.m_scrollView = scroll;
		list.m_itemPrefab = item;
		list.m_cellHeight = 80;
		return list;
	}

	/// <summary>Numbered rows item_0.. under path, as the frames that count their rows expect.</summary>
	static void Rows(GameObject parent, string path, int count)
	{
		for (int i = 0; i < count; i++) Node(parent, path + "/item_" + i);
	}

	/// <summary>A counting label: a UILabel with the DynamicLabel that drives it.</summary>
	static DynamicLabel Counter(GameObject parent, string path)
	{
		GameObject go = Node(parent, path);
		DynamicLabel counter = go.AddComponent<DynamicLabel>();
		counter.label = go.AddComponent<UILabel>();
		return counter;
	}

	static T Add<T>(GameObject parent, string path) where T : Component
	{
		return Node(parent, path).AddComponent<T>();
	}

	/// <summary>The object at path under parent, made (with the objects on the way) where missing.</summary>
	static GameObject Node(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			GameObject next = null;
			for (int i = 0; i < parent.transform.childCount && next == null; i++)
			{
				Transform child = parent.transform.GetChild(i);
				if (child.name == name && child.gameObject != null) next = child.gameObject;
			}
			if (next == null)
			{
				next = new GameObject(name);
				next.transform.parent = parent.transform;
			}
			parent = next;
		}
		return parent;
	}
}
