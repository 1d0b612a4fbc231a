/*
 * Runs a scripted derby tutorial on top of the lobby and game views that RootTutorial inherits
 * from RootView. It replaces the balances with fixed amounts and pins the race result and
 * dividends to fixed rates. The tutorial is held in two FIFO queues of actions: ten main steps,
 * and the substeps of the current main step. Every advance goes through the nextStep coroutine,
 * which runs the next substep if one is queued and otherwise the next main step. Each main step
 * refills the substep queue and starts nextStep itself. Advances come from screen taps armed by
 * canScreenTouch, from the OnClick handlers, from Notify on betting and racing state changes, and
 * from a race-distance check in Update. When the main queue is empty, finishedTutorial saves a
 * "tutorial" file and loads the Entry scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Step overlays are found by name under TutorialUI/steps: a child named after the main step
/// number, holding children named after substep numbers, such as "5/6". The step counters, the
/// queues and descriptHeight are shared by every step method.
/// </summary>
public class RootTutorial : RootView
{
    /// <summary>
    /// Set by substeps that wait for a tap anywhere on screen. Update clears it before advancing,
    /// so one tap advances exactly once, and a tap does nothing until the next substep sets it
    /// again.
    /// </summary>
    bool canScreenTouch;
    /// <summary>
    /// Starts at 0 and is raised by nextMainStepProcess before each main step runs, so it is 1
    /// during step_1 and 10 during step_10. It names the overlay child under object_steps and is
    /// tested in Update.
    /// </summary>
    int currentMainStep;
    /// <summary>
    /// Reset to 0 at each main step and raised before each substep runs, so it is 4 during
    /// step_1_4. Together with currentMainStep it builds overlay paths such as "1/4".
    /// </summary>
    int currentSubStep;
    /// <summary>
    /// Filled by startTutorial; nextMainStepProcess removes and runs the front entry. An empty list
    /// means the tutorial is finished.
    /// </summary>
    List<System.Action> listMainStepProcess = new List<System.Action>();
    /// <summary>
    /// Cleared and refilled by each main step. nextStep prefers this list while it has entries, so
    /// a main step's substeps all run before the next main step.
    /// </summary>
    List<System.Action> listSubStepProcess = new List<System.Action>();
    /// <summary>
    /// Y position of the description bubble, read by setDescription. It keeps its value until a
    /// later step sets it, so steps that leave it alone reuse the last value: step_4's substeps use
    /// -22 from step_3_1, and step_5_7 uses 72 from step_5_6.
    /// </summary>
    float descriptHeight;


    // UI 객체
    UISprite sprite_shadow;

    /// <summary>
    /// Parent of the per-step overlays; each child must be named with an integer, as setStepActive
    /// parses the names.
    /// </summary>
    Transform object_steps;
    Transform object_descript;

    UISprite sprite_narrator;
    UISprite sprite_descript_next;
    UISprite sprite_descript_back;
    UILabel label_descript_message;


    #region [MonoBehaviour] --------------------
    /// <summary>
    /// setObject runs first so the tutorial UI references exist before anything else. Registers
    /// this view as RootData's root view and binds the inherited common-view widgets, lists and 3D
    /// components that RootView works with.
    /// </summary>
    void Awake()
    {
        setObject();

        RootData.instance.m_RootView = this;
        RootData.instance.m_currentScene = SceneType.TUTORIAL_LOBBY;

        // The racing and show components live under a separate "Root3D" object, not under this
        // view.
        Transform root3d = GameObject.Find("Root3D").transform;
        m_RacingMain = root3d.FindChild("RacingMain").GetComponent<RacingMain>();
        m_ShowMain = root3d.FindChild("ShowMain").GetComponent<ShowMain>();

        AnimationClass = transform.FindChild("CommonView/sprite_animation_class_light").GetComponent<UISpriteAnimation>();
        SpriteClass = transform.FindChild("CommonView/sprite_class").GetComponent<UISprite>();
        SpriteLevel = transform.FindChild("CommonView/sprite_level").GetComponent<UISprite>();
        LabelLevel = transform.FindChild("CommonView/label_level").GetComponent<UILabel>();

        LabelMoney = transform.FindChild("CommonView/label_gold").GetComponent<DynamicLabel>();
        LabelCash = transform.FindChild("CommonView/label_cash").GetComponent<UILabel>();
        LabelTicket = transform.FindChild("CommonView/label_ticket").GetComponent<UILabel>();
        LabelVip = transform.FindChild("CommonView/label_vip").GetComponent<UILabel>();

        // The level-up effect starts hidden.
        transform.FindChild("CommonView/LevelupEffect").gameObject.SetActive(false);

        // TabButton, TabType and TabFrameName are filled in the same order, so index i of each
        // refers to the same game: 0 is derby, 4 is video poker.
        TabButton.Add(transform.FindChild("CommonView/button_games/1_derby").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/2_slot").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/3_baccarat").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/4_bingo").gameObject);
        TabButton.Add(transform.FindChild("CommonView/button_games/5_videopoker").gameObject);

        // MenuButton and MenuFrameName are likewise parallel: index 0 is mail, 3 is option.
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

        // The collider array is built only if it does not already exist; its order matches
        // MenuButton.
        if (m_arrMenuColliders == null)
        {
            BoxCollider menuCollider1 = transform.FindChild("CommonView/button_menus/1_mail").GetComponent<BoxCollider>();
            BoxCollider menuCollider2 = transform.FindChild("CommonView/button_menus/2_daily").GetComponent<BoxCollider>();
            BoxCollider menuCollider3 = transform.FindChild("CommonView/button_menus/3_shop").GetComponent<BoxCollider>();
            BoxCollider menuCollider4 = transform.FindChild("CommonView/button_menus/4_option").GetComponent<BoxCollider>();

            m_arrMenuColliders = new BoxCollider[4];
            m_arrMenuColliders[0] = menuCollider1;
            m_arrMenuColliders[1] = menuCollider2;
            m_arrMenuColliders[2] = menuCollider3;
            m_arrMenuColliders[3] = menuCollider4;
        }

        RootData.instance.DataInit();

        m_AdPlayer = transform.FindChild("CommonView/MobileAdPlayer").gameObject;
    }

    /// <summary>
    /// Runs after Awake, so every reference is bound before Initialize and the first step.
    /// </summary>
    void Start ()
    {
        // Adds a camera fade only when none exists yet, so a fade object is not added a second
        // time.
        if (GameObject.Find("iTween Camera Fade") == null)
        {
            iTween.CameraFadeAdd();
        }

        Initialize();

        // 게임 로그 추가 - 튜토리얼 시작건수
        GameLogManager.instance.log("toutorial_start", 1L);
        if (GameDebug.LOG) Debug.Log("#RootToutorial GameLogProcess");
        UserData.instance.SyncGameLogToutorial(null);

        // 코치바 트래키 이벤트
        Kochava.Tracker.SendEvent(KochavaEvent.TUTORIAL_PLAY.ToString());
    }

    /// <summary>
    /// Loads the tutorial race data, opens the game room without fading, sets fixed balances and
    /// pins the race result, then starts the first step once the top bar has been refreshed.
    /// </summary>
    void Initialize()
    {                   
        RootData.instance.SetTripleData(RootData.instance.GetTutorialRaceData());
        RootData.instance.m_SimulationState = SimulationState.None;

        SetLoading(transform.FindChild("Loading").gameObject);
        DeciedClassType();
        UpdateClassView(RootData.instance.m_currentClassType);

        ShowGameRoom(false);
        ShowMeneBar(m_isMenu, false);

        // The balances are set outright: 3000 gold, no cash and no tickets, whatever the user held
        // before.
        UserData.instance.mMoney = 3000;
        UserData.instance.mCash = 0;
        UserData.instance.m_ticket = 0;
        
        // The result rates and the dividend entries are set to matching values: single 2, double
        // 4, triple 14, with the dividend keyed by horse "8" for single, "7" then "8" for double,
        // and "5", "7", "8" for triple.
        RootData.instance.m_CurrentRaceData.result.single_ = 2d;
        RootData.instance.m_CurrentRaceData.result.double_ = 4d;
        RootData.instance.m_CurrentRaceData.result.triple_ = 14d;
        RootData.instance.m_CurrentRaceData.dividend.single_["8"] = 2f;
        RootData.instance.m_CurrentRaceData.dividend.double_["7"]["8"] = 4f;
        RootData.instance.m_CurrentRaceData.dividend.triple_["5"]["7"]["8"] = 14f;

        UpdateUserInfo();
        UpdateMenuInfo();
        UpdateRoulletBtn();

        // Runs last so the queues start only after the views and user info are ready.
        startTutorial();
    }

    /// <summary>
    /// In test builds only, draws the current position as "main_sub", e.g. "5_3" during step_5_3.
    /// </summary>
    void OnGUI()
    {
        if (GameDebug.BUILD == Build.TEST)
            GUI.Label(new Rect(0f, 0f, 100f, 100f), currentMainStep + "_" + currentSubStep);
    }

    void Update()
    {
        // Mouse button 0 is also reported for a touch on mobile, so a tap anywhere counts.
        if (Input.GetMouseButtonDown(0))
        {
            if (canScreenTouch)
            {
                // Cleared before starting the coroutine so a second tap in the same frame cannot
                // skip a substep.
                canScreenTouch = false;
                StartCoroutine("nextStep");
            }
        }   


        // While the race runs during step_9_2, advances once the first horse has moved more than
        // 90. nextStep runs step_9_3 synchronously, so currentSubStep becomes 3 at once and the
        // check does not fire again on the next frame.
        if ((RootData.instance.m_BettingState == BettingState.Racing && m_RacingMain.m_RacingState == RacingState.Run) && ((currentMainStep == 9 && currentSubStep == 2) && m_RacingMain.m_listRacingHorse[0].m_fMoveDistance > 90))
        {
            StartCoroutine("nextStep");
        }

        // Holds the betting clock back until the tutorial reaches step_8_3. Up to step_8_2,
        // whenever server time reaches endDate minus TUTORIAL_BETTING_AMEND_SECOND, the clock is
        // reset to that moment, so betting cannot end early. From step_8_3 on the clock runs
        // freely.
        if (RootData.instance.m_BettingState == BettingState.Betting)
        {
            if (((currentMainStep < 8) || (currentMainStep == 8 && currentSubStep <= 2)) && (RootData.instance.m_CurrentRaceData.endDate - GameDefine.TUTORIAL_BETTING_AMEND_SECOND) <= RootData.instance.ServerTime)
            {
                RootData.instance.InitServerTimes(RootData.instance.m_CurrentRaceData.endDate - GameDefine.TUTORIAL_BETTING_AMEND_SECOND, RealTime.time);
            }
        }
    }

    /// <summary>
    /// The tutorial scene type is set after the base call, so it is the value left whatever the
    /// base call stores.
    /// </summary>
    protected override void ShowLobbyRoom(bool isFade = false)
    {
        base.ShowLobbyRoom(isFade);
        RootData.instance.m_currentScene = SceneType.TUTORIAL_LOBBY;
    }

    /// <summary>
    /// As with ShowLobbyRoom, the scene type is overwritten after the base call.
    /// </summary>
    protected override void ShowGameRoom(bool isFade = false, int gameType = 0)
    {
        base.ShowGameRoom(isFade, gameType);
        RootData.instance.m_currentScene = SceneType.TUTORIAL_GAME;
    }

    /// <summary>
    /// The base handler runs first. A betting state change to Racing advances the tutorial, as does
    /// a Replay racing state with value2 0 or 2. value2 is unboxed as int, so a Replay notification
    /// must carry an int.
    /// </summary>
    public override void Notify(NOTIFICATION_TYPE type, object value1 = null, object value2 = null)
    {
        base.Notify(type, value1, value2);

        if (type == NOTIFICATION_TYPE.BettingStateUpdate)
        {
            switch ((BettingState)value1)
            {
                case BettingState.Racing:
                    StartCoroutine("nextStep");
                    break;
            }
        }
        if (type == NOTIFICATION_TYPE.RacingStateUpdate)
        {
            switch ((RacingState)value1)
            {
                case RacingState.Replay:
                    if ((int)value2 == 0)
                    {
                        StartCoroutine("nextStep");
                    }
                    else if ((int)value2 == 2)
                    {
                        StartCoroutine("nextStep");
                    }
                    break;
            }
        }
    }

    #endregion

    #region [METHOD] ---------------------------
    /// <summary>
    /// With a substep queued, it runs at once inside the StartCoroutine call. Otherwise the next
    /// main step starts only after a yield of zero seconds, i.e. on a later frame.
    /// </summary>
    IEnumerator nextStep()
    {
        if (listSubStepProcess.Count > 0)
        {
            nextSubStepProcess();
        }
        else
        {
            yield return new WaitForSeconds(0.0f);
            nextMainStepProcess();
        }
    }

    /// <summary>
    /// Delayed variant used by button handlers. When no substep is left, the step UI is hidden at
    /// once and the next main step comes after the delay. WaitForSeconds counts scaled time, so it
    /// does not elapse while Time.timeScale is 0.
    /// </summary>
    IEnumerator nextStep(float delay)
    {
        if (listSubStepProcess.Count > 0)
        {
            yield return new WaitForSeconds(delay);
            nextSubStepProcess();
        }
        else
        {
            setStepActive(-1);

            yield return new WaitForSeconds(delay);
            nextMainStepProcess();
        }
    }

    /// <summary>
    /// The counters are updated and the overlay shown before the action runs, because the action
    /// reads currentMainStep to find its objects. Example: the first call takes step_1, sets main 1
    /// and sub 0, and shows child "1" with all its substep children hidden.
    /// </summary>
    void nextMainStepProcess()
    {
        if (listMainStepProcess.Count > 0)
        {
            System.Action action = listMainStepProcess[0];

            listMainStepProcess.RemoveAt(0);

            currentMainStep++;
            currentSubStep = 0;

            setStepActive(currentMainStep);

            action();
        }
        else
        {
            finishedTutorial();
        }
    }

    /// <summary>
    /// Does nothing when the queue is empty. Otherwise it raises currentSubStep and shows that
    /// substep's overlay child before running the action, which may look it up by path.
    /// </summary>
    void nextSubStepProcess()
    {
        if (listSubStepProcess.Count > 0)
        {
            System.Action action = listSubStepProcess[0];

            listSubStepProcess.RemoveAt(0);

            currentSubStep++;
            setSubStepActive(currentSubStep);

            action();
        }
        else
        {
        }
    }
    #endregion

    #region [Tutorial Method] ------------------
    /// <summary>
    /// Hides the step UI, queues step_1 to step_10 in order, and starts nextStep. With no substeps
    /// queued, that waits a frame and runs step_1.
    /// </summary>
    void startTutorial()
    {
        setStepActive(-1);

        listMainStepProcess.Add(step_1);
        listMainStepProcess.Add(step_2);
        listMainStepProcess.Add(step_3);
        listMainStepProcess.Add(step_4);
        listMainStepProcess.Add(step_5);
        listMainStepProcess.Add(step_6);
        listMainStepProcess.Add(step_7);
        listMainStepProcess.Add(step_8);
        listMainStepProcess.Add(step_9);
        listMainStepProcess.Add(step_10);

        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Reached after the last main step, from the skip button, or as the reward alert's callback in
    /// step_10_3. It saves the "tutorial" file before leaving for the Entry scene.
    /// </summary>
    void finishedTutorial()
    {
        setStepActive(-1);

        RootData.instance.SaveFileStream("tutorial");
        MgrSound.Instance.StopAllSound();
        Application.LoadLevel("Entry");
        Debug.Log("##### FINISH TUTORIAL");
    }

    /// <summary>
    /// Each path must exist under this object: FindChild returns null for a missing child, and the
    /// GetComponent call on it would then throw.
    /// </summary>
    void setObject()
    {
        sprite_shadow = transform.FindChild("TutorialUI/sprite_shadow").GetComponent<UISprite>();
        object_steps = transform.FindChild("TutorialUI/steps");
        object_descript = transform.FindChild("TutorialUI/object_descript");

        sprite_narrator = transform.FindChild("TutorialUI/sprite_narrator").GetComponent<UISprite>();
        sprite_descript_next = transform.FindChild("TutorialUI/object_descript/content/sprite_next").GetComponent<UISprite>();
        sprite_descript_back = transform.FindChild("TutorialUI/object_descript/sprite_back").GetComponent<UISprite>();
        label_descript_message = transform.FindChild("TutorialUI/object_descript/label_message").GetComponent<UILabel>();
    }

    /// <summary>
    /// The shadow is always turned on. A negative step, as with -1, hides the overlays, the bubble
    /// and the narrator. Otherwise only the steps child whose integer name equals mainStep is
    /// shown. Every substep child is hidden, leaving setSubStepActive to show one.
    /// </summary>
    void setStepActive(int mainStep)
    {
        sprite_shadow.gameObject.SetActive(true);
        object_steps.gameObject.SetActive(mainStep >= 0);
        object_descript.gameObject.SetActive(mainStep >= 0);
        sprite_narrator.gameObject.SetActive(mainStep >= 0);

        for (int i = 0; i < object_steps.childCount; i++)
        {
            GameObject step = object_steps.GetChild(i).gameObject;
            step.SetActive((mainStep == int.Parse(step.name)));

            for (int k = 0; k < step.transform.childCount; k++)
            {
                step.transform.GetChild(k).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows only the child of the current main step's overlay whose integer name equals subStep.
    /// If no overlay is named after the main step, only the shadow changes.
    /// </summary>
    void setSubStepActive(int subStep)
    {
        sprite_shadow.gameObject.SetActive(true);

        Transform step = object_steps.FindChild(currentMainStep.ToString());

        if (step != null)
        {
            for (int i = 0; i < step.childCount; i++)
            {
                GameObject subStepObj = step.GetChild(i).gameObject;
                subStepObj.SetActive((subStep == int.Parse(subStepObj.name)));
            }
        }
    }

    //------------
    void step_1()
    {
        // Every main step follows this pattern: clear the substep queue, fill it, then start
        // nextStep, which runs the first substep immediately.
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_1_1);
        listSubStepProcess.Add(step_1_2);
        listSubStepProcess.Add(step_1_3);
        listSubStepProcess.Add(step_1_4);

        StartCoroutine("nextStep");
    }

    void step_1_1()
    {
        // A tap on the screen advances. The bubble sits at y 0 with its next arrow shown, and the
        // narrator is flipped, which makes setDescription use its right-side layout.
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_1_1, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_1_2()
    {
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_1_2, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_1_3()
    {
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_1_3, true, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// No tap is armed here, so advancing is left to a button handler. The substep's finger and
    /// home button are shown.
    /// </summary>
    void step_1_4()
    {
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_1_4, false, UIBasicSprite.Flip.Horizontally);

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        objSub.gameObject.SetActive(true);
        objSub.FindChild("finger").gameObject.SetActive(true);
        objSub.FindChild("button_home").gameObject.SetActive(true);
    }

    void step_2()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_2_1);
        listSubStepProcess.Add(step_2_2);
        listSubStepProcess.Add(step_2_3);
        listSubStepProcess.Add(step_2_4);

        StartCoroutine("nextStep");
    }

    void step_2_1()
    {
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_2_1, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_2_2()
    {
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_2_2, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_2_3()
    {
        canScreenTouch = true;
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_2_3, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_2_4()
    {
        // No tap is armed; the finger on overlay "2/4" points the way, and a button handler must
        // advance.
        descriptHeight = 0;
        setDescription(StringTable.TUTORIAL_STEP_2_4, false, UIBasicSprite.Flip.Horizontally);

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        objSub.gameObject.SetActive(true);
        objSub.FindChild("finger").gameObject.SetActive(true);
    }

    void step_3()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_3_1);

        StartCoroutine("nextStep");
    }

    void step_3_1()
    {
        // Sets y -22, which the substeps of step_4 keep, since they never set descriptHeight.
        descriptHeight = -22f;
        setDescription(StringTable.TUTORIAL_STEP_3_1, false, UIBasicSprite.Flip.Horizontally);
        
        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        objSub.gameObject.SetActive(true);

        // The shared shadow is hidden for this substep; advancing is left to OnClickStep_3_1.
        sprite_shadow.gameObject.SetActive(false);
    }

    void step_4()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_4_1);
        listSubStepProcess.Add(step_4_2);
        listSubStepProcess.Add(step_4_3);

        StartCoroutine("nextStep");
    }

    void step_4_1()
    {
        // Shows the finger and the four shadow sprites of overlay "4/1" while the global shadow is
        // off. Advancing comes from a button.
        setDescription(StringTable.TUTORIAL_STEP_4_1, false, UIBasicSprite.Flip.Horizontally);

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        objSub.gameObject.SetActive(true);
        sprite_shadow.gameObject.SetActive(false);

        objSub.FindChild("finger").gameObject.SetActive(true);
        objSub.FindChild("sprite_shadow_0").gameObject.SetActive(true);
        objSub.FindChild("sprite_shadow_1").gameObject.SetActive(true);
        objSub.FindChild("sprite_shadow_2").gameObject.SetActive(true);
        objSub.FindChild("sprite_shadow_3").gameObject.SetActive(true);
    }

    void step_4_2()
    {
        canScreenTouch = true;
        // Flip.Nothing switches the bubble to its left-side layout.
        setDescription(StringTable.TUTORIAL_STEP_4_2, true, UIBasicSprite.Flip.Nothing);
        sprite_shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// No tap is armed; this substep is left by a button handler.
    /// </summary>
    void step_4_3()
    {
        setDescription(StringTable.TUTORIAL_STEP_4_3, false, UIBasicSprite.Flip.Nothing);
        sprite_shadow.gameObject.SetActive(false);
    }

    void step_5()
    {
        // Seven substeps; the bubble height set in step_5_1 carries through to step_5_5.
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_5_1);
        listSubStepProcess.Add(step_5_2);
        listSubStepProcess.Add(step_5_3);
        listSubStepProcess.Add(step_5_4);
        listSubStepProcess.Add(step_5_5);
        listSubStepProcess.Add(step_5_6);
        listSubStepProcess.Add(step_5_7);

        StartCoroutine("nextStep");
    }

    void step_5_1()
    {
        // Sets y 15, reused by step_5_2 to step_5_5.
        descriptHeight = 15f;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_5_1, true, UIBasicSprite.Flip.Nothing);
    }

    void step_5_2()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_5_2, true, UIBasicSprite.Flip.Nothing);
    }

    void step_5_3()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_5_3, true, UIBasicSprite.Flip.Nothing);

        sprite_shadow.gameObject.SetActive(false);
    }

    void step_5_4()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_5_4, true, UIBasicSprite.Flip.Nothing);
        sprite_shadow.gameObject.SetActive(false);
    }

    void step_5_5()
    {
        // No tap is armed; the next arrow is hidden and a button handler advances.
        setDescription(StringTable.TUTORIAL_STEP_5_5, false, UIBasicSprite.Flip.Nothing);
    }

    /// <summary>
    /// Fills the overlay's five bet labels from derbyBet of the class table row with uid "0", so
    /// that row needs at least five bets. Sets y 72, which step_5_7 reuses. No tap is armed.
    /// </summary>
    void step_5_6()
    {
        descriptHeight = 72;

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        objSub.FindChild("betting/content/label_bet_money_0").GetComponent<UILabel>().text = classTable.derbyBet[0].ToString();
        objSub.FindChild("betting/content/label_bet_money_1").GetComponent<UILabel>().text = classTable.derbyBet[1].ToString();
        objSub.FindChild("betting/content/label_bet_money_2").GetComponent<UILabel>().text = classTable.derbyBet[2].ToString();
        objSub.FindChild("betting/content/label_bet_money_3").GetComponent<UILabel>().text = classTable.derbyBet[3].ToString();
        objSub.FindChild("betting/content/label_bet_money_4").GetComponent<UILabel>().text = classTable.derbyBet[4].ToString();

        setDescription(StringTable.TUTORIAL_STEP_5_6, false, UIBasicSprite.Flip.Nothing);
    }

    void step_5_7()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_5_7, true, UIBasicSprite.Flip.Nothing);
        sprite_shadow.gameObject.SetActive(false);
    }

    void step_6()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_6_1);
        listSubStepProcess.Add(step_6_2);
        listSubStepProcess.Add(step_6_3);
        listSubStepProcess.Add(step_6_4);
        listSubStepProcess.Add(step_6_5);
        listSubStepProcess.Add(step_6_6);
        listSubStepProcess.Add(step_6_7);
        listSubStepProcess.Add(step_6_8);
        listSubStepProcess.Add(step_6_9);
        listSubStepProcess.Add(step_6_10);

        StartCoroutine("nextStep");
    }

    void step_6_1()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_1, true, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// No tap is armed, and the bubble keeps y 0 from step_6_1.
    /// </summary>
    void step_6_2()
    {
        setDescription(StringTable.TUTORIAL_STEP_6_2, false, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// Switches the derby frame to its double view while the text is shown.
    /// </summary>
    void step_6_3()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_3, true, UIBasicSprite.Flip.Horizontally);
        FrameSubDerby framesubderby = GetFrame(FRAME_NAME.SubDerby) as FrameSubDerby;
        framesubderby.OnDoubleView();
    }

    void step_6_4()
    {
        // Sets y 200 for this substep only; step_6_5 puts it back to 0.
        descriptHeight = 200;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_4, true, UIBasicSprite.Flip.Nothing);
    }

    void step_6_5()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_5, true, UIBasicSprite.Flip.Nothing);
    }

    void step_6_6()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_6, true, UIBasicSprite.Flip.Nothing);
    }

    void step_6_7()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_7, true, UIBasicSprite.Flip.Nothing);
    }

    /// <summary>
    /// No tap is armed; a button advances.
    /// </summary>
    void step_6_8()
    {
        setDescription(StringTable.TUTORIAL_STEP_6_8, false, UIBasicSprite.Flip.Nothing);
    }

    /// <summary>
    /// Same label fill as step_5_6, for the double bet overlay, at y 72.
    /// </summary>
    void step_6_9()
    {
        descriptHeight = 72;

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        objSub.FindChild("betting/content/label_bet_money_0").GetComponent<UILabel>().text = classTable.derbyBet[0].ToString();
        objSub.FindChild("betting/content/label_bet_money_1").GetComponent<UILabel>().text = classTable.derbyBet[1].ToString();
        objSub.FindChild("betting/content/label_bet_money_2").GetComponent<UILabel>().text = classTable.derbyBet[2].ToString();
        objSub.FindChild("betting/content/label_bet_money_3").GetComponent<UILabel>().text = classTable.derbyBet[3].ToString();
        objSub.FindChild("betting/content/label_bet_money_4").GetComponent<UILabel>().text = classTable.derbyBet[4].ToString();

        setDescription(StringTable.TUTORIAL_STEP_6_9, false, UIBasicSprite.Flip.Nothing);
    }

    /// <summary>
    /// Sets y 0 again and hides the shadow; a tap then ends step_6 and moves to step_7.
    /// </summary>
    void step_6_10()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_6_10, true, UIBasicSprite.Flip.Nothing);

        sprite_shadow.gameObject.SetActive(false);
    }

    void step_7()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_7_1);
        listSubStepProcess.Add(step_7_2);
        listSubStepProcess.Add(step_7_3);
        listSubStepProcess.Add(step_7_4);
        listSubStepProcess.Add(step_7_5);
        listSubStepProcess.Add(step_7_6);
        listSubStepProcess.Add(step_7_7);
        listSubStepProcess.Add(step_7_8);
        listSubStepProcess.Add(step_7_9);
        listSubStepProcess.Add(step_7_10);

        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Sets y 0 for the start of the trio section.
    /// </summary>
    void step_7_1()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_1, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_7_2()
    {
        // No tap is armed; a button advances.
        setDescription(StringTable.TUTORIAL_STEP_7_2, false, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// Switches the derby frame to its trio view.
    /// </summary>
    void step_7_3()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_3, true, UIBasicSprite.Flip.Nothing);
        FrameSubDerby framesubderby = GetFrame(FRAME_NAME.SubDerby) as FrameSubDerby;
        framesubderby.OnTrioView();
    }

    void step_7_4()
    {
        // Sets y 160 for this substep; step_7_5 resets it to 0.
        descriptHeight = 160;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_4, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_7_5()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_5, true, UIBasicSprite.Flip.Nothing);
    }

    void step_7_6()
    {
        // Sets y 180, which step_7_7 to step_7_9 reuse. No tap is armed.
        descriptHeight = 180;
        setDescription(StringTable.TUTORIAL_STEP_7_6, false, UIBasicSprite.Flip.Horizontally);
    }

    void step_7_7()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_7, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_7_8()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_7_8, true, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// No tap is armed; a button advances.
    /// </summary>
    void step_7_9()
    {
        setDescription(StringTable.TUTORIAL_STEP_7_9, false, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// Same label fill as step_5_6, for the trio bet overlay, in the flipped layout.
    /// </summary>
    void step_7_10()
    {
        descriptHeight = 72;

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        objSub.FindChild("betting/content/label_bet_money_0").GetComponent<UILabel>().text = classTable.derbyBet[0].ToString();
        objSub.FindChild("betting/content/label_bet_money_1").GetComponent<UILabel>().text = classTable.derbyBet[1].ToString();
        objSub.FindChild("betting/content/label_bet_money_2").GetComponent<UILabel>().text = classTable.derbyBet[2].ToString();
        objSub.FindChild("betting/content/label_bet_money_3").GetComponent<UILabel>().text = classTable.derbyBet[3].ToString();
        objSub.FindChild("betting/content/label_bet_money_4").GetComponent<UILabel>().text = classTable.derbyBet[4].ToString();

        setDescription(StringTable.TUTORIAL_STEP_7_10, false, UIBasicSprite.Flip.Horizontally);
    }

    void step_8()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_8_1);
        listSubStepProcess.Add(step_8_2);
        listSubStepProcess.Add(step_8_3);

        StartCoroutine("nextStep");
    }

    void step_8_1()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        // Sets y 0, which the later steps keep until step_9_12.
        sprite_shadow.gameObject.SetActive(false);
        setDescription(StringTable.TUTORIAL_STEP_8_1, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_8_2()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_8_2, true, UIBasicSprite.Flip.Nothing);
        sprite_shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the bubble and narrator and sets the betting clock to endDate minus
    /// TUTORIAL_BETTING_AMEND_SECOND one last time. From here Update no longer holds it back, so
    /// betting can end, and the Racing notification starts step_9.
    /// </summary>
    void step_8_3()
    {
        sprite_narrator.gameObject.SetActive(false);
        object_descript.gameObject.SetActive(false);
        RootData.instance.InitServerTimes(RootData.instance.m_CurrentRaceData.endDate - GameDefine.TUTORIAL_BETTING_AMEND_SECOND, RealTime.time);
        sprite_shadow.gameObject.SetActive(false);
    }

    void step_9()
    {
        // Twelve substeps, advanced by taps, by the race-distance check in Update, by Notify and
        // by step_9_7's own delayed call.
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_9_1);
        listSubStepProcess.Add(step_9_2);
        listSubStepProcess.Add(step_9_3);
        listSubStepProcess.Add(step_9_4);
        listSubStepProcess.Add(step_9_5);
        listSubStepProcess.Add(step_9_6);
        listSubStepProcess.Add(step_9_7);
        listSubStepProcess.Add(step_9_8);
        listSubStepProcess.Add(step_9_9);
        listSubStepProcess.Add(step_9_10);
        listSubStepProcess.Add(step_9_11);
        listSubStepProcess.Add(step_9_12);

        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Pauses the simulation: its sound layer is muted, and a time scale of 0 stops scaled-time
    /// updates until a tap resumes them.
    /// </summary>
    void step_9_1()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_1, true, UIBasicSprite.Flip.Horizontally);

        MgrSound.Instance.SetLayerVolumes(SoundLayer.Simulation, 0f);
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Resumes time and sound at simulation speed factor 1.1 with the bubble hidden. Update
    /// advances once the first horse passes a move distance of 90.
    /// </summary>
    void step_9_2()
    {
        sprite_narrator.gameObject.SetActive(false);
        object_descript.gameObject.SetActive(false);
        sprite_shadow.gameObject.SetActive(false);
        MgrSound.Instance.SetLayerVolumes(SoundLayer.Simulation, 1f);
        Time.timeScale = 1.0f;
        GameDefine.TUTORIAL_SIMULATION_SPEED_FACTOR = 1.1f;
    }

    /// <summary>
    /// Pauses again and mirrors the race caps into overlay "9/3". For k below MAX_HORSE_COUNT a cap
    /// is shown only if k is below horseEntryCount: with 6 entries, Cap0 to Cap5 are shown. Each
    /// shown cap copies its sprite name and world position from FrameSubRacing/Cap{k}, and the loop
    /// hides as many of its children as the source cap has.
    /// </summary>
    void step_9_3()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_3, true, UIBasicSprite.Flip.Horizontally);

        MgrSound.Instance.SetLayerVolumes(SoundLayer.Simulation, 0f);
        Time.timeScale = 0.0f;

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;

        for (int k = 0; k < GameDefine.MAX_HORSE_COUNT; k++)
        {
            bool isActive = (RootData.instance.m_CurrentRaceData.horseEntryCount > k);
            Transform objCap = objSub.FindChild("content/Cap" + k).transform;

            if (isActive)
            {
                // GameObject.Find only returns active objects, so each racing cap must be active
                // at this point.
                Transform objCapOri = GameObject.Find("FrameSubRacing/Cap" + k).transform;
                objCap.GetComponent<UISprite>().spriteName = objCapOri.GetComponent<UISprite>().spriteName;
                objCap.position = objCapOri.position;

                for (int z = 0; z < objCapOri.childCount; z++)
                {
                    objCap.GetChild(z).gameObject.SetActive(false);
                }
            }

            objCap.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Time stays paused from step_9_3. Each shown overlay cap hides its own sprite and copies its
    /// children from the racing cap: a child is shown at the local position of the active source
    /// child with the same name, and hidden if there is none. When several match, the last one
    /// wins.
    /// </summary>
    void step_9_4()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_4, true, UIBasicSprite.Flip.Horizontally);

        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
       
        for (int k = 0; k < GameDefine.MAX_HORSE_COUNT; k++)
        {
            bool isActive = (RootData.instance.m_CurrentRaceData.horseEntryCount > k);
            Transform objCap = objSub.FindChild("content/Cap" + k).transform;

            if (isActive)
            {
                Transform objCapOri = GameObject.Find("FrameSubRacing/Cap" + k).transform;
                
                objCap.GetComponent<UISprite>().enabled = false;
                objCap.position = objCapOri.position;

                for (int z = 0; z < objCap.childCount; z++)
                {
                    Transform objCapSub = objCap.GetChild(z).transform;
                    Transform objCapSubOri = null;

                    for (int j = 0; j < objCapOri.childCount; j++)
                    {
                        Transform childObj = objCapOri.GetChild(j);

                        if (objCapSub.name.Equals(childObj.name) && childObj.gameObject.activeSelf)
                        {
                            objCapSubOri = childObj;
                        }
                    }

                    if (objCapSubOri != null)
                    {
                        objCapSub.gameObject.SetActive(true);
                        objCapSub.localPosition = objCapSubOri.localPosition;
                    }
                    else
                    {
                        objCapSub.gameObject.SetActive(false);
                    }
                }
            }

            objCap.gameObject.SetActive(isActive);
        }        
    }

    /// <summary>
    /// Restores time and sound, and sets the speed factor back to 1.0 for the rest of the race.
    /// </summary>
    void step_9_5()
    {
        sprite_narrator.gameObject.SetActive(false);
        object_descript.gameObject.SetActive(false);
        sprite_shadow.gameObject.SetActive(false);
        MgrSound.Instance.SetLayerVolumes(SoundLayer.Simulation, 1f);
        Time.timeScale = 1.0f;
        GameDefine.TUTORIAL_SIMULATION_SPEED_FACTOR = 1.0f;
    }

    /// <summary>
    /// Only hides the shadow; advancing is left to an outside call such as the Replay case in
    /// Notify.
    /// </summary>
    void step_9_6()
    {
        sprite_shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Advances after 0.7 seconds of scaled time, which passes because step_9_5 set the time scale
    /// back to 1.
    /// </summary>
    void step_9_7()
    {
        sprite_shadow.gameObject.SetActive(false);
        StartCoroutine(nextStep(0.7f));
    }

    /// <summary>
    /// Pauses time again while the text waits for a tap.
    /// </summary>
    void step_9_8()
    {
        Time.timeScale = 0.0f;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_8, true, UIBasicSprite.Flip.Horizontally);
        sprite_shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resumes time and refreshes the user info. The string key runs one ahead of the substep
    /// number from here on: step_9_9 shows TUTORIAL_STEP_9_10.
    /// </summary>
    void step_9_9()
    {
        Time.timeScale = 1.0f;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_10, true, UIBasicSprite.Flip.Horizontally);
        Notify(NOTIFICATION_TYPE.UpdateUserInfo);
    }

    /// <summary>
    /// Another tap-advanced text with a user info refresh, showing TUTORIAL_STEP_9_11.
    /// </summary>
    void step_9_10()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_11, true, UIBasicSprite.Flip.Horizontally);
        Notify(NOTIFICATION_TYPE.UpdateUserInfo);
    }

    /// <summary>
    /// Shows TUTORIAL_STEP_9_12 and refreshes the user info again.
    /// </summary>
    void step_9_11()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_9_12, true, UIBasicSprite.Flip.Horizontally);
        Notify(NOTIFICATION_TYPE.UpdateUserInfo);
    }

    /// <summary>
    /// Sets y -110 and arms no tap, so a button advances.
    /// </summary>
    void step_9_12()
    {
        descriptHeight = -110;
        sprite_shadow.gameObject.SetActive(false);
        setDescription(StringTable.TUTORIAL_STEP_9_13, false, UIBasicSprite.Flip.Horizontally);
    }

    void step_10()
    {
        listSubStepProcess.Clear();

        listSubStepProcess.Add(step_10_1);
        listSubStepProcess.Add(step_10_2);
        listSubStepProcess.Add(step_10_3);

        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Sets y 0 again for the closing texts; step_10_2 reuses it.
    /// </summary>
    void step_10_1()
    {
        descriptHeight = 0;
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_10_1, true, UIBasicSprite.Flip.Horizontally);
    }

    void step_10_2()
    {
        canScreenTouch = true;
        setDescription(StringTable.TUTORIAL_STEP_10_2, true, UIBasicSprite.Flip.Horizontally);
    }

    /// <summary>
    /// Hides the tutorial UI and shows a reward alert for 10000 gold, whose callback is
    /// finishedTutorial. The balance is then set outright to 30000 and the top bar refreshed.
    /// </summary>
    void step_10_3()
    {
        sprite_narrator.gameObject.SetActive(false);
        object_descript.gameObject.SetActive(false);
        sprite_shadow.gameObject.SetActive(false);

        Dictionary<RewardType, int> dicReward = new Dictionary<RewardType, int>();
        dicReward.Add(RewardType.GOLD, 10000);
        ShowAlertReward(
            StringTable.ALERT_TITLE_NOTICE, 
            StringTable.TUTORIAL_STEP_10_3,
            dicReward,
            finishedTutorial,
            null);

        UserData.instance.mMoney = 30000;
        Notify(NOTIFICATION_TYPE.UpdateUserInfo);
    }
    #endregion

    #region [BUTTON] ---------------------------
    /// <summary>
    /// Ends the tutorial at once from any step.
    /// </summary>
    public void OnClickSkip()
    {
        finishedTutorial();
    }

    /// <summary>
    /// Reached when the step_1 substeps are used up. nextStep(0.7f) hides the step UI now and
    /// starts step_2 after the delay, while the lobby fades in.
    /// </summary>
    public void OnClickStep_1_5()
    {
        ShowLobbyRoom(true);
        StartCoroutine(nextStep(0.7f));
    }

    /// <summary>
    /// Reached when the step_2 substeps are used up, so the delayed nextStep starts step_3.
    /// </summary>
    public void OnClickStep_2_3()
    {
        Notify(NOTIFICATION_TYPE.EnterGameRoom);
        StartCoroutine(nextStep(0.7f));
    }

    public void OnClickStep_3_1()
    {
        StartCoroutine("delayStep_3_1");
    }

    /// <summary>
    /// Hides the finger, the slide sprite and the slide button of the current overlay at once.
    /// step_3_1 is the only substep of step_3, so after two seconds of scaled time nextStep starts
    /// step_4.
    /// </summary>
    IEnumerator delayStep_3_1()
    {
        Transform objSub = object_steps.FindChild(currentMainStep + "/" + currentSubStep).transform;
        objSub.FindChild("finger").gameObject.SetActive(false);
        objSub.FindChild("sprite_slide").gameObject.SetActive(false);
        objSub.FindChild("button_slide").gameObject.SetActive(false);

        yield return new WaitForSeconds(2f);
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Opens the race detail modal, then moves to step_4_2.
    /// </summary>
    public void OnClickStep_4_1()
    {
        AttachFrame(FRAME_NAME.ModalRaceDetail);
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Closes the modal. step_4_3 is the last substep, so nextStep starts step_5 a frame later.
    /// </summary>
    public void OnClickStep_4_3()
    {
        DetachFrame(FRAME_NAME.ModalRaceDetail);
        StartCoroutine("nextStep");
    }

    public void OnClickStep_5_5()
    {
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Places the tutorial single bet on item 7, passing the last derbyBet index (4 with five
    /// bets), and refreshes the rates on the betting board.
    /// </summary>
    public void OnClickStep_5_6()
    {
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        GameObject.Find("RootTutorial/FrameSubDerby/SingleView/BetSingleListItem_7").SendMessage("BettingComplete", (classTable.derbyBet.Length -1));
        GetFrame(FRAME_NAME.SubShow).GetComponent<FrameSubShow>().RefreshBettingBoardRates();
        StartCoroutine("nextStep");
    }

    public void OnClickStep_5_7()
    {
        StartCoroutine("nextStep");
    }

    public void OnClickStep_6_3()
    {
        StartCoroutine("nextStep");
    }

    public void OnClickStep_6_5()
    {
        StartCoroutine("nextStep");
    }

    public void OnClickStep_6_6()
    {
        StartCoroutine("nextStep");
    }

    public void OnClickStep_6_8()
    {
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Places the double bet on item 8 under items_7 at the last bet index, refreshes the board
    /// rates, and moves on.
    /// </summary>
    public void OnClickStep_6_9()
    {
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        GameObject.Find("RootTutorial/FrameSubDerby/DoubleView/items_7/BetDoubleListItem_8").SendMessage("BettingComplete", (classTable.derbyBet.Length - 1));
        GetFrame(FRAME_NAME.SubShow).GetComponent<FrameSubShow>().RefreshBettingBoardRates();
        StartCoroutine("nextStep");
    }

    public void OnClcickStep_7_6()
    {
        // Switches the trio view to horse group 4, refreshing its rates as its button does, before
        // the trio bet at step 7_10, whose path uses Trioitems_4.
        GameObject.Find("RootTutorial/FrameSubDerby/TrioView").SendMessage("setChangeHorseNumber", 4);
        GameObject.Find("RootTutorial/FrameSubDerby/TrioView").SendMessage("RefreshBetRate", 0.1);
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Places the trio bet on an item under Trioitems_4 at the last bet index; the view was moved
    /// to that group in OnClcickStep_7_6.
    /// </summary>
    public void OnClickStep_7_10()
    {
        ClassTableData classTable = MgrTable.GetValue<ClassTableData>("uid", "0");
        GameObject.Find("RootTutorial/FrameSubDerby/TrioView/Trioitems_4/items_1/BetTrioListItem_0").SendMessage("BettingComplete", (classTable.derbyBet.Length - 1));
        GetFrame(FRAME_NAME.SubShow).GetComponent<FrameSubShow>().RefreshBettingBoardRates();
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Goes through RootData's root view, which Awake set to this object, so this class's Notify
    /// handles the Initializing state. Only Racing advances there, so the nextStep call below is
    /// the one that moves on.
    /// </summary>
    public void OnClickStep_8_11()
    {
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing);
        StartCoroutine("nextStep");
    }

    /// <summary>
    /// Generic handler for buttons that only advance.
    /// </summary>
    public void OnClickNextStep()
    {
        StartCoroutine("nextStep");
    }
    #endregion

    #region [Descript Popup] -------------------
    /// <summary>
    /// Lays out the bubble from the label's size. MakePixelPerfect runs before the size is read so
    /// it fits the new text. Flip.Nothing gives the left layout: narrator at x -700, bubble at x
    /// -430. Any other flip gives the mirrored right layout: narrator at 600, bubble at 325. Both
    /// use descriptHeight for y.
    /// </summary>
    void setDescription(string message, bool hasNext = false, UIBasicSprite.Flip flip = UIBasicSprite.Flip.Nothing)
    {
        if (flip == UIBasicSprite.Flip.Nothing)
        {
            label_descript_message.text = message;
            label_descript_message.MakePixelPerfect();
            label_descript_message.pivot = UIWidget.Pivot.TopLeft;

            sprite_descript_back.pivot = UIWidget.Pivot.TopLeft;
            sprite_descript_next.pivot = UIWidget.Pivot.TopLeft;
            label_descript_message.transform.localPosition = Vector3.zero;
            // The back is 140 wider and 130 taller than the label, offset 70 left and 70 up, e.g.
            // a 400x100 label gives a 540x230 back. The next arrow sits 30 below the text: at y
            // -130 for that label.
            sprite_descript_back.SetDimensions(label_descript_message.width + 140, label_descript_message.height + 130);
            sprite_descript_back.transform.localPosition = label_descript_message.transform.localPosition + new Vector3(-70f, 70, 0);
            sprite_descript_next.transform.localPosition = label_descript_message.transform.localPosition + new Vector3(-50, -label_descript_message.height - 30);
            
            sprite_narrator.transform.localPosition = new Vector3(-700f, -150f, 0);
            object_descript.transform.localPosition = new Vector3(-430, descriptHeight, 0);
        }
        else
        {
            label_descript_message.text = message;
            label_descript_message.MakePixelPerfect();
            label_descript_message.pivot = UIWidget.Pivot.TopRight;

            sprite_descript_back.pivot = UIWidget.Pivot.TopRight;
            sprite_descript_next.pivot = UIWidget.Pivot.TopRight;
            label_descript_message.transform.localPosition = Vector3.zero;
            sprite_descript_back.SetDimensions(label_descript_message.width + 140, label_descript_message.height + 130);
            // Mirrors the left layout: the back is offset 70 right, the arrow 50 right.
            sprite_descript_back.transform.localPosition = label_descript_message.transform.localPosition + new Vector3(70, 70, 0);
            sprite_descript_next.transform.localPosition = label_descript_message.transform.localPosition + new Vector3(50, -label_descript_message.height - 30);

            sprite_narrator.transform.localPosition = new Vector3(600f, -150f, 0);
            object_descript.transform.localPosition = new Vector3(325, descriptHeight, 0);
            // The label pivot returns to TopLeft only after the layout above has been worked out
            // with TopRight.
            label_descript_message.pivot = UIWidget.Pivot.TopLeft;
        }

        // Whatever the layout, the arrow follows hasNext, the narrator takes the given flip, and
        // the bubble and narrator are shown, even if setStepActive hid them.
        sprite_descript_next.gameObject.SetActive(hasNext);
        sprite_narrator.flip = flip;

        object_descript.gameObject.SetActive(true);
        sprite_narrator.gameObject.SetActive(true);
    }
    #endregion
}
