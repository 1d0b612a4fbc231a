/*
 * Shows a modal that promotes a product package, with a sale countdown, a downloaded promotion
 * image, and close and buy actions. setData stores the close callback and reads the sale end time
 * from RootData's shared package data. It then starts the countdown that Update redraws every
 * frame against server time, and requests the image. When the image arrives, the frame is resized
 * to fit it. Closing and a successful purchase both detach the frame and then invoke the stored
 * callback, so setData must run before either of them.
 */
using UnityEngine;
using System;

public class FrameModalProductPackage : FrameBase {
    UISprite sprite_border = null;
    UISprite sprite_background = null;

    UILabel label_liveSeconds_0 = null;
    UILabel label_liveSeconds_1 = null;
    UILabel label_liveSeconds_2 = null;
    UILabel label_liveSeconds_3 = null;

    Action m_callback = null;
    
    /// <summary>
    /// Gates the countdown in Update. setData sets it, and it is cleared once the remaining time
    /// reaches zero.
    /// </summary>
    bool isLiveSeconds = false;
    /// <summary>
    /// Sale end time from the package data. Update subtracts ServerTime from it and treats the
    /// difference as seconds.
    /// </summary>
    double endTime = 0;
    
    void Awake() {
        sprite_border = transform.Find("contents/sprite_border").GetComponent<UISprite>();
        sprite_background = transform.Find("contents/sprite_background").GetComponent<UISprite>();
        
        label_liveSeconds_0 = transform.Find("liveSeconds/label_0").GetComponent<UILabel>();
        label_liveSeconds_1 = transform.Find("liveSeconds/label_1").GetComponent<UILabel>();
        label_liveSeconds_2 = transform.Find("liveSeconds/label_2").GetComponent<UILabel>();
        label_liveSeconds_3 = transform.Find("liveSeconds/label_3").GetComponent<UILabel>();
    }
    
    void Update() {
        if (isLiveSeconds) {
            // The fraction is truncated. For example, 93784.7 becomes 93784, which splits into 1
            // day, 2 hours (7384 / 3600), 3 minutes (184 / 60) and 4 seconds.
            int expiredSeconds = (int)(endTime - RootData.instance.ServerTime);
            if (expiredSeconds > 0) {
                // The day count is passed through ToString directly, unlike the three fields
                // below, which go through ZeroNumberFormat.
                label_liveSeconds_0.text = (expiredSeconds / (3600 * 24)).ToString();
                label_liveSeconds_1.text = UtilString.ZeroNumberFormat((expiredSeconds % (3600 * 24)) / 3600);
                label_liveSeconds_2.text = UtilString.ZeroNumberFormat((expiredSeconds % (3600 * 24)) % 3600 / 60);
                label_liveSeconds_3.text = UtilString.ZeroNumberFormat((expiredSeconds % (3600 * 24)) % 3600 % 60);
            } else {
                // At zero or less, the countdown stops, shows all zeros and turns red. setData
                // only sets isLiveSeconds again, so the red colour stays on later calls.
                isLiveSeconds = false;
                label_liveSeconds_0.text = "0";
                label_liveSeconds_1.text = "00";
                label_liveSeconds_2.text = "00";
                label_liveSeconds_3.text = "00";
                label_liveSeconds_0.color = new Color(1.0f, 0f, 0f);
                label_liveSeconds_1.color = new Color(1.0f, 0f, 0f);
                label_liveSeconds_2.color = new Color(1.0f, 0f, 0f);
                label_liveSeconds_3.color = new Color(1.0f, 0f, 0f);
            }
        }
    }
    
    ////////////////////////////////////////////////////////////////////////////
    // Public
    public override void OnInit(RootBase root) {
        base.OnInit(root);
        
        m_Name = FRAME_NAME.ModalProductPackage;
        m_Type = FRAME_TYPE.Modal;
    }
    
    public override void Escape() {
        OnClickClose();
    }
    
    public override void OnEnter() {
        base.OnEnter();
        gameObject.SetActive(true);
        
        
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
        
        // Default dimensions, applied before the image loads. The cancel button sits at half the
        // background size (1468 / 2 = 734, 774 / 2 = 387).
        sprite_border.SetDimensions(1518, 824);
        sprite_background.SetDimensions(1468, 774);
        transform.Find("contents/button_cancel").transform.localPosition = new Vector3(734f, 387f, 1f);

        // Logs each opening, keyed by the package uid.
        GameLogManager.instance.log("package_open_uid_" + RootData.instance.m_productPackageData.uid, 1);
    }
    
