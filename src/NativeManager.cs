/*
 * Bridges Unity to the Android activity. One persistent instance holds the current activity and
 * forwards language, locale, billing and push requests to Java methods by name. Purchase and price
 * requests store their callbacks in static fields and return at once. The On handlers later pass
 * the reply string to those callbacks, and RegisterAndroidDevice stores the push token in
 * RootData.
 */
using UnityEngine;
using System;

public class NativeManager : MonoBehaviour
{
    private static NativeManager m_instance = null;

    public AndroidJavaObject activity;

    /// <summary>
    /// Reuses a NativeManager already in the scene, otherwise creates a GameObject for one, so
    /// callers always get an instance.
    /// </summary>
    public static NativeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(NativeManager)) as NativeManager;
            }

            if (m_instance == null)
            {
                GameObject obj = new GameObject("NativeManager");
                m_instance = obj.AddComponent(typeof(NativeManager)) as NativeManager;
            }
            return m_instance;
        }
    }

    void Awake()
    {
        // Keeps the object, and with it the cached activity, alive across scene loads.
        DontDestroyOnLoad(this);

        // Needs the Android player. UnityPlayer.currentActivity is the object that every later
        // Call runs against.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public string GetMemoryInfo()
    {
        return this.activity.Call<string>("getMemoryInfo");
    }

    public string GetSignString()
    {
        return this.activity.Call<string>("getSignString");
    }

    public string GetContryCode()
    {
        return this.activity.Call<string>("getContryCode");
    }

    ////////////////////////////////////////////////////////
    // 시스템 언어 셋팅
    ////////////////////////////////////////////////////////
    public void SetLanguage()
    {
        UserData.instance.mLanguage = this.activity.Call<string>("getLanguage");
    }

    ////////////////////////////////////////////////////////
    // 시스템 지역정보 셋팅
    ////////////////////////////////////////////////////////
    public void SetLocale()
    {
        UserData.instance.mLocale = this.activity.Call<string>("getLocale");
    }

    public void SetToken()
    {
    }

    public void SetDeviceUUid()
    {
    }

    public void SetLocalNotification(string message, int timeCount)
    {
        Debug.Log("SetLocalNotification : message : " + message + " timeCount : " + timeCount);
    }

    #region IAP

    public void PurchaseItemInfo(string product, Action<string> success)
    {
        if (GameDebug.BILLING_LOG)
        {
            Debug.Log("##### NativeManager PurchaseItemInfo:" + product);
        }

        Debug.Log("PurchaseItemInfo: " + product);
        // Only the latest price callback is kept. OnPurchaseItemInfo invokes it when the reply
        // arrives.
        NativeManager.getLocalPriceSuccess = success;

        this.activity.Call("purchaseItemInfo", product);
    }

    public void InitializeAndroidPurchase(string key)
    {
        if (GameDebug.BILLING_LOG)
        {
            Debug.Log("##### NativeManager InitializeAndroidPurchase");
        }

        this.activity.Call("createIap", key);
    }

    /// <summary>
    /// Only one pending callback of each kind is kept. A new request replaces the previous one, and
    /// a reply that arrives before any request finds a null delegate and throws.
    /// </summary>
    private static Action<string> purchaseSuccess, purchaseError;
    private static Action<string> getLocalPriceSuccess;

    public void Purchase(string product, Action<string> success, Action<string> error)
    {
        purchaseSuccess = success;
        purchaseError = error;

        this.activity.Call("purchaseItemImp", product);
    }

    public void OnItemPurchaseComplete(string data)
    {
        if (GameDebug.BILLING_LOG)
        {
            Debug.Log("##### NativeManager OnItemPurchaseComplete: " + data);
        }

        // This is the success delegate from the most recent Purchase call.
        purchaseSuccess(data);
    }

    public void OnItemPurchaseError(string error)
    {
        if (GameDebug.BILLING_LOG)
        {
            Debug.Log("##### NativeManager OnItemPurchaseError: " + error);
        }

        purchaseError(error);
    }

    public void OnPurchaseItemInfo(string data)
    {
        if (GameDebug.BILLING_LOG)
        {
            Debug.Log("##### NativeManager OnPurchaseItemInfo: " + data);
        }

        getLocalPriceSuccess(data);
    }

    #endregion

    #region GCM

    public void RegisterNotifications()
    {
        Debug.Log("NativeManager RegisterNotifications: " + GameDebug.GCM_SERVICE_SENDER_ID);

        // The sender id goes to the Java side and no token is returned here. RegisterAndroidDevice
        // is the method that stores one.
        this.activity.Call("RegisterDevice", GameDebug.GCM_SERVICE_SENDER_ID);
    }

    public void RegisterAndroidDevice(string deviceToken)
    {
        // The token is stored in RootData before logging, so other code reads it from there.
        RootData.instance.m_deviceToken = deviceToken;
        Debug.Log("NativeManager RegisterAndroidDevice: " + deviceToken);

        if (GameDebug.LOG)
        {
            Debug.Log("########## Android push device token: " + deviceToken);
        }
    }

    #endregion
}
