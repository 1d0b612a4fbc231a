/*
 * Sets up and runs the scene's main view. Awake registers the view with RootData, caches the
 * shared header widgets, and fills parallel lists: index i of TabButton, TabType and TabFrameName
 * names the same game, and index i of MenuButton and MenuFrameName names the same menu. Start
 * queues the attendance and Facebook-warning popups and refreshes the view through Initialize.
 * Update handles the E test key and the back key. The pause hook re-syncs money on resume, and the
 * room overrides keep RootData.m_currentScene matched to the room shown.
 */
using UnityEngine;

public class RootMain : RootView
{
    private void Awake()
    {
        RootData.instance.m_RootView = this;
        RootData.instance.m_currentScene = SceneType.LOBBY;

        //3D Rendering
        Transform root3D = GameObject.Find("Root3D").transform;
        m_RacingMain = root3D.FindChild("RacingMain").GetComponent<RacingMain>();
        m_ShowMain = root3D.FindChild("ShowMain").GetComponent<ShowMain>();

        AnimationClass = transform.FindChild("CommonView/sprite_animation_class_light").GetComponent<UISpriteAnimation>();
        SpriteClass = transform.FindChild("CommonView/sprite_class").GetComponent<UISprite>();
        SpriteLevel = transform.FindChild("CommonView/sprite_level").GetComponent<UISprite>();
        LabelLevel = transform.FindChild("CommonView/label_level").GetComponent<UILabel>();
        LabelMoney = transform.FindChild("CommonView/label_gold").GetComponent<DynamicLabel>();
        LabelCash = transform.FindChild("CommonView/label_cash").GetComponent<UILabel>();
        LabelTicket = transform.FindChild("CommonView/label_ticket").GetComponent<UILabel>();
        LabelVip = transform.FindChild("CommonView/label_vip").GetComponent<UILabel>();
        transform.FindChild("CommonView/LevelupEffect").gameObject.SetActive(false);

        // Order matters here and in the lists below: derby, slot, baccarat, bingo and video poker
        // sit at indexes 0 to 4 of every tab list.
        TabButton.Add(transform.FindChild("CommonView/button_games/1_derby").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/2_slot").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/3_baccarat").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/4_bingo").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/5_videopoker").gameObject);

        MenuButton.Add(transform.FindChild("CommonView/button_menus/1_mail").gameObject);
        MenuButton.Add(transform.FindChild("CommonView/button_menus/2_daily").gameObject);
        MenuButton.Add(transform.FindChild("CommonView/button_menus/3_shop").gameObject);
        MenuButton.Add(transform.FindChild("CommonView/button_menus/4_option").gameObject);

        TabType.Add(GameType.Derby);
        TabType.Add(GameType.Slot);
        TabType.Add(GameType.Baccarat);
        TabType.Add(GameType.Bingo);
        TabType.Add(GameType.Videopoker);

        TabFrameName.Add(FRAME_NAME.SubDerby);
        TabFrameName.Add(FRAME_NAME.SubSlot);
        TabFrameName.Add(FRAME_NAME.SubBaccarat);
        TabFrameName.Add(FRAME_NAME.SubBingo);
        TabFrameName.Add(FRAME_NAME.SubVideopoker);

        MenuFrameName.Add(FRAME_NAME.ModalMail);
        MenuFrameName.Add(FRAME_NAME.ModalDaily);
        MenuFrameName.Add(FRAME_NAME.ModalShop);
        MenuFrameName.Add(FRAME_NAME.ModalOption);

        // With dummy data, the view initialises RootData and creates the coin objects itself; on
        // the normal path, RootEntry's Start and coin step do this work. The debug overlays are
        // added the same way RootEntry adds them.
        if (GameDebug.USE_DUMMY_DATA)
        {
            RootData.instance.DataInit();
            RootData.instance.LoadDummyData();
            StartCoroutine(EffectCoinManager.instance.createCoinObject());

            if (GameDebug.SYSTEM_INFO)
            {
                GameObject gameObj = new GameObject("SystemInfo");
                gameObj.AddComponent<SystemInfoDisplay>();
            }
            if (GameDebug.CHEET_KEY)
            {
                GameObject gameObj = new GameObject("CheetKey");
                gameObj.AddComponent<CheetKeyDisplay>();
            }

            // Each game frame is attached and immediately detached once, so every frame has been
            // set up before any tab is used, and none is left active.
            for (int i = 0; i < TabFrameName.Count; ++i)
            {
                AttachFrame(TabFrameName[i]);
                DetachFrame(TabFrameName[i]);
            }


            // The four menu colliders are collected in menu order (mail, daily, shop, option), and
            // only when the array is not set yet.
            if (m_arrMenuColliders == null)
            {
                BoxCollider boxMail = transform.FindChild("CommonView/button_menus/1_mail").GetComponent<BoxCollider>();
                BoxCollider boxReward = transform.FindChild("CommonView/button_menus/2_daily").GetComponent<BoxCollider>();
                BoxCollider boxShop = transform.FindChild("CommonView/button_menus/3_shop").GetComponent<BoxCollider>();
                BoxCollider boxOption = transform.FindChild("CommonView/button_menus/4_option").GetComponent<BoxCollider>();
                m_arrMenuColliders = new BoxCollider[] { boxMail, boxReward, boxShop, boxOption };
            }

            m_AdPlayer = transform.FindChild("CommonView/MobileAdPlayer").gameObject;
        }
        else
        {
            for (int i = 0; i < TabFrameName.Count; ++i)
            {
                AttachFrame(TabFrameName[i]);
                DetachFrame(TabFrameName[i]);
            }

            // make menu collider for roulett bouns
            if (m_arrMenuColliders == null)
            {
                BoxCollider boxMail = transform.FindChild("CommonView/button_menus/1_mail").GetComponent<BoxCollider>();
                BoxCollider boxReward = transform.FindChild("CommonView/button_menus/2_daily").GetComponent<BoxCollider>();
                BoxCollider boxShop = transform.FindChild("CommonView/button_menus/3_shop").GetComponent<BoxCollider>();
                BoxCollider boxOption = transform.FindChild("CommonView/button_menus/4_option").GetComponent<BoxCollider>();
                m_arrMenuColliders = new BoxCollider[] { boxMail, boxReward, boxShop, boxOption };
            }

            m_AdPlayer = transform.FindChild("CommonView/MobileAdPlayer").gameObject;

            LockGames(0);
        }
    }

    private void Start()
    {
        if (GameObject.Find("iTween Camera Fade") == null)
        {
            iTween.CameraFadeAdd();
        }

        // These three popup steps run in this order through nextProcess.
        m_listProcess.Add(showAttendWeekPopupProcess);
        m_listProcess.Add(showAttendMonthPopupProcess);
        m_listProcess.Add(showFacebookLoginWarningProcess);

        // The queue is started only when m_processing is false; otherwise nothing is started here.
        if (m_processing == false)
        {
            nextProcess();
        }

        Initialize();
    }

    /// <summary>
    /// Resets the simulation state and attaches the loading screen. The class type is decided
    /// before the class view is drawn from it. It then shows the game room with gameType 0 and no
    /// fade, which marks the scene as GAME, and refreshes the header, menu and roulette button.
    /// </summary>
    private void Initialize()
    {
        RootData.instance.m_SimulationState = SimulationState.None;

        // Intro Loading Image
        SetLoading(transform.FindChild("Loading").gameObject);

        DeciedClassType();

        UpdateClassView(RootData.instance.m_currentClassType);
        ShowGameRoom(false);

        ShowMeneBar(m_isMenu, false);

        UpdateUserInfo();
        UpdateMenuInfo();
        UpdateRoulletBtn();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Test key: applies 1 Derby experience and refreshes the user info.
            ApplyExp(GameType.Derby, 1);
            Notify(NOTIFICATION_TYPE.UpdateUserInfo);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key closes the topmost modal through its Escape handler; while the loading
            // screen is showing, the press is ignored. With no modal open, the lobby asks to quit
            // the app and a game room asks to return to the lobby, using a separate message while
            // a game is in play or the race is a tutorial.
            FrameBase frame = GetMostTopModal();
            if (frame != null)
            {
                if (IsLoadingActive() == false)
                {
                    frame.Escape();
                }
            }
            else
            {
                if (RootData.instance.isLobbyRoom)
                {
                    BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup, SoundTag.None, false, 1f);
                    ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_GAME_QUIT, AlertButtonType.OK_CANCEL, Application.Quit, null);
                }
                else
                {
                    BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup, SoundTag.None, false, 1f);
                    System.Action okFunction = delegate
                    {
                        ShowLobbyRoom(true);
                    };
                    if (isPlayGame() || RootData.instance.m_CurrentRaceData.isTutorial)
                    {
                        // Race only alert.
                        ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_BACK_LOBBY_DECIDE, AlertButtonType.OK_CANCEL, okFunction, null);
                    }
                    else
                    {
                        ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_BACK_LOBBY_ESC, AlertButtonType.OK_CANCEL, okFunction, null);
                    }
                }
            }
        }
    }

    private float resumeTime, pauseTime;
    void OnApplicationPause(bool flag)
    {
        // Unity passes false when the app resumes. On resume, money is re-synced only when dummy
        // data is off and no server, Facebook login, billing or ad flow is running. A loading
        // screen covers the sync, and the sync callback hides it.
        if (GameDebug.USE_DUMMY_DATA == false && flag == false && 
            RootData.instance.m_isServerProcess == false &&
            RootData.instance.m_isFacebookLoginProcess == false &&
            RootData.instance.m_isBillingProcess == false &&
            RootData.instance.m_isAdProcess == false)
        {
            System.Action listener = delegate () {
                ShowLoading(false, false);
            };
            ShowLoading(true, false);
            UserData.instance.SyncMoneyData(listener, true);
        }
    }

    void OnApplicationOnResume(bool flag)
    {
        Debug.Log("OnApplicationOnResume: " + flag);
    }

    void OnApplicationFocus(bool flag)
    {
        if (flag)
        {
            // Gaining focus stamps resumeTime and losing it stamps pauseTime, both from
            // realtimeSinceStartup.
            resumeTime = Time.realtimeSinceStartup;
        }
        else
        {
            pauseTime = Time.realtimeSinceStartup;
        }
    }

    protected override void ShowLobbyRoom(bool isFade = false)
    {
        // The base room switch runs first, and only then is the scene type set.
        base.ShowLobbyRoom(isFade);

        RootData.instance.m_currentScene = SceneType.LOBBY;
    }

    protected override void ShowGameRoom(bool isFade = false, int gameType = 0)
    {
        base.ShowGameRoom(isFade, gameType);

        RootData.instance.m_currentScene = SceneType.GAME;
    }
}