    /// <summary>
    /// Must be called before closing or buying, because both of those invoke m_callback. It also
    /// arms the countdown and starts the image download.
    /// </summary>
    public void setData(Action callback) {
        m_callback = callback;
        UITexture texture_promotion = transform.Find("contents/button_confirm/texture").GetComponent<UITexture>();
        GameObject animation_loading = transform.Find("contents/animation_loading").gameObject;
        
        endTime = RootData.instance.m_productPackageData.saleEndTime;
        isLiveSeconds = true;
        
        // Runs when LoadTexture delivers the image. The background matches the texture, and the
        // border is 60 larger on each axis, so 30 per side. The cancel button moves to half the
        // width and height using integer division (801 becomes 400). The confirm button's collider
        // matches the image size.
        Action<Texture2D> getTextureCallback = (Texture2D texture) => {
            animation_loading.SetActive(false);            
            texture_promotion.mainTexture = texture;
            texture_promotion.MakePixelPerfect();
            
            sprite_border.SetDimensions(texture.width + 60, texture.height + 60);
            sprite_background.SetDimensions(texture.width, texture.height);
            transform.Find("contents/button_cancel").transform.localPosition = new Vector3(texture.width / 2, texture.height / 2, 1f);
            transform.Find("contents/button_confirm").GetComponent<BoxCollider>().size = new Vector3(texture.width, texture.height, 1f);
        };
        
        
        // The loading animation stays visible until the texture callback hides it.
        animation_loading.SetActive(true);
        string trimedUrl = RootData.instance.TrimUrlCacheKey(RootData.instance.m_productPackageData.imageUrl);
        // LoadTexture gets both the full URL and the trimmed form produced by TrimUrlCacheKey.
        ServerProcess.instance.LoadTexture(RootData.instance.m_productPackageData.imageUrl, trimedUrl, getTextureCallback);
    }
    
    public void OnClickClose() {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);

        // Detaches the frame first, then hands control back through the callback stored by
        // setData.
        m_Root.DetachFrame(m_Name);
        m_callback();
    }

    public void OnClickBuy() {
        // On success, this clears the billing flag and the loading screen, notifies the root view,
        // shows the rewards, and closes like OnClickClose.
        Action successCallback = () => {
            UserData.instance.isPurcasePackage = true;
            
            RootData.instance.m_isBillingProcess = false;
            RootData.instance.m_RootView.ShowLoading(false);
            
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.SetLobbyClassView);
            
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ADUIState);
            
            System.Collections.Generic.Dictionary<RewardType, int> rewardList = new System.Collections.Generic.Dictionary<RewardType, int>();
            // int.Parse throws on non-numeric text. Only positive counts become rewards, so
            // saleCoin "5000" with saleTicket "0" lists only GOLD.
            int coinCount = int.Parse(RootData.instance.m_productPackageData.saleCoin);
            int ticketCount = int.Parse(RootData.instance.m_productPackageData.saleTicket);
            if(coinCount > 0)
                rewardList.Add(RewardType.GOLD, coinCount);
            if(ticketCount > 0)
                rewardList.Add(RewardType.TICKET, ticketCount);
            RootData.instance.m_RootView.ShowAlertReward(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_SUCCESS, rewardList);
            
            m_Root.DetachFrame(m_Name);
            m_callback();
        };
        
        // On failure, the modal stays open and only an alert is shown.
        Action failCallback = () => {
            RootData.instance.m_isBillingProcess = false;
            RootData.instance.m_RootView.ShowLoading(false);
            
            RootData.instance.m_RootView.ShowAlert(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_FAIL, AlertButtonType.OK);
        };
        
        // The loading screen and billing flag are set before sending. Both callbacks clear them.
        RootData.instance.m_RootView.ShowLoading(true);
        RootData.instance.m_isBillingProcess = true;
        UserData.instance.SendPurchasePackage(RootData.instance.m_productPackageData, successCallback, failCallback);
    }
    
    /// <summary>
    /// Event 1 sets the contents scale to 1.001. Any other event type is ignored.
    /// </summary>
    void onAnimationEvent(int type) {
        switch(type) {
            case 1:
                transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
                break;
        }
    }
}
