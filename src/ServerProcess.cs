/*
 * Sends the game's requests to its PHP backend, running each one as a coroutine on a single
 * persistent component. Most builders assemble a LitJson object and pass it to the string overload
 * of sendProtocol. The object holds a type number plus one of three identities: fb_id/gt_id, the
 * stored user key, or nothing. That overload encrypts the body and posts it to the build's base
 * URL plus a php file name. It then decrypts and parses the reply and applies serverTime. Finally
 * it either hands the reply's data member to the caller or handles the error code with alerts. The
 * play and game logs, the new-mail count, and the IP and test loads build their own WWW and use
 * the lighter WWW overload instead. Shared state lives in RootData (busy flag, server clock,
 * alerts, texture cache) and UserData (user key, ids, locale), and builders read mUserKey when
 * called, so it must already be set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using Facebook.Unity;

/// <summary>
/// Being a MonoBehaviour lets every request run through StartCoroutine on this component, and Unity
/// stops those coroutines if its game object is destroyed.
/// </summary>
public class ServerProcess : MonoBehaviour {
    
    /// <summary>
    /// Base addresses chosen by getServerURL; callers append a php file name directly, so each base
    /// must keep its trailing slash, as in base + "shop.php".
    /// </summary>
    public static string SERVER_URL_LIVE = "http://game-server.example/vegas/";
    public static string SERVER_URL_TEST = "http://203.0.113.10/vegas/";
    /// <summary>
    /// Full query URL read only by LoadIP, which sends it as an unencrypted GET whatever the build.
    /// </summary>
    public static string SERVER_URL_IP = "http://203.0.113.11/check/vegas/getIP.php?type=0";
    
    /// <summary>
    /// The one key given to every Crypt in this class, for encrypting requests and decrypting
    /// responses alike, so both directions and the server have to agree on it.
    /// </summary>
    private static string SECURE_KEY = "YOUR_SECURE_KEY";

    /// <summary>
    /// Debug override read by the string sendProtocol: any value other than "0" or "100" replaces
    /// the code of every response. As a public field on a MonoBehaviour it can be set in the
    /// Inspector. An instance created by the instance getter starts at "100", which leaves server
    /// codes untouched.
    /// </summary>
    public string testCode = "100"; 
    
    private static ServerProcess s_Instance; 
    /// <summary>
    /// Lazy singleton: the cached reference is used first, then any instance FindObjectOfType
    /// returns, and only if none exists is a new game object named ServerProcess created with this
    /// component added.
    /// </summary>
    public static ServerProcess instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(ServerProcess)) as ServerProcess;
            }
            if (s_Instance == null) {
                GameObject go = new GameObject("ServerProcess");
                s_Instance = go.AddComponent(typeof(ServerProcess)) as ServerProcess;
            }
            return s_Instance;
        }
    }
    
    /// <summary>
    /// Keeps the object alive across scene loads so in-flight coroutines and the cached singleton
    /// survive scene changes; this happens in Start, before the component's first Update, not at
    /// the moment the getter creates it.
    /// </summary>
    void Start() {
        DontDestroyOnLoad(this);
    }
    
    /// <summary>
    /// Returns the test base only when GameDebug.BUILD is Build.TEST, and the live base for every
    /// other build value; every encrypted endpoint and the share URL go through this choice.
    /// </summary>
    private string getServerURL() {
        if (GameDebug.BUILD == Build.TEST)
            return SERVER_URL_TEST;
        else
            return SERVER_URL_LIVE;
    }
    
    /// <summary>
    /// Main request path. protocol is the php file appended to the base URL and data is the
    /// plaintext JSON. On code 100, complete receives the reply's data member or null. On a
    /// transfer failure, error runs if one is given; otherwise a retry alert appears. Other codes
    /// are handled here with alerts or quitting, and complete is not called for them. Retry
    /// closures capture these same four arguments, so a retry resends exactly the same plaintext.
    /// </summary>
    private IEnumerator sendProtocol (string protocol, string data, Action<JsonData> complete, Action error)
    {
        // Busy flag shared through RootData, raised before any work so it covers the whole round
        // trip; each outcome below clears it again.
        RootData.instance.m_isServerProcess = true;

        if(GameDebug.LOG)
            Debug.Log("#ServerProcess Request: " + protocol + "\n" + data);

        // Each call builds its own Crypt from SECURE_KEY; the resulting ciphertext string, not the
        // JSON, is what gets UTF-8 encoded and posted.
        Crypt crypt = new Crypt (SECURE_KEY);
        var cryptData = crypt.AESEncrypt256 (data);

        if(GameDebug.SERVER_CRYPT_LOG)
            Debug.Log("#Crypt Request: " + protocol + "\n" + cryptData);
        
        // Supplying a byte body makes WWW send a POST to the base URL followed by the protocol
        // file name, for example the live base plus shop.php.
        var www = new WWW (getServerURL () + protocol, Encoding.UTF8.GetBytes(cryptData));
        
        // Suspends the coroutine until the transfer completes or fails; nothing below runs before
        // then.
        yield return www;
        
        // A non-null error means the transfer failed, so no body is parsed and the server clock is
        // left as it was.
        if (www.error != null) {
            Debug.Log(www.error.ToString());
            // Every caller in this class passes null for error, so in practice the retry alert is
            // the path that runs on a failed transfer.
            if (error != null) {
                error.Invoke();
            } 
            else {
                // Retry starts a fresh coroutine with the original arguments, which raises the
                // busy flag again and re-encrypts the same plaintext, while this coroutine ends
                // after clearing the flag.
                Action retry = delegate {
                    StartCoroutine(sendProtocol (protocol, data, complete, error));
                };
                RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NETWORK_ERROR, StringTable.ALERT_RETRY, AlertButtonType.OK, retry);
            }
            RootData.instance.m_isServerProcess = false;
        } 
        else {
            if(GameDebug.SERVER_CRYPT_LOG)
                Debug.Log("#Crypt Response: " + www.url + "\n" + www.text);
            
            // A fresh Crypt with the same key decrypts the body; the result must be JSON carrying
            // serverTime and code, which are read unconditionally, whereas data is checked with
            // Keys.Contains first.
            crypt = new Crypt (SECURE_KEY);
            string responseData = crypt.AESDecrypt256 (www.text);
            
            if(GameDebug.LOG)
                Debug.Log("#ServerProcess Response: " + www.url + "\n" + responseData);
            
            JsonData jsonData = JsonMapper.ToObject(responseData);

            // serverTime passes through an int cast before widening to double, so only a whole
            // value is kept, and it is paired with RealTime.time at the moment the reply is
            // processed.
            double time = (int)jsonData["serverTime"];
            // In either tutorial scene the server clock is not re-synced, though the rest of the
            // reply is processed normally.
            if(RootData.instance.m_currentScene != SceneType.TUTORIAL_GAME && RootData.instance.m_currentScene != SceneType.TUTORIAL_LOBBY)
                RootData.instance.InitServerTimes(time, RealTime.time);
            
            string code = jsonData["code"].ToString();
            // Example: with testCode "401", even a successful reply is treated as code 401 and
            // shows the not-enough-cash alert; "0" or "100" keeps the server's code.
            if(!testCode.Equals("0") && !testCode.Equals("100"))
            {
                code = testCode;
            }
            
            // Only code 100 reaches complete, and a reply with no data member passes null, so
            // callbacks have to cope with a null argument.
            if(code.Equals("100"))
            {
                if(jsonData.Keys.Contains("data"))
                    complete(jsonData["data"]);
                else
                    complete(null);
                // Cleared only after complete returns, so the callback runs while the flag is
                // still set.
                RootData.instance.m_isServerProcess = false;
            }
            else
            {
                // comment is read for every non-100 reply, although only -200, 417 and the final
                // branch display it; the flag is cleared before any alert appears.
                string comment = (string)jsonData["comment"];
                RootData.instance.m_isServerProcess = false;
                // -200 shows the server's comment in a HELP-type alert whose first action quits
                // the application and whose second is MailSender.EmailUs.
                if(code.Equals("-200"))
                {
                    MailSender mailSend = new MailSender();
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, comment, AlertButtonType.HELP , delegate {
                        Application.Quit();
                    }, mailSend.EmailUs);
                }
                else if(code.Equals("302"))
                {
                    // 302 removes local data through UserData before the account alert, and
                    // confirming quits.
                    UserData.instance.RemoveAllLocalData();
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NONE_ACCOUNT, AlertButtonType.OK, delegate {
                        Application.Quit();
                    });
                }
                else if(code.Equals("303"))
                {
                    // 303 follows the same remove-then-quit sequence as 302, with the
                    // account-creation error text.
                    UserData.instance.RemoveAllLocalData();
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CREATE_ACCUNT_ERROR, AlertButtonType.OK, delegate {
                        Application.Quit();
                    });
                }
                else if(code.Equals("401"))
                {
                    // 401, 402 and 403 let the game continue: the loading view is hidden and an
                    // alert with no action appears, but complete is never called, so the caller
                    // gets no reply for this request.
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_CASH, AlertButtonType.OK, null);
                }
                else if(code.Equals("402"))
                {
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_MONEY, AlertButtonType.OK, null);
                }
                else if(code.Equals("403"))
                {
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_TICKET, AlertButtonType.OK, null);
                }
                else if(code.Equals("406"))
                {
                    // 406: OK runs UserData.instance.LoadUserKey with retry as its continuation,
                    // and retry then resends the original data string unchanged; Cancel quits.
                    Action retry = delegate {
                        StartCoroutine(sendProtocol (protocol, data, complete, error));
                    };
                    Action loadUser = delegate {
                        UserData.instance.LoadUserKey(retry);
                    };
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_EXPIRE_USERKEY, AlertButtonType.OK_CANCEL, loadUser, delegate {
                        Application.Quit();
                    });
                }
                else if(code.Equals("407"))
                {
                    // 407 offers a direct resend of the same request on OK, without reloading the
                    // key, and quits on Cancel.
                    Action retry = delegate {
                        StartCoroutine(sendProtocol (protocol, data, complete, error));
                    };
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_FAILED_LOAD_USERKEY, AlertButtonType.OK_CANCEL, retry, delegate {
                        Application.Quit();
                    });
                }
                else if(code.Equals("408") || code.Equals("409"))
                {
                    // 408 and 409 share one branch: encrypted sync data is removed through
                    // UserData, and confirming the alert quits.
                    UserData.instance.RemoveEncryptSyncData();
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_SYNC_ERROR, AlertButtonType.OK, delegate {
                        Application.Quit();
                    });
                }
                else if(code.Equals("410"))
                {
                    // 410, 411 and 418 behave like 401 to 403: hide loading, show a fixed message,
                    // and continue without calling complete.
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOT_READY_ROULLET, AlertButtonType.OK, null);
                }
                else if(code.Equals("411"))
                {
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_ALREADY_DAILY_REWARD, AlertButtonType.OK, null);
                }
                else if(code.Equals("417"))
                {
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    // 417 is the only non-quitting code that shows the server's own comment with
                    // the code appended, so a comment "Sold out" appears as "Sold out\n(417)".
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, comment + "\n(" + code + ")", AlertButtonType.OK, null);
                }
                else if(code.Equals("418"))
                {
                    RootData.instance.m_RootView.ShowLoading(false, false);
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_SHOP_PURCHASE_VERIFY_EORR, AlertButtonType.OK, null);
                }
                else if(code.Equals("419") || code.Equals("420"))
                {
                    // 419 and 420 end the coroutine silently, with no alert and no callback; the
                    // busy flag was already cleared above.
                    yield break;
                }
                else
                {
                    // Any other code, including negative ones besides -200, shows the comment plus
                    // the code and quits when confirmed; code 500 with comment X shows "X\n(500)".
                    RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, comment + "\n(" + code + ")", AlertButtonType.OK, delegate {
                        Application.Quit();
                    });
                }
            }
        }
    }
    
    /// <summary>
    /// Lighter path for callers that build their own WWW, either GET URLs or POSTs they encrypted
    /// themselves. It never touches the busy flag, shows no alerts and has no retry. On a transfer
    /// error or any code other than 100 it simply ends without calling complete.
    /// </summary>
    private IEnumerator sendProtocol (WWW www, Action<JsonData> complete, bool needCrypt = true) {
        
        if(GameDebug.LOG)
            Debug.Log("#ServerProcess Request: " + www.url);
        
        yield return www;
        
        if (www.error == null) {
            string data = www.text;
            
            // needCrypt false is used by LoadIP, whose reply is plain JSON; LoadUserTestKey and
            // LoadTestMailDatas keep the default true, so their replies are decrypted.
            if(needCrypt)
            {
                if(GameDebug.SERVER_CRYPT_LOG)
                    Debug.Log("#Crypt Response: " + www.url + "\n" + www.text);
                
                Crypt crypt = new Crypt (SECURE_KEY);
                data = crypt.AESDecrypt256 (www.text);
            }
            
            if(GameDebug.LOG)
                Debug.Log("#ServerProcess Response: " + www.url + "\n" + data);
            
            JsonData message = JsonMapper.ToObject(data); 
            
            // Same clock sync as the main path: the reply must carry serverTime, it is cut to an
            // int, and tutorial scenes skip the update.
            double time = (int)message["serverTime"];
            if(RootData.instance.m_currentScene != SceneType.TUTORIAL_GAME && RootData.instance.m_currentScene != SceneType.TUTORIAL_LOBBY)
                RootData.instance.InitServerTimes(time, RealTime.time);
            
            // The testCode override is not applied here; only a code matching "100" leads to
            // complete.
            if(message["code"].Equals("100")) {
                if(message.Keys.Contains("data"))
                    complete(message["data"]);
                else
                    complete(null);
            }
        }
    }
    
    /// <summary>
    /// Adds the caller's identity to a request object in place. A logged-in Facebook session adds
    /// fb_id from the current access token. Otherwise a non-empty GuestId adds gt_id, and with
    /// neither the object gets no identity member. The else belongs to the outer if, so gt_id is
    /// never added while logged in.
    /// </summary>
    public void AddData_ID(JsonData data) { 
        
        if(FB.IsLoggedIn)
        {
            data["fb_id"] = AccessToken.CurrentAccessToken.UserId;
        }
        else 
            if(UserData.instance.GuestId != string.Empty)
            data["gt_id"] = UserData.instance.GuestId; 
    }
    
    public IEnumerator sendLoadTexture(string url, Action<Texture2D> complete, string cacheKey = "", bool saveCache = false)
    {
        var www = new WWW (url);
        if(GameDebug.LOG)
            Debug.Log("#ServerProcess Request Texture: " + www.url);
        
        yield return www;
        
        if (www.error != null) {
            if(GameDebug.LOG)
                Debug.Log("#ServerProcess Error Texture: " + www.error);

            complete(null);
        }
        else {
            if(GameDebug.LOG)
                Debug.Log("#ServerProcess Response Texture: " + www.texture);
            complete(www.texture);
            if(saveCache)
                RootData.instance.SetCacheTexture(cacheKey, www.texture);
        }
    }

    /// <summary>
    /// Uncached load: every call downloads again.
    /// </summary>
    public void LoadTexture(string url, Action<Texture2D> complete)
    {
        StartCoroutine (sendLoadTexture(url, complete));
    }

    /// <summary>
    /// Cache-first load. A hit calls complete synchronously, before this method returns, and starts
    /// no download. A miss downloads and stores the texture under cacheKey. Two misses for the same
    /// key before the first finishes both download.
    /// </summary>
    public void LoadTexture(string url, string cacheKey, Action<Texture2D> complete)
    {
        Debug.Log("##### LoadTexture: " + url);
        Texture2D tex = (Texture2D)RootData.instance.GetCacheTexture (cacheKey);
        if (tex != null) {
            complete(tex);
            return;
        }
        StartCoroutine (sendLoadTexture(url, complete, cacheKey, true));
    }

    // ShopProcess
    public void SendPurchasePoint(int index, Action<JsonData> complete)
    {
        // shop.php types used below: 0 point purchase, 6 cash item, 7 PIG, 8 package, with the os
        // member selecting editor, android, ios or webgl; every shop request identifies the user
        // through AddData_ID rather than the user key.
        var data = new JsonData ();
        AddData_ID(data);

        data ["type"] = "0";
        data ["data"] = new JsonData ();
        // The index argument travels as data.uid.
        data ["data"] ["uid"] = index;
        
        StartCoroutine (sendProtocol ("shop.php", data.ToJson(), complete, null));        
    }
    /// <summary>
    /// Editor form of a type 6 purchase: only uid is sent, with no os, receipt or signature.
    /// </summary>
    public void SendPurchaseCashIEditor(int uid, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "6";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }

    /// <summary>
    /// Editor form of type 7: no receipt or signature, only os set to editor.
    /// </summary>
    public void SendPurchasePIGIEditor(Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "7";
        message["data"] = new JsonData();
        message["data"]["os"] = "editor";
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    /// <summary>
    /// Google Play form: the signed purchase data, its signature and InAppPurchase.GOOGLEPLAY_KEY
    /// travel together in data, with sway fixed at 0.
    /// </summary>
    public void SendPurchasePIGGooglePlay(string signedData, string signature, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "7";
        message["data"] = new JsonData();
        message["data"]["sway"] = 0;
        message["data"]["os"] = "android";
        message["data"]["signed_data"] = signedData;
        message["data"]["signature"] = signature;
        message["data"]["public_key_base64"] = InAppPurchase.GOOGLEPLAY_KEY;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    /// <summary>
    /// iOS and WebGL forms replace the three Google members with a single receipt string.
    /// </summary>
    public void SendPurchasePIGIPhone(string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "7";
        message["data"] = new JsonData();
        message["data"]["sway"] = 0;
        message["data"]["os"] = "ios";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    public void SendPurchasePIGWebgl(string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "7";
        message["data"] = new JsonData();
        message["data"]["sway"] = 0;
        message["data"]["os"] = "webgl";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    // use real money
    public void SendPurchaseCashGooglePlay(int uid, string signedData, string signature, Action<JsonData> complete)
    {
        // Cash purchases mirror the PIG requests with type 6 and an added uid for the item bought.
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "6";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["sway"] = 0;
        message["data"]["os"] = "android";
        message["data"]["signed_data"] = signedData;
        message["data"]["signature"] = signature;
        message["data"]["public_key_base64"] = InAppPurchase.GOOGLEPLAY_KEY;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    public void SendPurchaseCashIPhone(int uid, string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "6";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["sway"] = 0;
        message["data"]["os"] = "ios";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    public void SendPurchaseCashWebgl(int uid, string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "6";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["sway"] = 0;
        message["data"]["os"] = "webgl";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }

    public void LoadProductPackageData(Action<JsonData> complete)
    {
        // The package list goes to package.php and identifies the user by the stored user key,
        // unlike the shop calls.
        var message = new JsonData();
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;

        StartCoroutine(sendProtocol("package.php", message.ToJson(), complete, null));
    }

    public void SendPurchasePackageGooglePlay(int uid, string signedData, string signature, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        // Package purchases use type 8 and, unlike types 6 and 7, send no sway member.
        message["type"] = "8";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["os"] = "android";
        message["data"]["signed_data"] = signedData;
        message["data"]["signature"] = signature;
        message["data"]["public_key_base64"] = InAppPurchase.GOOGLEPLAY_KEY;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }

    public void SendPurchasePackageIPhone(int uid, string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "8";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["os"] = "ios";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }

    public void SendPurchasePackageWebgl(int uid, string receipt, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "8";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["os"] = "webgl";
        message["data"]["receipt"] = receipt;
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }
    
    public void SendPurchasePackageEditor(int uid, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        // Editor package purchase sends only uid and os set to editor.
        message["type"] = "8";
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        message["data"]["os"] = "editor";
        
        StartCoroutine(sendProtocol("shop.php", message.ToJson(), complete, null));
    }

    // SystemProcess
    public void LoadNotice(Action<JsonData> complete)
    {
        // system.php reads carry no identity: type 1 for LoadNotice, 2 LoadEvent, 9
        // LoadBalanceData, 11 LoadAppVersion, 10 LoadLevelUpExpData.
        var message = new JsonData();
        message["type"] = "1";
        
        StartCoroutine(sendProtocol("system.php", message.ToJson(), complete, null));
    }

    public void LoadEvent(Action<JsonData> complete)
    {
        var message = new JsonData();
        message["type"] = "2";
        
        StartCoroutine(sendProtocol("system.php", message.ToJson(), complete, null));
    }

    public void LoadBalanceData(Action<JsonData> complete)
    {
        var message = new JsonData();
        message["type"] = "9";
        
        StartCoroutine(sendProtocol("system.php", message.ToJson(), complete, null));
    }
    
    public void LoadAppVersion(Action<JsonData> complete)
    {
        var message = new JsonData();
        message["type"] = "11";
        
        StartCoroutine(sendProtocol("system.php", message.ToJson(), complete, null));
    }

    public void LoadLevelUpExpData(Action<JsonData> complete)
    {
        var message = new JsonData();
        message["type"] = "10";
        
        StartCoroutine(sendProtocol("system.php", message.ToJson(), complete, null));
    }
    
    // Get Ip
    public void LoadIP(Action<JsonData> complete)
    {
        // The IP lookup skips getServerURL and encryption, yet its plain-JSON reply still needs
        // serverTime and code 100 for complete to run.
        var www = new WWW(SERVER_URL_IP);
        
        StartCoroutine(sendProtocol(www, complete, false));
    }

    // RobyProcess
    public void LoadRaceDataList(Action<JsonData> complete)
    {
        var message = new JsonData();
        // roby.php and a few later requests set type as a JSON number (1) rather than a string
        // ("1"), so the server receives different JSON types depending on the builder.
        message["type"] = 1;

        StartCoroutine(sendProtocol("roby.php", message.ToJson(), complete, null));
    }

    public void SyncMoneyData(long gold, long result, float exp, long pigMoney, long rankScore, int roomClass, Action<JsonData> complete)
    {
        var message = new JsonData();

        // Money sync sends the user key with gold, result, exp, roomClass, pigGold (taken from
        // pigMoney) and rankScore; exp is a float and the rest are long or int.
        message["type"] = 2;
        message["key"] = UserData.instance.mUserKey;

        message["data"] = new JsonData();
        message["data"]["gold"] = gold;
        message["data"]["result"] = result;
        message["data"]["exp"] = exp;
        message["data"]["roomClass"] = roomClass;
        message["data"]["pigGold"] = pigMoney;
        message["data"]["rankScore"] = rankScore;
        
        StartCoroutine(sendProtocol("roby.php", message.ToJson(), complete, null));
    }
    
    public void SendLevelUp(int level, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // Level-up report: type 4 with the new level as data.lv.
        message["type"] = 4;
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        message["data"]["lv"] = level;
        
        StartCoroutine(sendProtocol("roby.php", message.ToJson(), complete, null));
    }
    
    // ProfileProcess
    public void LoadUserTestKey(Action complete)
    {
        // On code 100, the reply's data.key is stored as UserData.instance.mUserKey before
        // complete runs; a reply with no data member passes null to this delegate.
        Action<JsonData> loadComplete = delegate(JsonData data) {
            UserData.instance.mUserKey = (string)data["key"];
            if(complete != null)
                complete();
        };
        
        // GET with a fixed query string to a fixed address rather than getServerURL; the needCrypt
        // default of true means the reply is decrypted.
        StartCoroutine(sendProtocol(new WWW("http://game-server.example/vegas/connect.php?type=5"), loadComplete));
    }
    
    public void LoadUserKey(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // connect.php type 5 puts the identity at the top level, chosen from UserData.FacebookId
        // rather than the live session: an empty FacebookId falls back to gt_id; the returned key
        // is left for the caller's complete to use.
        message["type"] = "5";
        
        string id = UserData.instance.FacebookId;
        
        if(id.Equals(string.Empty))
        {
            message["gt_id"] = UserData.instance.GuestId;
        }
        else
        {
            message["fb_id"] = id;
        }
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }
    
    public void SendJoin(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // Join (type 0) sends locale, the Unity device identifier and RootData's device token but
        // no user id; os is the fixed string android here, unlike the shop requests which set it
        // per store.
        message["type"] = "0";
        message["locale"] = UserData.instance.mLocale;
        
        Debug.Log("########## SendJoin send device token: " + RootData.instance.m_deviceToken);
        message["device_id"] = SystemInfo.deviceUniqueIdentifier;
        message["token"] = RootData.instance.m_deviceToken;
        
        message["os"] = "android";
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }
    
    public void SendLogin(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // Login (type 1) sends the same members as join plus the stored user key.
        message["type"] = "1";
        message["key"] = UserData.instance.mUserKey;
        message["locale"] = UserData.instance.mLocale;
        
        message["os"] = "android";
        message["token"] = RootData.instance.m_deviceToken;
        message["device_id"] = SystemInfo.deviceUniqueIdentifier;
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }
    
    public void SendLinkFacebook(string guestId, string facebookId, string locale, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // Facebook link (type 2): the guest id sits at the top level, and data holds the new
        // Facebook id, the current nickname, the given locale and the device identifier.
        message["type"] = "2";
        message["gt_id"] = guestId;
        message["data"] = new JsonData();
        message["data"]["bindFBId"] = facebookId;
        message["data"]["bindFBName"] = UserData.instance.mNickname;
        message["data"]["locale"] = locale;
        message["data"]["device_id"] = SystemInfo.deviceUniqueIdentifier;
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }
    
    public void SendAddFriends(List<string> friends, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "3";
        message["data"] = new JsonData();
        // fb_friend holds the list serialized to a JSON string, not a nested array, so ["a","b"]
        // arrives as the string "[\"a\",\"b\"]".
        message["data"]["fb_friend"] = JsonMapper.ToJson(friends);
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }

    public void SyncServerTime(Action<JsonData> complete)
    {
        var message = new JsonData();
        // The reply's serverTime is applied inside sendProtocol before complete runs, so the
        // callback already sees the updated clock.
        message["type"] = "6";
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }

    public void SendCheckDeviceId(string deviceId, Action<JsonData> complete)
    {
        var message = new JsonData();

        // Sends a caller-supplied device id as data.device_id with no user identity.
        message["type"] = "7";

        message["data"] = new JsonData();
        message["data"]["device_id"] = deviceId;
        
        StartCoroutine(sendProtocol("connect.php", message.ToJson(), complete, null));
    }
    
    // RankProcess
    public void LoadRankDatas(Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        // rank.php reads use AddData_ID: type 7 here, 9 in LoadLastRankDatas, 8 in
        // LoadFriendRankData.
        message["type"] = "7";
        
        StartCoroutine(sendProtocol("rank.php", message.ToJson(), complete, null));
    }

    public void LoadLastRankDatas(Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);
        
        message["type"] = "9";
        
        StartCoroutine(sendProtocol("rank.php", message.ToJson(), complete, null));
    }
    
    public void LoadFriendRankData(Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "8";
        
        StartCoroutine(sendProtocol("rank.php", message.ToJson(), complete, null));
    }

    public void SendTicket(string targetFacebookId, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "2";
        message["data"] = new JsonData();
        // The target's id goes in data.fb_id, while a logged-in sender's own id sits in the
        // top-level fb_id added by AddData_ID.
        message["data"]["fb_id"] = targetFacebookId;
        
        StartCoroutine(sendProtocol("rank.php", message.ToJson(), complete, null));
    }
    
    public void SendInvite(string targetFacebookId, Action<JsonData> complete)
    {
        var message = new JsonData();
        AddData_ID(message);

        message["type"] = "6";
        message["data"] = new JsonData();
        // The invite target goes in data.fri_id instead.
        message["data"]["fri_id"] = targetFacebookId;
        
        StartCoroutine(sendProtocol("rank.php", message.ToJson(), complete, null));
    }

    // MailBoxProcess
    public void LoadNewMailData(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // mailBox.php calls identify with the user key: type 0 here, 4 for all mail, 1 to accept
        // with data.idx, 3 for the new-mail count.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("mailBox.php", message.ToJson(), complete, null));
    }
    
    public void LoadAllMailData(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "4";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("mailBox.php", message.ToJson(), complete, null));
    }

    public void LoadTestMailDatas(Action<JsonData> complete)
    {
        // Plain GET to a fixed address; the reply is decrypted by default and only code 100
        // reaches complete.
        StartCoroutine(sendProtocol(new WWW("http://203.0.113.12/HR_JP/mailBox.php?type=0"), complete));
    }
    
    public void SendAcceptMail(long mailIndex, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "1";
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        message["data"]["idx"] = mailIndex;
        
        StartCoroutine(sendProtocol("mailBox.php", message.ToJson(), complete, null));
    }
    
    public void SyncNewMailCount(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "3";
        message["key"] = UserData.instance.mUserKey;

        // Encrypts by hand and uses the WWW overload, so a failure shows no alert, offers no retry
        // and leaves the busy flag alone.
        Crypt crypt = new Crypt (SECURE_KEY);
        var cryptData = crypt.AESEncrypt256 (message.ToJson());

        var www = new WWW (getServerURL() + "mailBox.php", Encoding.UTF8.GetBytes(cryptData));
        
        StartCoroutine(sendProtocol(www, complete, true));
    }
    
    // GachaProcess
    public void CashGacha(Action<JsonData> complete)
    {
        var message = new JsonData();

        // gacha.php with the user key: type 2 here, 3 for TicketGacha with data.useCount, 4 for
        // GetRewardTicket with data.count defaulting to 1.
        message["type"] = "2";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("gacha.php", message.ToJson(), complete, null));
    }
    
    public void TicketGacha(int useCount, Action<JsonData> complete)
    {
        var message = new JsonData();

        message["type"] = "3";
        message["key"] = UserData.instance.mUserKey;
        message["data"] = new JsonData();
        message["data"]["useCount"] = useCount;
        
        StartCoroutine(sendProtocol("gacha.php", message.ToJson(), complete, null));
    }
    public void GetRewardTicket(Action<JsonData> complete, int count = 1)
    {
        var message = new JsonData();
        
        message["type"] = "4";
        message["key"] = UserData.instance.mUserKey;
        message["data"] = new JsonData();
        message["data"]["count"] = count;
        
        StartCoroutine(sendProtocol("gacha.php", message.ToJson(), complete, null));
    }
    
    // StateProcess
    public void GetPlayInfo(Action<JsonData> complete, string target_fb_id = null)
    {
        var message = new JsonData();
        
        // state.php read (type 0): data is always present, and target_fb_id is added only when
        // given, so a null argument asks without a target.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        message["data"] = new JsonData();
        if(target_fb_id != null)
            message["data"]["target_fb_id"] = target_fb_id;
        
        StartCoroutine(sendProtocol("state.php", message.ToJson(), complete, null));
    }
    
    public void SendPlayInfo(PlayLogData logData, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["data"] = new JsonData();

        message["type"] = 1;
        message["key"] = UserData.instance.mUserKey;
        
        // Each counter is sent only when positive, and count records how many were added;
        // horse_win 3 with every other counter 0 gives data {horse_win:3} and count 1.
        int count = 0;
        if(logData.horse_win > 0)
        {
            message["data"]["horse_win"] = logData.horse_win;
            count++;
        }
        if(logData.horse_fail > 0)
        {
            message["data"]["horse_fail"] = logData.horse_fail;
            count++;
        }
        
        if(logData.horse_single_win > 0)
        {
            message["data"]["horse_single_win"] = logData.horse_single_win;
            count++;
        }
        if(logData.horse_double_win > 0)
        {
            message["data"]["horse_double_win"] = logData.horse_double_win;
            count++;
        }
        
        if(logData.horse_single > 0)
        {
            message["data"]["horse_single"] = logData.horse_single;
            count++;
        }
        if(logData.horse_double > 0)
        {
            message["data"]["horse_double"] = logData.horse_double;
            count++;
        }
        if(logData.horse_trio > 0)
        {
            message["data"]["horse_trio"] = logData.horse_trio;
            count++;
        }

        if(logData.horse_single_max_bet > 0)
        {
            message["data"]["horse_single_max_bet"] = logData.horse_single_max_bet;
            count++;
        }
        if(logData.horse_double_max_bet > 0)
        {
            message["data"]["horse_double_max_bet"] = logData.horse_double_max_bet;
            count++;
        }
        if(logData.horse_trio_max_bet > 0)
        {
            message["data"]["horse_trio_max_bet"] = logData.horse_trio_max_bet;
            count++;
        }
        if(logData.horse_max_bet > 0)
        {
            message["data"]["horse_max_bet"] = logData.horse_max_bet;
            count++;
        }
        
        // With no positive counter the empty data object is replaced by null before serializing.
        if(count <= 0) {
            message["data"] = null;
        }
        
        if(GameDebug.LOG)
            Debug.Log("send play log: " + message.ToJson());
 
        // Encrypted by hand and posted to state.php through the WWW overload, so errors are silent
        // and the busy flag is not used.
        Crypt crypt = new Crypt (SECURE_KEY);
        var cryptData = crypt.AESEncrypt256 (message.ToJson());
        var www = new WWW (getServerURL() + "state.php", Encoding.UTF8.GetBytes(cryptData));
 
        
        StartCoroutine(sendProtocol(www, complete, true));
    }
    
    // LogProcess
    public void SendGameLog(LogData logData, Action<JsonData> complete, int type = 0)
    {
        var message = new JsonData();
        message["data"] = new JsonData();
        
        // type 0 identifies by user key; any other argument sends type 1 with the device
        // identifier inside data instead.
        if(type == 0) {
            message["type"] = 0;
            message["key"] = UserData.instance.mUserKey;
        } else {
            message["type"] = 1;
            message["data"]["device_id"] = SystemInfo.deviceUniqueIdentifier;
        }
        
        // Each counter below is sent only when above 0 and adds 1 to count; the exceptions are the
        // two nested bet indexes and horse_betting_play_other_games_count. device_id is not
        // counted.
        int count = 0;
        if(logData.into_bronze_class > 0) {
            message["data"]["into_bronze_class"] = logData.into_bronze_class;
            count++;
        }
        if(logData.into_silver_class > 0) {
            message["data"]["into_silver_class"] = logData.into_silver_class;
            count++;
        }
        if(logData.into_gold_class > 0) {
            message["data"]["into_gold_class"] = logData.into_gold_class;
            count++;
        }
        if(logData.into_platinum_class > 0) {
            message["data"]["into_platinum_class"] = logData.into_platinum_class;
            count++;
        }
        if(logData.into_diamond_class > 0) {
            message["data"]["into_diamond_class"] = logData.into_diamond_class;
            count++;
        }
        
        if(logData.horse_play_count > 0) {
            message["data"]["horse_play_count"] = logData.horse_play_count;
            count++;
        }
        if(logData.horse_use_gold > 0) {
            message["data"]["horse_use_gold"] = logData.horse_use_gold;
            count++;
        }
        if(logData.horse_get_gold > 0) {
            message["data"]["horse_get_gold"] = logData.horse_get_gold;
            count++;
        }
        if(logData.horse_win > 0) {
            message["data"]["horse_win"] = logData.horse_win;
            count++;
        }
        if(logData.horse_fail > 0) {
            message["data"]["horse_fail"] = logData.horse_fail;
            count++;
        }
        if(logData.horse_single > 0) {
            message["data"]["horse_single"] = logData.horse_single;
            count++;
        }
        if(logData.horse_double > 0) {
            message["data"]["horse_double"] = logData.horse_double;
            count++;
        }
        if(logData.horse_get_gold_single > 0) {
            message["data"]["horse_get_gold_single"] = logData.horse_get_gold_single;
            count++;
        }
        if(logData.horse_get_gold_double > 0) {
            message["data"]["horse_get_gold_double"] = logData.horse_get_gold_double;
            count++;
        }
        if(logData.horse_single_win > 0) {
            message["data"]["horse_single_win"] = logData.horse_single_win;
            count++;
        }
        if(logData.horse_double_win > 0) {
            message["data"]["horse_double_win"] = logData.horse_double_win;
            count++;
        }
        
        if(logData.slot_play_count > 0) {
            message["data"]["slot_play_count"] = logData.slot_play_count;
            count++;
            // Nested under a positive slot_play_count, and 0 is a real index since the test is >
            // -1: play count 2 with index 0 adds both members and raises count by 2.
            if(logData.slot_bet_index > -1) {
                message["data"]["slot_bet_index"] = logData.slot_bet_index;
                count++;
            }
        }
        if(logData.slot_use_gold > 0) {
            message["data"]["slot_use_gold"] = logData.slot_use_gold;
            count++;
        }
        if(logData.slot_get_gold > 0) {
            message["data"]["slot_get_gold"] = logData.slot_get_gold;
            count++;
        }
        if(logData.slot_double > 0) {
            message["data"]["slot_double"] = logData.slot_double;
            count++;
        }
        if(logData.slot_double_win > 0) {
            message["data"]["slot_double_win"] = logData.slot_double_win;
            count++;
        }
        if(logData.slot_double_fail > 0) {
            message["data"]["slot_double_fail"] = logData.slot_double_fail;
            count++;
        }
        if(logData.slot_double_check_out > 0) {
            message["data"]["slot_double_check_out"] = logData.slot_double_check_out;
            count++;
        }
        if(logData.slot_win > 0) {
            message["data"]["slot_win"] = logData.slot_win;
            count++;
        }
        if(logData.slot_fail > 0) {
            message["data"]["slot_fail"] = logData.slot_fail;
            count++;
        }
        
        if(logData.baccarat_play_count > 0) {
            message["data"]["baccarat_play_count"] = logData.baccarat_play_count;
            count++;
        }
        if(logData.baccarat_use_gold > 0) {
            message["data"]["baccarat_use_gold"] = logData.baccarat_use_gold;
            count++;
        }
        if(logData.baccarat_win > 0) {
            message["data"]["baccarat_win"] = logData.baccarat_win;
            count++;
        }
        if(logData.baccarat_get_gold > 0) {
            message["data"]["baccarat_get_gold"] = logData.baccarat_get_gold;
            count++;
        }
        if(logData.baccarat_fail > 0) {
            message["data"]["baccarat_fail"] = logData.baccarat_fail;
            count++;
        }

        if(logData.bingo_play_count > 0) {
            message["data"]["bingo_play_count"] = logData.bingo_play_count;
            count++;
        }
        if(logData.bingo_use_gold > 0) {
            message["data"]["bingo_use_gold"] = logData.bingo_use_gold;
            count++;
        }
        if(logData.bingo_get_gold > 0) {
            message["data"]["bingo_get_gold"] = logData.bingo_get_gold;
            count++;
        }
        if(logData.bingo_win > 0) {
            message["data"]["bingo_win"] = logData.bingo_win;
            count++;
        }
        if(logData.bingo_fail > 0) {
            message["data"]["bingo_fail"] = logData.bingo_fail;
            count++;
        }
        if(logData.bingo_one_card > 0) {
            message["data"]["bingo_one_card"] = logData.bingo_one_card;
            count++;
        }
        if(logData.bingo_two_card > 0) {
            message["data"]["bingo_two_card"] = logData.bingo_two_card;
            count++;
        }
        if(logData.bingo_three_card > 0) {
            message["data"]["bingo_three_card"] = logData.bingo_three_card;
            count++;
        }
        if(logData.bingo_add_ball > 0) {
            message["data"]["bingo_add_ball"] = logData.bingo_add_ball;
            count++;
        }
        if(logData.bingo_add_ball_cancel > 0) {
            message["data"]["bingo_add_ball_cancel"] = logData.bingo_add_ball_cancel;
            count++;
        }

        if(logData.ticket_gacha > 0) {
            message["data"]["ticket_gacha"] = logData.ticket_gacha;
            count++;
        }
        if(logData.ticket_gacha_get_gold > 0) {
            message["data"]["ticket_gacha_get_gold"] = logData.ticket_gacha_get_gold;
            count++;
        }
        if(logData.cash_gacha > 0) {
            message["data"]["cash_gacha"] = logData.cash_gacha;
            count++;
        }
        if(logData.cash_gacha_get_gold > 0) {
            message["data"]["cash_gacha_get_gold"] = logData.cash_gacha_get_gold;
            count++;
        }

        if(logData.view_ad_unity > 0) {
            message["data"]["view_ad_unity"] = logData.view_ad_unity;
            count++;
        }
        if(logData.view_ad_google > 0) {
            message["data"]["view_ad_google"] = logData.view_ad_google;
            count++;
        }
        if(logData.view_ad_none > 0) {
            message["data"]["view_ad_none"] = logData.view_ad_none;
            count++;
        }
        if(logData.view_ad_fyber > 0) {
            message["data"]["view_ad_fyber"] = logData.view_ad_fyber;
            count++;
        }

        if(logData.day_mission_0 > 0) {
            message["data"]["day_mission_0"] = logData.day_mission_0;
            count++;
        }
        if(logData.day_mission_1 > 0) {
            message["data"]["day_mission_1"] = logData.day_mission_1;
            count++;
        }
        if(logData.day_mission_2 > 0) {
            message["data"]["day_mission_2"] = logData.day_mission_2;
            count++;
        }
        if(logData.day_mission_3 > 0) {
            message["data"]["day_mission_3"] = logData.day_mission_3;
            count++;
        }
        if(logData.day_mission_4 > 0) {
            message["data"]["day_mission_4"] = logData.day_mission_4;
            count++;
        }
        if(logData.day_mission_5 > 0) {
            message["data"]["day_mission_5"] = logData.day_mission_5;
            count++;
        }
        if(logData.day_mission_6 > 0) {
            message["data"]["day_mission_6"] = logData.day_mission_6;
            count++;
        }
        if(logData.day_mission_7 > 0) {
            message["data"]["day_mission_7"] = logData.day_mission_7;
            count++;
        }
        if(logData.day_mission_8 > 0) {
            message["data"]["day_mission_8"] = logData.day_mission_8;
            count++;
        }
        if(logData.day_mission_9 > 0) {
            message["data"]["day_mission_9"] = logData.day_mission_9;
            count++;
        }
        if(logData.day_mission_10 > 0) {
            message["data"]["day_mission_10"] = logData.day_mission_10;
            count++;
        }
        if(logData.day_mission_11 > 0) {
            message["data"]["day_mission_11"] = logData.day_mission_11;
            count++;
        }
        if(logData.day_mission_12 > 0) {
            message["data"]["day_mission_12"] = logData.day_mission_12;
            count++;
        }
        if(logData.day_mission_13 > 0) {
            message["data"]["day_mission_13"] = logData.day_mission_13;
            count++;
        }
        if(logData.day_mission_14 > 0) {
            message["data"]["day_mission_14"] = logData.day_mission_14;
            count++;
        }
        if(logData.day_mission_15 > 0) {
            message["data"]["day_mission_15"] = logData.day_mission_15;
            count++;
        }

        if(logData.horse_betting_play_slot > 0) {
            message["data"]["horse_betting_play_slot"] = logData.horse_betting_play_slot;
            count++;
        }
        if(logData.horse_betting_play_baccarat > 0) {
            message["data"]["horse_betting_play_baccarat"] = logData.horse_betting_play_baccarat;
            count++;
        }
        if(logData.horse_betting_play_bingo > 0) {
            message["data"]["horse_betting_play_bingo"] = logData.horse_betting_play_bingo;
            count++;
        }
        // This one uses >= 0, so a value of 0 is sent and counted; count stays 0 only when this
        // value is negative and every other counter is 0 or below.
        if(logData.horse_betting_play_other_games_count >= 0) {
            message["data"]["horse_betting_play_other_games_count"] = logData.horse_betting_play_other_games_count;
            count++;
        }

        if(logData.toutorial_start > 0) {
            message["data"]["toutorial_start"] = logData.toutorial_start;
            count++;
        }

        if(logData.into_bronze_own_class > 0) {
            message["data"]["into_bronze_own_class"] = logData.into_bronze_own_class;
            count++;
        }
        if(logData.into_silver_own_class > 0) {
            message["data"]["into_silver_own_class"] = logData.into_silver_own_class;
            count++;
        }
        if(logData.into_gold_own_class > 0) {
            message["data"]["into_gold_own_class"] = logData.into_gold_own_class;
            count++;
        }
        if(logData.into_platinum_own_class > 0) {
            message["data"]["into_platinum_own_class"] = logData.into_platinum_own_class;
            count++;
        }
        if(logData.into_diamond_own_class > 0) {
            message["data"]["into_diamond_own_class"] = logData.into_diamond_own_class;
            count++;
        }

        if(logData.horse_bet_index_0 > 0) {
            message["data"]["horse_bet_index_0"] = logData.horse_bet_index_0;
            count++;
        }
        if(logData.horse_bet_index_1 > 0) {
            message["data"]["horse_bet_index_1"] = logData.horse_bet_index_1;
            count++;
        }
        if(logData.horse_bet_index_2 > 0) {
            message["data"]["horse_bet_index_2"] = logData.horse_bet_index_2;
            count++;
        }
        if(logData.horse_bet_index_3 > 0) {
            message["data"]["horse_bet_index_3"] = logData.horse_bet_index_3;
            count++;
        }
        if(logData.horse_bet_index_4 > 0) {
            message["data"]["horse_bet_index_4"] = logData.horse_bet_index_4;
            count++;
        }

        if(logData.horse_trio > 0) {
            message["data"]["horse_trio"] = logData.horse_trio;
            count++;
        }
        if(logData.horse_trio_win > 0) {
            message["data"]["horse_trio_win"] = logData.horse_trio_win;
            count++;
        }

        if(logData.video_poker_win > 0) {
            message["data"]["video_poker_win"] = logData.video_poker_win;
            count++;
        }
        if(logData.video_poker_fail > 0) {
            message["data"]["video_poker_fail"] = logData.video_poker_fail;
            count++;
        }
        if(logData.video_poker_double_win > 0) {
            message["data"]["video_poker_double_win"] = logData.video_poker_double_win;
            count++;
        }
        if(logData.video_poker_double_fail > 0) {
            message["data"]["video_poker_double_fail"] = logData.video_poker_double_fail;
            count++;
        }
        if(logData.video_poker_double_four_win > 0) {
            message["data"]["video_poker_double_four_win"] = logData.video_poker_double_four_win;
            count++;
        }
        if(logData.video_poker_double_four_fail > 0) {
            message["data"]["video_poker_double_four_fail"] = logData.video_poker_double_four_fail;
            count++;
        }

        if(logData.video_poker_use_gold > 0) {
            message["data"]["video_poker_use_gold"] = logData.video_poker_use_gold;
            count++;
            // Same nesting as slot_bet_index, gated on a positive video_poker_use_gold.
            if(logData.video_poker_bet_index > -1) {
                message["data"]["video_poker_bet_index"] = logData.video_poker_bet_index;
                count++;
            }
        }
        if(logData.video_poker_get_gold > 0) {
            message["data"]["video_poker_get_gold"] = logData.video_poker_get_gold;
            count++;
        }

        if(logData.package_click > 0) {
            message["data"]["package_click"] = logData.package_click;
            count++;
        }

        if(logData.package_open_uid_0 > 0) {
            message["data"]["package_open_uid_0"] = logData.package_open_uid_0;
            count++;
        }
        if(logData.package_open_uid_1 > 0) {
            message["data"]["package_open_uid_1"] = logData.package_open_uid_1;
            count++;
        }
        if(logData.package_open_uid_2 > 0) {
            message["data"]["package_open_uid_2"] = logData.package_open_uid_2;
            count++;
        }
        if(logData.package_open_uid_3 > 0) {
            message["data"]["package_open_uid_3"] = logData.package_open_uid_3;
            count++;
        }
        if(logData.package_open_uid_4 > 0) {
            message["data"]["package_open_uid_4"] = logData.package_open_uid_4;
            count++;
        }
        if(logData.package_open_uid_5 > 0) {
            message["data"]["package_open_uid_5"] = logData.package_open_uid_5;
            count++;
        }
        if(logData.package_open_uid_6 > 0) {
            message["data"]["package_open_uid_6"] = logData.package_open_uid_6;
            count++;
        }
        if(logData.package_open_uid_7 > 0) {
            message["data"]["package_open_uid_7"] = logData.package_open_uid_7;
            count++;
        }
        if(logData.package_open_uid_8 > 0) {
            message["data"]["package_open_uid_8"] = logData.package_open_uid_8;
            count++;
        }
        if(logData.package_open_uid_9 > 0) {
            message["data"]["package_open_uid_9"] = logData.package_open_uid_9;
            count++;
        }
        if(logData.package_open_uid_10 > 0) {
            message["data"]["package_open_uid_10"] = logData.package_open_uid_10;
            count++;
        }

        if(logData.bet_horse_b_0 > 0) {
            message["data"]["bet_horse_b_0"] = logData.bet_horse_b_0;
            count++;
        }
        if(logData.bet_horse_b_1 > 0) {
            message["data"]["bet_horse_b_1"] = logData.bet_horse_b_1;
            count++;
        }
        if(logData.bet_horse_b_2 > 0) {
            message["data"]["bet_horse_b_2"] = logData.bet_horse_b_2;
            count++;
        }
        if(logData.bet_horse_b_3 > 0) {
            message["data"]["bet_horse_b_3"] = logData.bet_horse_b_3;
            count++;
        }
        if(logData.bet_horse_b_4 > 0) {
            message["data"]["bet_horse_b_4"] = logData.bet_horse_b_4;
            count++;
        }

        if(logData.bet_horse_s_0 > 0) {
            message["data"]["bet_horse_s_0"] = logData.bet_horse_s_0;
            count++;
        }
        if(logData.bet_horse_s_1 > 0) {
            message["data"]["bet_horse_s_1"] = logData.bet_horse_s_1;
            count++;
        }
        if(logData.bet_horse_s_2 > 0) {
            message["data"]["bet_horse_s_2"] = logData.bet_horse_s_2;
            count++;
        }
        if(logData.bet_horse_s_3 > 0) {
            message["data"]["bet_horse_s_3"] = logData.bet_horse_s_3;
            count++;
        }
        if(logData.bet_horse_s_4 > 0) {
            message["data"]["bet_horse_s_4"] = logData.bet_horse_s_4;
            count++;
        }

        if(logData.bet_horse_g_0 > 0) {
            message["data"]["bet_horse_g_0"] = logData.bet_horse_g_0;
            count++;
        }
        if(logData.bet_horse_g_1 > 0) {
            message["data"]["bet_horse_g_1"] = logData.bet_horse_g_1;
            count++;
        }
        if(logData.bet_horse_g_2 > 0) {
            message["data"]["bet_horse_g_2"] = logData.bet_horse_g_2;
            count++;
        }
        if(logData.bet_horse_g_3 > 0) {
            message["data"]["bet_horse_g_3"] = logData.bet_horse_g_3;
            count++;
        }
        if(logData.bet_horse_g_4 > 0) {
            message["data"]["bet_horse_g_4"] = logData.bet_horse_g_4;
            count++;
        }

        if(logData.bet_horse_p_0 > 0) {
            message["data"]["bet_horse_p_0"] = logData.bet_horse_p_0;
            count++;
        }
        if(logData.bet_horse_p_1 > 0) {
            message["data"]["bet_horse_p_1"] = logData.bet_horse_p_1;
            count++;
        }
        if(logData.bet_horse_p_2 > 0) {
            message["data"]["bet_horse_p_2"] = logData.bet_horse_p_2;
            count++;
        }
        if(logData.bet_horse_p_3 > 0) {
            message["data"]["bet_horse_p_3"] = logData.bet_horse_p_3;
            count++;
        }
        if(logData.bet_horse_p_4 > 0) {
            message["data"]["bet_horse_p_4"] = logData.bet_horse_p_4;
            count++;
        }

        if(logData.bet_horse_d_0 > 0) {
            message["data"]["bet_horse_d_0"] = logData.bet_horse_d_0;
            count++;
        }
        if(logData.bet_horse_d_1 > 0) {
            message["data"]["bet_horse_d_1"] = logData.bet_horse_d_1;
            count++;
        }
        if(logData.bet_horse_d_2 > 0) {
            message["data"]["bet_horse_d_2"] = logData.bet_horse_d_2;
            count++;
        }
        if(logData.bet_horse_d_3 > 0) {
            message["data"]["bet_horse_d_3"] = logData.bet_horse_d_3;
            count++;
        }
        if(logData.bet_horse_d_4 > 0) {
            message["data"]["bet_horse_d_4"] = logData.bet_horse_d_4;
            count++;
        }

        // When count is 0 the whole data object becomes null, which for type 1 also drops
        // device_id.
        if(count <= 0) {
            message["data"] = null;
        }

        // Posted to log.php through the WWW overload, as with the play log.
        Crypt crypt = new Crypt (SECURE_KEY);
        var cryptData = crypt.AESEncrypt256 (message.ToJson());
        
        var www = new WWW (getServerURL() + "log.php", Encoding.UTF8.GetBytes(cryptData));
        
        StartCoroutine(sendProtocol(www, complete, true));
    }
    
    // QuestProcess
    public void LoadDailyStateData(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // quest.php with the user key: type 0 reads daily state, and SendDailyReward uses type 1
        // with data.uid.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("quest.php", message.ToJson(), complete, null));
    }
    
    public void SendDailyReward(int uid, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "1";
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        message["data"]["uid"] = uid;
        
        StartCoroutine(sendProtocol("quest.php", message.ToJson(), complete, null));
    }

    // JackpotProcess
    public void LoadJackpotResetTime(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // jackpot.php type 2 with the user key.
        message["type"] = "2";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("jackpot.php", message.ToJson(), complete, null));
    }

    // AttendanceProcess
    public void LoadAttendanceData(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // attendance.php type 0 reads state with the user key.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("attendance.php", message.ToJson(), complete, null));
    }
    
    public void SendAttendanceData(bool isAttendWeek, int weekIndex, int weekTime, bool isAttendMonth, int monthIndex, int monthTime, Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "1";
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        
        // Two parallel blocks, attendance7 from the week arguments and attendance28 from the month
        // ones, each with isAttend, idx and time; both are sent whatever the flags are.
        message["data"]["attendance7"] = new JsonData();
        message["data"]["attendance7"]["isAttend"] = isAttendWeek;
        message["data"]["attendance7"]["idx"] = weekIndex;
        message["data"]["attendance7"]["time"] = weekTime;
        
        message["data"]["attendance28"] = new JsonData();
        message["data"]["attendance28"]["isAttend"] = isAttendMonth;
        message["data"]["attendance28"]["idx"] = monthIndex;
        message["data"]["attendance28"]["time"] = monthTime;
        
        StartCoroutine(sendProtocol("attendance.php", message.ToJson(), complete, null));
    }

    // Coin re filling Process
    public void sendUpdateRefillCount(int addCount, Action<JsonData> complete)
    {
        var message = new JsonData();

        // recharge.php with the user key: type 0 here with data.add, 1 sendReciveCoinReward, 2
        // GetTimeRewardTable, 3 sendReciveMegaReward, 4 getCanReciveTime.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        message["data"]["add"] = addCount;
        
        StartCoroutine(sendProtocol("recharge.php", message.ToJson(), complete, null));
    }

    public void sendReciveCoinReward(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "1";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("recharge.php", message.ToJson(), complete, null));
    }

    public void GetTimeRewardTable(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "2";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("recharge.php", message.ToJson(), complete, null));
    }

    public void sendReciveMegaReward(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "3";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("recharge.php", message.ToJson(), complete, null));
    }

    public void getCanReciveTime(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        message["type"] = "4";
        message["key"] = UserData.instance.mUserKey;
        
        StartCoroutine(sendProtocol("recharge.php", message.ToJson(), complete, null));
    }

    // Hint Process
    public void sendUpdateHintCount(Action<JsonData> complete)
    {
        var message = new JsonData();
        
        // hint.php type 0 always sends add as 1; there is no count parameter.
        message["type"] = "0";
        message["key"] = UserData.instance.mUserKey;
        
        message["data"] = new JsonData();
        message["data"]["add"] = 1;
        
        StartCoroutine(sendProtocol("hint.php", message.ToJson(), complete, null));
    }

    // Get Share Url
    public string getRequestStoreTossPageURL()
    {
        // Builds a URL instead of sending a request, following the same test-or-live switch as
        // every encrypted endpoint.
        return getServerURL() + "share.php"; 
    }
}
