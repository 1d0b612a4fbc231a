/*
 * Timed bonus popup that multiplies a base reward by the player's VIP factor, counts it up on a
 * label and pays it out on collect. SetReward must be called to set the amount and start the
 * count-up, and SetCallback to give the action run after collecting. OnEnter starts a 10 second
 * timer that collects automatically if the player has not. Collecting can post to the Facebook
 * feed, credits the money, closes the frame and invokes the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrameModalTimeReward : FrameBase
{
    DynamicLabel label_reward;
    System.Action callback;

    int reward;
    /// <summary>
    /// Set by OnClickCollect so autoClose does not collect a second time.
    /// </summary>
    bool isCollect = false;

    public bool isFacebookShare = true;

    void Awake()
    {
        label_reward = transform.FindChild("contents/label_win_reward").GetComponent<DynamicLabel>();
    }

    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.ModalTimeReward;
        m_Type = FRAME_TYPE.Modal;
    }

    /// <summary>
    /// Shows the share toggle, checked, only when a Facebook user is logged in, then starts the
    /// auto-close timer by name.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();

        if(!Facebook.Unity.FB.IsLoggedIn)
        {
            isFacebookShare = false;
            this.transform.FindChild("contents/Toggle").gameObject.SetActive(false);
        }
        else
        {
            isFacebookShare = true;
            this.transform.FindChild("contents/Toggle").gameObject.SetActive(true);
            this.transform.FindChild("contents/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(true);
            this.transform.FindChild("contents/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(false);

        }


        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_LEVEL_UP);

        gameObject.SetActive(true);
        StartCoroutine("autoClose");
    }

    /// <summary>
    /// Collects on the player's behalf after 10 seconds if the collect button has not been used.
    /// </summary>
    IEnumerator autoClose()
    {
        yield return new WaitForSeconds(10f);
        if (!isCollect)
            OnClickCollect();
        yield return null;
    }

    /// <summary>
    /// Overridden with an empty body, so the base Escape behaviour does not run for this frame.
    /// </summary>
    public override void Escape()
    {
    }
    
    /// <summary>
    /// Stores the VIP-scaled amount, truncated to int, e.g. 1000 with a factor of 2 gives 2000. The
    /// base amount and "x" plus the factor go on separate labels.
    /// </summary>
    public void SetReward(int _reward)
    {
        reward = (int)(_reward * UserData.instance.MyVipLevelTableData.type3);
        transform.FindChild("contents/label_reward_coin").GetComponent<UILabel>().text = _reward.ToString();
        transform.FindChild("contents/label_vip_bonus").GetComponent<UILabel>().text = "x" + UserData.instance.MyVipLevelTableData.type3;
        StartCoroutine("rewardAnimation");
    }

    public void SetCallback(System.Action _callback)
    { 
        callback = _callback;
    }

    /// <summary>
    /// Works even if the count-up is still running: it stops the coin effect and the label, writes
    /// the final amount, credits it and closes. callback must be set first, because Invoke on a
    /// null delegate throws.
    /// </summary>
    public void OnClickCollect()
    {
        if(isFacebookShare && Facebook.Unity.FB.IsLoggedIn)
        {
            string caption = StringTable.FACEBOOK_SHARE_TITLE;
            string description = string.Format(StringTable.FACEBOOK_SHARE_BONUS_DES, RootData.instance.m_myRankData.fb_name, reward.ToString());

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("id", UserData.instance.FacebookId);
            wwwForm.AddField("message", description);
            wwwForm.AddField("link", ServerProcess.instance.getRequestStoreTossPageURL());
            Facebook.Unity.FB.API("/feed", Facebook.Unity.HttpMethod.POST, CallbackShareACtion, wwwForm);
        }

        isCollect = true;

        EffectCoinManager.instance.Stop();
        label_reward.Stop();
        label_reward.label.text = "$" + UtilString.CommaFormat(reward.ToString());
        // Passes reward to UserData.SetMoney before the UpdateUserInfo notification.
        UserData.instance.SetMoney(reward);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
        m_Root.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.NONE);      
        m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
        m_Root.DetachFrame(m_Name);
        callback.Invoke();
    }

    void CallbackShareACtion(Facebook.Unity.IGraphResult result)
    {
        if (GameDebug.LOG)
            Debug.Log("#FACEBOOK UserData CallbackShareAction " + result.RawResult);
    }

    /// <summary>
    /// Only type 1 does anything: it sets the contents scale a hair above 1 and plays a coin effect
    /// on the contents.
    /// </summary>
    void onAnimationEvent(int type)
    {
        if(type == 1)
        {
            transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
            EffectCoinManager.instance.Play2(transform.FindChild("contents"), 0, 33, 3, 0.05f);
        }
    }

    /// <summary>
    /// Counts the label from 0 to the reward over 1 second, then replaces it with the exact
    /// comma-formatted amount.
    /// </summary>
    IEnumerator rewardAnimation()
    {
        label_reward.SetValue(0, reward, 1f);
        yield return new WaitForSeconds(label_reward.GetDestTime());
        label_reward.label.text = "$" + UtilString.CommaFormat(reward.ToString());
    }

    /// <summary>
    /// Flips the share flag and swaps the check and uncheck sprites; OnClickCollect reads the flag.
    /// </summary>
    public void OnCheckShareButton()
    {
        if(isFacebookShare)
        {
            isFacebookShare = false;
            this.transform.FindChild("contents/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(false);
            this.transform.FindChild("contents/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(true);
        
        }
        else
        {
            isFacebookShare = true;
            this.transform.FindChild("contents/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(true);
            this.transform.FindChild("contents/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(false);
        
        }
    }

}
