/*
 * Drives the entry scene's start-up sequence. Start queues a fixed list of steps, then runs them
 * one at a time. The steps check the app version, load notices and events, set up Facebook and the
 * guest account, log in, and fetch ranking, shop, mail and other server data. Each step starts a
 * request and passes NextProcess as its completion callback, so the next step begins only when the
 * previous one reports back. A step that never calls back stops the chain where it is. Update
 * turns the remaining queue length and the later scene load into a progress bar, and the Main
 * scene is loaded once the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Facebook.Unity;

public class RootEntry : RootBase
{
    /// <summary>
    /// Queue of pending start-up steps. NextProcess consumes it from the front, and Update turns
    /// its shrinking Count into progress.
    /// </summary>
    private List<System.Action> m_listProcess = new List<System.Action>();

    private UILabel LabelState;
    private UILabel LabelVersion;
    private UILabel LabelRate;
    private UISlider SliderLoading;
    /// <summary>
    /// Queue length captured in Start after every step has been added, so it stays fixed while the
    /// queue shrinks. It is 25 with the Facebook step and 24 without it.
    /// </summary>
    private float totalProcess;
    private bool isSetDeviceToken;

    private int serverDataLoadCount;
    /// <summary>
    /// Must equal the number of steps that increment serverDataLoadCount (eight here) or the "n of
    /// total" label will not reach its total.
    /// </summary>
    private int serverDataLoadTotal = 8;

    /// <summary>
    /// SKUs still waiting for a store price. SettingLocalePrice fills it and getNextLocalePrice
    /// drains it, one SKU per callback.
    /// </summary>
    private List<string> productSkuList = new List<string>();

    /// <summary>
    /// The four children must exist under this transform with exactly these names. If one is
    /// missing, FindChild returns null and the GetComponent call on it throws.
    /// </summary>
    private void Awake()
    {
        LabelState = transform.FindChild("labelState").GetComponent<UILabel>() as UILabel;
        LabelVersion = transform.FindChild("labelVersion").GetComponent<UILabel>() as UILabel;
        LabelRate = transform.FindChild("labelRate").GetComponent<UILabel>() as UILabel;
        SliderLoading = transform.FindChild("slider").GetComponent<UISlider>() as UISlider;
    }

    private void Start()
    {
        BaseSingleton<MgrSound>.Instance.StopAllSound();

        // The iTween camera fade is added only when no object of that name exists yet, so
        // returning to this scene does not create a second one.
        if (GameObject.Find("iTween Camera Fade") == null)
        {
            iTween.CameraFadeAdd();
        }

        FadeScreen(true, 0.3f, gameObject, string.Empty);

        // RootData is pointed at this instance and reset with DataInit before any step is queued,
        // because the steps write their results into RootData and UserData.
        RootData.instance.m_RootEntry = this;
        RootData.instance.m_currentScene = SceneType.ENTRY;
        RootData.instance.DataInit();

        LabelState.text = StringTable.ENTRY_STATE_START;
        LabelVersion.text = RootData.instance.GetVersion() + RootData.instance.GetLocaleInfo();
        SliderLoading.value = 0;

        // This flag stays true for the whole chain and is cleared only in FinishedProcess.
        RootData.instance.m_isServerLoginProcess = true;

        // Steps run in exactly the order they are added here. For example,
        // LoadGuestIdByDeviceIdProcess must come before JoinProcess, which skips joining when a
        // guest id was found.
        m_listProcess.Add(RequestServerIP);
        m_listProcess.Add(CheckAppVersionProcess);

        m_listProcess.Add(CheckNoticeProcess);
        m_listProcess.Add(LoadEventDatasProcess);
        // With SKIP_FACEBOOK set, the Facebook step is not queued and totalProcess ends up one
        // smaller.
        if (GameDebug.SKIP_FACEBOOK == false)
        {
            m_listProcess.Add(FacebookProcess);
        }
        m_listProcess.Add(LoadGuestIdByDeviceIdProcess);
        m_listProcess.Add(LoadRaceDatasProcess);
        m_listProcess.Add(LoadBalanceDataProcess);
        m_listProcess.Add(LoadLevelUpExpDataProcess);
        m_listProcess.Add(JoinProcess);
        m_listProcess.Add(LoadUserKeyProcess);
        m_listProcess.Add(MoneySyncProcess);
        m_listProcess.Add(LoginProcess);

        m_listProcess.Add(AddFriendsProcess);
        m_listProcess.Add(LoadRankDataProcess);
        m_listProcess.Add(LoadLastRankDataProcess);
        m_listProcess.Add(LoadFriendRankDataProcess);
        m_listProcess.Add(LoadProductPackageData);
        m_listProcess.Add(SettingLocalePrice);
        m_listProcess.Add(LoadAllMailDataProcess);
        m_listProcess.Add(GameLogProcess);
        m_listProcess.Add(TimeRewardProcess);
        m_listProcess.Add(LoadDailyStateProcess);
        m_listProcess.Add(LoadJackpotResetTimeProcess);
        m_listProcess.Add(LoadCoinEffectPrefabsProcess);

        totalProcess = (float)m_listProcess.Count;

        // Starts the chain. This call returns once the running step has handed off to its request,
        // so the code below runs while the chain is still in progress.
        NextProcess();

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

        //인증키 등록
        NativeManager.Instance.InitializeAndroidPurchase(InAppPurchase.GOOGLEPLAY_KEY);

        // GCM 초기화
        NativeManager.Instance.RegisterNotifications();
    }

    private void Update()
    {
        float loadSceneProgress = 0f;
        // Until RootData holds an async operation, the scene part stays 0. For example, a progress
        // of 0.45 adds 0.45 / 0.9 * 0.2 = 0.1, and 0.9 adds the full 0.2.
        if (RootData.instance.m_AsyncOperation != null)
        {
            // 로딩완료가 0.9까지가 되기 때문에 최종 20%에 반영시킨다.
            loadSceneProgress = RootData.instance.m_AsyncOperation.progress / 0.9f * 0.2f;
        }

        // Queue progress fills the first 80% of the bar and scene loading the last 20%.
        // NextProcess removes a step before running it, so the running step is already off the
        // queue; hence the extra minus one. With 25 steps and 12 left, (25 - 12 - 1) / 24 * 0.8 =
        // 0.4, and while the last step runs with 0 left the queue part reaches 0.8.
        float progress = ((totalProcess - (float)m_listProcess.Count - 1) / (totalProcess - 1)) * 0.8f + loadSceneProgress;
        SliderLoading.value = progress;
        LabelRate.text = (progress * 100f).ToString("##") + "%";
    }

    /// <summary>
    /// Pops the front step and runs it, or finishes when no steps are left. Removing the step
    /// before calling it means a step that calls NextProcess synchronously moves straight on
    /// without re-running itself. Every step must end in exactly one NextProcess call; a second
    /// call would skip the following step.
    /// </summary>
    private void NextProcess()
    {
        if (m_listProcess.Count > 0)
        {
            System.Action proc = m_listProcess[0];
            m_listProcess.RemoveAt(0);
            proc();
        }
        else
        {
            FinishedProcess();
        }
    }

    /// <summary>
    /// Runs once the queue is empty: clears the login flag, shows the scene-loading text with 0,
    /// and starts loading Main asynchronously.
    /// </summary>
    private void FinishedProcess()
    {
        RootData.instance.m_isServerLoginProcess = false;
        LabelState.text = string.Format(StringTable.ENTRY_STATE_SCENE_LOADING, 0);
        AsyncLoadScene("Main");
    }

    /// <summary>
    /// Initialises the Facebook SDK only if it is not initialised already. Either way the flow
    /// continues in LoadFacebookData, called directly or passed as FB.Init's completion callback.
    /// </summary>
    private void FacebookProcess()
    {
        if (GameDebug.LOG) {
            Debug.Log("#FACEBOOK RootEntry FacebookProcess Start");
        }

        LabelState.text = StringTable.ENTRY_FACEBOOK_INIT;
        if (FB.IsInitialized)
        {
            if (GameDebug.LOG) Debug.Log("#FACEBOOK RootEntry FacebookProcess IsInitialized ######################################");

            LoadFacebookData();
        }
        else
        {
            if (GameDebug.LOG) Debug.Log("#FACEBOOK RootEntry FacebookProcess Initialized ########################################");

            FB.Init(LoadFacebookData, null);
        }
    }

    /// <summary>
    /// For a logged-in user, the Facebook data is loaded and a failure ends in the quit alert. When
    /// not logged in, the step simply completes.
    /// </summary>
    private void LoadFacebookData()
    {
        LabelState.text = StringTable.ENTRY_FACEBOOK_DATA;
        if (FB.IsLoggedIn)
        {
            if (GameDebug.LOG) Debug.Log("#FACEBOOK RootEntry LoadFacebookData IsLoggedIn");
            UserData.instance.LoadFacebookData(FacebookProcessFinished, FacebookProcessFailed);
        }
        else
        {
            if (GameDebug.LOG) Debug.Log("#FACEBOOK RootEntry LoadFacebookData FacebookProcessFinished");
            FacebookProcessFinished();
        }
    }

    private void FacebookProcessFinished()
    {
        if (GameDebug.LOG) Debug.Log("#FACEBOOK RootEntry FacebookProcess Finished");
        NextProcess();
    }

    private void FacebookProcessFailed()
    {
        // The alert's only button quits the app, so NextProcess is never called and the chain
        // stops here.
        ShowAlert(StringTable.ALERT_TITLE_ERROR, StringTable.ALERT_FACEBOOK_LOGIN_FAILED, AlertButtonType.OK, Application.Quit, null);
    }

    private void AddFriendsProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootMain AddFriendsProcess");

        UserData.instance.SendAddFriends(NextProcess);
    }

    private void LoadRankDataProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadRankDataProcess");

        RootData.instance.LoadRankDatas(NextProcess);
    }

    private void LoadLastRankDataProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadLastRankDataProcess");

        RootData.instance.LoadLastRankDatas(NextProcess);
    }

    private void LoadFriendRankDataProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadFriendRankDataProcess");

        // Friend rankings are requested only for a Facebook login; otherwise the step completes at
        // once.
        if (FB.IsLoggedIn)
        {
            RootData.instance.LoadFriendRankDatas(NextProcess);
        }
        else
        {
            NextProcess();
        }
    }

    private void LoadCoinEffectPrefabsProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadCoinEffectPrefabsProcess");

        // The coroutine is started by its name string, so the method must keep exactly that name.
        StartCoroutine("delayLoadCoinEffectPrefabs");
    }

    private IEnumerator delayLoadCoinEffectPrefabs()
    {
        // Waits for the nested coroutine to finish creating the coin objects before the chain
        // moves on.
        yield return StartCoroutine(EffectCoinManager.instance.createCoinObject());
        NextProcess();
    }

    private void RegisterGCM()
    {
        NextProcess();
    }

    private void RequestServerIP()
    {
        RootData.instance.LoadIP(NextProcess);
    }

    private void CheckAppVersionProcess()
    {
        LabelState.text = StringTable.ENTRY_VERSION_CHECK;

        if (GameDebug.LOG) Debug.Log("#RootEntry CheckAppVersionProcess");

        // Compares only the Major and Minor parts of the server version with
        // GameDebug.CLIENT_VERSION. Server 2.0 against client 1.9.3 shows a forced update whose
        // only button goes to the store, so the chain stops. Server 1.3 against 1.2.9 offers the
        // store, and Cancel continues the chain. Anything else, including an older server version,
        // continues.
        System.Action<string, string> listener = delegate (string version, string sign)
        {
            // System.Version needs at least two numeric parts, so a value such as "1" throws here.
            System.Version serverVersion = new System.Version(version);
            System.Version clientVersion = new System.Version(GameDebug.CLIENT_VERSION);

            if (serverVersion.Major > clientVersion.Major)
            {
                ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_MAJOR_UPDATE, AlertButtonType.OK, RootData.instance.GoMarket, null);
            }
            else if (serverVersion.Major == clientVersion.Major && serverVersion.Minor > clientVersion.Minor)
            {
                ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_MINOR_UPDATE, AlertButtonType.OK_CANCEL, RootData.instance.GoMarket, NextProcess);
            }
            else
            {
                NextProcess();
            }
        };

        RootData.instance.LoadAppVersion(listener);
    }

    private void CheckNoticeProcess()
    {
        LabelState.text = StringTable.ENTRY_NOTICE_DATA;
        if (GameDebug.LOG) Debug.Log("#RootEntry CheckNoticeProcess");

        RootData.instance.LoadNotice(NextProcess);
    }

    private void LoadEventDatasProcess()
    {
        LabelState.text = StringTable.ENTRY_EVENT_CHECK;
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadEventDatasProcess");

        RootData.instance.LoadEvent(NextProcess);
    }

    private void LoadGuestIdByDeviceIdProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadGuestIdByDeviceIdProcess");

        // The device id lookup is sent only when no guest id is stored yet.
        if (string.IsNullOrEmpty(UserData.instance.GuestId) == true)
        {
            UserData.instance.SendCheckDeviceId(SystemInfo.deviceUniqueIdentifier, NextProcess);
        }
        else
        {
            NextProcess();
        }
    }

    void startFacebookLogin()
    {
        System.Action cancelFunction = delegate
        {
            RootData.instance.m_isFacebookLoginProcess = false;
        };

        UserData.instance.StartLoginFacebook(NextProcess, cancelFunction);
    }

    private void LinkFacebookProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootMain LinkFacebookProcess");


        System.Action<bool> listener = delegate (bool isFirst)
        {
            RootData.instance.m_hasFacebookReward = isFirst;
            NextProcess();
        };

        UserData.instance.SendLinkFacebook(listener);
    }

    private void JoinProcess()
    {
        //FB로그인을 하지 않으면 데이터 가져오기
        LabelState.text = StringTable.ENTRY_USER_DATA;
        if (GameDebug.LOG) Debug.Log("#RootEntry JoinProcess : " + UserData.instance.GuestId);

        // A new guest account is joined only when there is neither a Facebook login nor a guest
        // id.
        if (FB.IsLoggedIn || UserData.instance.GuestId.Equals(string.Empty) == false)
        {
            NextProcess();
        }
        else
        {
            UserData.instance.SendJoin(NextProcess);
        }
    }

    private void LoadUserKeyProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadUserKeyProcess");

        UserData.instance.LoadUserKey(NextProcess);
    }

    private void LoginProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoginProcess");

        UserData.instance.SendLogin(NextProcess);
    }

    private void MoneySyncProcess()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry MoneySyncProcess");

        // The false argument is passed straight to SyncMoneyData; RootMain's resume handler calls
        // the same method with true.
        UserData.instance.SyncMoneyData(NextProcess, false);
    }

    private void LoadRaceDatasProcess()
    {
        // The pre-increment makes the first data step show 1 of 8 and the eighth show 8 of 8.
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadRaceDatasProcess");

        RootData.instance.LoadRaceDatas(NextProcess);
    }

    private void LoadBalanceDataProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadBalanceData");

        RootData.instance.LoadBalanceData(NextProcess);
    }

    private void LoadLevelUpExpDataProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadLevelUpExpDataProcess");

        RootData.instance.LoadLevelUpExpData(NextProcess);
    }

    private void GameLogProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry GameLogProcess");

        UserData.instance.SyncGameLog(NextProcess);
    }

    private void TimeRewardProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry TimeRewardProcess");

        UserData.instance.GetCanRewardTime(NextProcess);
    }

    private void LoadDailyStateProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadDailyStateProcess");

        UserData.instance.LoadDailyStateData(NextProcess);
    }

    private void LoadJackpotResetTimeProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadJackpotResetTimeProcess");

        RootData.instance.LoadJackpotResetTime(NextProcess);
    }

    private void LoadAllMailDataProcess()
    {
        LabelState.text = string.Format(StringTable.ENTRY_SERVER_DATA, ++serverDataLoadCount, serverDataLoadTotal);
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadAllMailDataProcess");

        UserData.instance.LoadAllMailData(NextProcess);
    }

    private void LoadProductPackageData()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry LoadProductPackageData");

        RootData.instance.LoadProductPackageData(NextProcess);
    }

    private void SettingLocalePrice()
    {
        if (GameDebug.LOG) Debug.Log("#RootEntry SettingLocalePrice");

        // Cleared so that a rerun starts from an empty SKU queue.
        productSkuList.Clear();
        var shopDatas = MgrTable.GetList<ShopTableData>();
        for (int i = 0; i < shopDatas.Count; ++i)
        {
            // Each table row seeds a dollar price under both its Google Play SKU and its iPhone
            // SKU, so both keys have a fallback label. Indexer assignment overwrites a repeated
            // SKU rather than throwing.
            RootData.instance.m_shopProductPrice[shopDatas[i].googlePlayProduct] = "$" + shopDatas[i].price;
            RootData.instance.m_shopProductPrice[shopDatas[i].iphoneProduct] = "$" + shopDatas[i].price;

            // Only the running platform's SKUs are queued for a store price lookup. On any other
            // platform the queue stays empty and getNextLocalePrice completes the step at once.
            if (Application.platform == RuntimePlatform.Android)
            {
                productSkuList.Add(shopDatas[i].googlePlayProduct);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                productSkuList.Add(shopDatas[i].iphoneProduct);
            }
        }

        //돼지저금통 별도 상품 정보
        RootData.instance.m_shopProductPrice["product_pig"] = "$2.99";
        // The extra product gets a fixed fallback price and is queued last, on Android and iPhone
        // only.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            productSkuList.Add("product_pig");
        }

        getNextLocalePrice();
    }

    /// <summary>
    /// Asks the native store for one SKU's price at a time. Each callback stores the price and then
    /// requests the next one, so lookups never overlap and NextProcess runs only after the last
    /// reply. A null or empty price keeps the dollar fallback and is logged. If a callback never
    /// arrives, the chain stops.
    /// </summary>
    private void getNextLocalePrice()
    {
        if (productSkuList.Count > 0)
        {
            string sku = productSkuList[0];
            productSkuList.RemoveAt(0);
            System.Action<string> listener = delegate (string price)
            {
                if (string.IsNullOrEmpty(price) == false)
                {
                    if (RootData.instance.m_shopProductPrice.ContainsKey(sku))
                    {
                        RootData.instance.m_shopProductPrice[sku] = price;
                    }
                    else
                    {
                        RootData.instance.m_shopProductPrice.Add(sku, price);
                    }
                }
                else
                {
                    Debug.LogError("is null price : " + sku + ", " + price);
                }

                getNextLocalePrice();
            };
            NativeManager.Instance.PurchaseItemInfo(sku, listener);
        }
        else
        {
            NextProcess();
        }
    }
}
