/*
 * Drives a modal roulette popup with two machines, a coupon machine bet with tickets and a cash
 * machine bet with cash, and only one of them is shown at a time. OnInit looks up the child
 * objects and derives the mega-win threshold from the cash roulette table. OnEnter gives each
 * machine its state-refresh callback, switches to the coupon machine and hides the reward overlay.
 * Spin handlers disable their button and pass the current bet to a machine; PlayRewardAnimation
 * runs the tiered win overlay, and CloseRewardPopup can post to the Facebook feed, re-clamps the
 * coupon bet and hides the overlay again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FrameModalRoullet : FrameBase
{
    private RoulletMachine MachineCoupon;
    private RoulletMachine MachineCash;

    private GameObject panelCouponControl, panelCashConrol;
    private UISprite panelBackground;
    private GameObject collectButton;

    private UISpriteAnimation animation_win_light;
    private UISprite sprite_win_word;
    private DynamicLabel label_win_reward;

    /// <summary>
    /// Largest amount among the first RoulletDefine.CELL_COUNT cash roulette table rows, set in
    /// OnInit; rewards at or above it count as a mega win.
    /// </summary>
    private long m_megaWinAmt;
    /// <summary>
    /// Fraction of m_megaWinAmt that separates a big win from a normal one, e.g. 0.25 of 1000 gives
    /// 250.
    /// </summary>
    private float m_bigWinRate = 0.25f;

    /// <summary>
    /// Ticket bet for the coupon machine; change it only through setCouponBetCount so the machine's
    /// reward preview and the count label stay in step.
    /// </summary>
    private int couponBetCount = 0;
    /// <summary>
    /// Cash bet; nothing in this class changes it from 1, so the cash spin always stakes this one
    /// unit.
    /// </summary>
    private int cashBetCount = 1;
    /// <summary>
    /// Which machine showMachine last brought forward: 0 for coupon, 1 for cash, -1 before the
    /// first call so that first call always tweens.
    /// </summary>
    private int currentType = -1;
    public long m_rewardMoney;

    /// <summary>
    /// Bounds and step for the coupon bet buttons; the increase handler also caps the bet at the
    /// player's ticket count.
    /// </summary>
    private int MIN_BET = 1;
    private int MAX_BET = 100;
    private int BET_UNIT = 1;

    public bool isFacebookShare = true;

    List<RoulletMachine> m_listRoulletMachine = new List<RoulletMachine>();

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Caches child components by fixed hierarchy paths, so renaming a child in the prefab breaks
    /// these FindChild lookups. The coupon machine is initialised with true and the cash machine
    /// with false.
    /// </summary>
    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.ModalRoullet;
        m_Type = FRAME_TYPE.Modal;

        MachineCoupon = transform.FindChild("RoulletMachineFree").GetComponent<RoulletMachine>();
        MachineCash = transform.FindChild("RoulletMachineCash").GetComponent<RoulletMachine>();

        panelCouponControl = transform.FindChild("PanelCouponControl").gameObject;
        panelCashConrol = transform.FindChild("PanelCashControl").gameObject;
        panelBackground = transform.FindChild("background/sprite").GetComponent<UISprite>();

        MachineCoupon.Init(true);
        MachineCash.Init(false);

        // Reads the first CELL_COUNT rows, so the table must hold at least that many or the
        // indexer throws.
        List<CashRoulletTableData> list = MgrTable.GetList<CashRoulletTableData>();
        m_megaWinAmt = 0;
        for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
        {
            m_megaWinAmt = list[i].amount > m_megaWinAmt ? list[i].amount : m_megaWinAmt;
        }

        animation_win_light = transform.FindChild("AnimationManager/sprite_animation_win_light").GetComponent<UISpriteAnimation>();
        sprite_win_word = transform.FindChild("AnimationManager/sprite_win_word").GetComponent<UISprite>();
        label_win_reward = transform.FindChild("AnimationManager/label_win_reward").GetComponent<DynamicLabel>();
        collectButton = transform.FindChild("AnimationManager/button_collect").gameObject;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // The share toggle is shown only to a Facebook user and starts checked; a user who is not
        // logged in gets sharing turned off.
        if(!Facebook.Unity.FB.IsLoggedIn)
        {
            isFacebookShare = false;
            this.transform.FindChild("AnimationManager/Toggle").gameObject.SetActive(false);
        }
        else
        {
            isFacebookShare = true;
            this.transform.FindChild("AnimationManager/Toggle").gameObject.SetActive(true);
            this.transform.FindChild("AnimationManager/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(true);
            this.transform.FindChild("AnimationManager/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(false);

        }

        // Hands each machine the method that refreshes this frame's controls for it.
        MachineCoupon.Enter(UpdateCouponState);
        MachineCash.Enter(UpdateCashState);

        InitCouponState();

        // currentType is not reset when the frame leaves, so re-entering with the coupon machine
        // already selected skips the slide tween.
        showMachine(0);

        // Hides the win overlay left over from a previous visit.
        hide();

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

    /// <summary>
    /// Collect handler for the win overlay. It posts to the feed only when the share box is checked
    /// and the user is still logged in.
    /// </summary>
    public void CloseRewardPopup()
    {
        if (isFacebookShare && Facebook.Unity.FB.IsLoggedIn)
        {
            string caption = StringTable.FACEBOOK_SHARE_TITLE;
            string description = string.Format(StringTable.FACEBOOK_SHARE_ROULLET_DES, RootData.instance.m_myRankData.fb_name, m_rewardMoney.ToString());

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("id", UserData.instance.FacebookId);
            wwwForm.AddField("message", description);
            wwwForm.AddField("link", ServerProcess.instance.getRequestStoreTossPageURL());
            Facebook.Unity.FB.API("/feed", Facebook.Unity.HttpMethod.POST, CallbackShareACtion, wwwForm);
            Debug.Log("Share id: " + UserData.instance.FacebookId);
            Debug.Log("Share URL: " + ServerProcess.instance.getRequestStoreTossPageURL());
        }
        // The spin may have used tickets, so the bet is clamped again to at most 100 and at most
        // the tickets held.
        setCouponBetCount(Mathf.Min(MAX_BET, UserData.instance.m_ticket));
        hide();
        m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null, null);
        m_Root.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.NONE, null);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }


    void CallbackShareACtion(Facebook.Unity.IGraphResult result)
    {
        if (GameDebug.LOG)
            Debug.Log("#FACEBOOK UserData CallbackShareAction " + result.RawResult);
    }


    /// <summary>
    /// Turns off the overlay root and each of its parts, so the next delayAnimation starts with
    /// every part hidden and reveals them one by one.
    /// </summary>
    void hide()
    {
        transform.FindChild("AnimationManager").gameObject.SetActive(false);
        collectButton.SetActive(false);
        animation_win_light.gameObject.SetActive(false);
        sprite_win_word.gameObject.SetActive(false);
        label_win_reward.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates the frame's own object and tells the root view to run its class-up effect.
    /// </summary>
    public override void OnLeave()
    {
        base.OnLeave();

        gameObject.SetActive(false);

        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp, null, null);
    }

    public void OnClose()
    {
        m_Root.DetachFrame(FRAME_NAME.ModalRoullet);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

    /// <summary>
    /// Stores the amount for the share message in CloseRewardPopup, then runs the overlay as a
    /// coroutine.
    /// </summary>
    public void PlayRewardAnimation(long rewardMoney)
    {
        m_rewardMoney = rewardMoney;

        StartCoroutine(delayAnimation(rewardMoney));
    }


    /// <summary>
    /// Picks a win tier from the amount, shows the word with a bounce and a light, counts the label
    /// up, then shows the collect button and blinks the label. Example with m_megaWinAmt 1000: 1000
    /// or more is tier 2, 250 to 999 is tier 1, and less than 250 is tier 0.
    /// </summary>
    IEnumerator delayAnimation(long rewardMoney)
    {
        this.transform.FindChild("AnimationManager").gameObject.SetActive(true);

        int winType = 0;
        if (rewardMoney >= m_megaWinAmt)
        {
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_3, SoundLayer.Popup);
            winType = 2;
        }
        else if (rewardMoney >= m_megaWinAmt * m_bigWinRate)
        {
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_2, SoundLayer.Popup);
            winType = 1;
        }
        else
        {
            // The normal tier plays its coin burst now; the higher tiers play a larger burst after
            // the 0.3 second delay below.
            EffectCoinManager.instance.Play(this.transform.FindChild("AnimationManager").transform, 2, 5, 5, 0.1f);
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_0, SoundLayer.Popup);
        }

        sprite_win_word.MakePixelPerfect();

        // Starts from zero scale so the tween grows the word to full size.
        sprite_win_word.transform.localScale = new Vector3(0, 0, 0);
        TweenScale.Begin(sprite_win_word.gameObject, 0.5f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.BounceIn;

        sprite_win_word.gameObject.SetActive(true);
        animation_win_light.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        label_win_reward.gameObject.SetActive(true);
        // Higher tiers count up for longer: 0.5, 1.5 or 2.0 seconds.
        if (winType == 0)
        {
            label_win_reward.SetValue(0, rewardMoney, 0.5f);
        }
        else if (winType == 1)
        {
            EffectCoinManager.instance.Play(this.transform.FindChild("AnimationManager").transform, 2, 10, 10, 0.1f);
            label_win_reward.SetValue(0, rewardMoney, 1.5f);

        }
        else if (winType == 2)
        {
            EffectCoinManager.instance.Play(this.transform.FindChild("AnimationManager").transform, 2, 15, 20, 0.1f);
            label_win_reward.SetValue(0, rewardMoney, 2.0f);
        }

        // Waits until the count-up ends, then writes the exact comma-formatted amount so the label
        // ends on the real value.
        yield return new WaitForSeconds(label_win_reward.GetDestTime());

        label_win_reward.label.text = "$" + UtilString.CommaFormat(rewardMoney.ToString());

        collectButton.SetActive(true);

        // Blinks the label off and on three times, 0.5 seconds each step, while the collect button
        // is already usable.
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        label_win_reward.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Refuses to spin with no tickets, and lowers the bet to the tickets held before spinning.
    /// </summary>
    public void OnClickCouponSpin()
    {
        if (UserData.instance.m_ticket <= 0)
        {
            m_Root.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_TICKET, AlertButtonType.OK);
            return;
        }
        if (UserData.instance.m_ticket < couponBetCount)
        {
            setCouponBetCount(UserData.instance.m_ticket);
        }
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);

        // Disables the spin button before spinning; only UpdateCouponState and InitCouponState
        // enable it again, from the ticket count.
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().enabled = false;
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

        MachineCoupon.OnSpin(couponBetCount);
    }

    public void OnClickCashSpin()
    {

        // If the player lacks the cash for the bet, shows an OK/Cancel alert whose OK opens the
        // shop menu.
        if (UserData.instance.mCash < cashBetCount)
        {
            System.Action okProcess = () =>
            {
                m_Root.Notify(NOTIFICATION_TYPE.ShowMenu, MenuType.Shop);
            };

            m_Root.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_NOTENOUGH_CASH_DECIDE, AlertButtonType.OK_CANCEL, okProcess);
            return;
        }

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);

        panelCashConrol.transform.FindChild("BtnSpin").GetComponent<UIButton>().enabled = false;
        panelCashConrol.transform.FindChild("BtnSpin").GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

        MachineCash.OnSpin(cashBetCount);
    }

    /// <summary>
    /// Lowers the bet by one unit. If that would reach MIN_BET or less, the bet becomes MIN_BET, or
    /// the ticket count if smaller (0 with no tickets). Otherwise integer division snaps it down to
    /// a multiple of BET_UNIT, e.g. 5 becomes 4.
    /// </summary>
    public void OnClickCouponDec()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_BET_CHANGE, SoundLayer.Popup);

        if (couponBetCount - BET_UNIT <= MIN_BET)
            setCouponBetCount(Mathf.Min(MIN_BET, UserData.instance.m_ticket));
        else
            setCouponBetCount(BET_UNIT * ((couponBetCount - BET_UNIT) / BET_UNIT));
    }

    /// <summary>
    /// Raises the bet by one unit, capped first at MAX_BET and then at the ticket count. With 3
    /// tickets and a bet of 3 it stays 3; with a bet of 100 it stays 100.
    /// </summary>
    public void OnClickCouponInc()
    {

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_BET_CHANGE, SoundLayer.Popup);

        if (couponBetCount + BET_UNIT > MAX_BET)
            setCouponBetCount(MAX_BET);
        else if (couponBetCount + BET_UNIT > UserData.instance.m_ticket)
            setCouponBetCount(UserData.instance.m_ticket);
        else
            setCouponBetCount(BET_UNIT * ((couponBetCount + BET_UNIT) / BET_UNIT));
    }

    public void OnClickCouponTab()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);

        InitCouponState();
        showMachine(0);
    }

    public void OnClickCashTab()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);

        InitCashState();
        showMachine(1);
    }

    /// <summary>
    /// Does nothing if the requested machine is already in front. Otherwise, over 0.3 seconds, the
    /// chosen machine fades in at x -400 and the other fades out and slides to x -1400.
    /// </summary>
    void showMachine(int type)
    {
        if (currentType == type)
            return;

        if (type == 0)
        {
            TweenAlpha.Begin(MachineCoupon.gameObject, 0.3f, 1.0f);
            TweenAlpha.Begin(MachineCash.gameObject, 0.3f, 0.0f);

            TweenPosition.Begin(MachineCoupon.gameObject, 0.3f, new Vector3(-400, 0, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(MachineCash.gameObject, 0.3f, new Vector3(-1400, 0, 0)).method = UITweener.Method.EaseOut;


        }
        else
        {
            TweenAlpha.Begin(MachineCoupon.gameObject, 0.3f, 0.0f);
            TweenAlpha.Begin(MachineCash.gameObject, 0.3f, 1.0f);

            TweenPosition.Begin(MachineCoupon.gameObject, 0.3f, new Vector3(-1400, 0, 0)).method = UITweener.Method.EaseOut;
            TweenPosition.Begin(MachineCash.gameObject, 0.3f, new Vector3(-400, 0, 0)).method = UITweener.Method.EaseOut;

        }

        currentType = type;

    }

    /// <summary>
    /// Single place that sets the coupon bet; it updates the machine's free reward preview and the
    /// count label together.
    /// </summary>
    void setCouponBetCount(int value)
    {
        couponBetCount = value;
        MachineCoupon.UpdateFreeRewardAmt(value);
        panelCouponControl.transform.FindChild("label_count").GetComponent<UILabel>().text = couponBetCount.ToString();
    }

    /// <summary>
    /// Callback given to the coupon machine in OnEnter. Unlike InitCouponState it leaves the bet
    /// count unchanged.
    /// </summary>
    void UpdateCouponState()
    {
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().state = UserData.instance.m_ticket > 0 ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().enabled = UserData.instance.m_ticket > 0;
        panelBackground.spriteName = "[DV]roullet(2)-12_board_1-coupon";
        panelCouponControl.gameObject.SetActive(true);
        panelCashConrol.gameObject.SetActive(false);

        // Puts the coupon machine's panel two above this frame and the cash machine's panel one
        // above, so the coupon machine draws on top.
        MachineCoupon.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 2;
        MachineCash.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 1;
    }

    /// <summary>
    /// Used when entering and on the coupon tab: sets the spin button from the ticket count, resets
    /// the bet to min(100, tickets) and brings the coupon controls and background forward.
    /// </summary>
    void InitCouponState()
    {
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().state = UserData.instance.m_ticket > 0 ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        panelCouponControl.transform.FindChild("BtnSpin").GetComponent<UIButton>().enabled = UserData.instance.m_ticket > 0;
        setCouponBetCount(Mathf.Min(MAX_BET, UserData.instance.m_ticket));
        panelBackground.spriteName = "[DV]roullet(2)-12_board_1-coupon";
        panelCouponControl.gameObject.SetActive(true);
        panelCashConrol.gameObject.SetActive(false);

        MachineCoupon.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 2;
        MachineCash.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 1;
    }
    /// <summary>
    /// Shows the cash controls and background and lifts the cash machine's panel above the coupon
    /// one. The label ends up showing the smaller of the bet and the cash held.
    /// </summary>
    void InitCashState()
    {
        panelCashConrol.transform.FindChild("label_count").GetComponent<UILabel>().text = cashBetCount.ToString();
        panelBackground.spriteName = "[DV]roullet(2)-12_board_2-cash";
        panelCouponControl.gameObject.SetActive(false);
        panelCashConrol.gameObject.SetActive(true);

        panelCashConrol.transform.FindChild("label_count").GetComponent<UILabel>().text = Mathf.Min(cashBetCount, UserData.instance.mCash).ToString();

        MachineCoupon.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 1;
        MachineCash.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 2;
    }

    /// <summary>
    /// Callback given to the cash machine in OnEnter; it repeats InitCashState.
    /// </summary>
    void UpdateCashState()
    {
        panelCashConrol.transform.FindChild("label_count").GetComponent<UILabel>().text = cashBetCount.ToString();
        panelBackground.spriteName = "[DV]roullet(2)-12_board_2-cash";
        panelCouponControl.gameObject.SetActive(false);
        panelCashConrol.gameObject.SetActive(true);

        panelCashConrol.transform.FindChild("label_count").GetComponent<UILabel>().text = Mathf.Min(cashBetCount, UserData.instance.mCash).ToString();

        MachineCoupon.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 1;
        MachineCash.GetComponent<UIPanel>().depth = this.transform.GetComponent<UIPanel>().depth + 2;
    }

    /// <summary>
    /// Flips the share flag and swaps the check and uncheck sprites to match; CloseRewardPopup
    /// reads the flag.
    /// </summary>
    public void OnCheckShareButton()
    {
        if (isFacebookShare)
        {
            isFacebookShare = false;
            this.transform.FindChild("AnimationManager/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(false);
            this.transform.FindChild("AnimationManager/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(true);

        }
        else
        {
            isFacebookShare = true;
            this.transform.FindChild("AnimationManager/Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(true);
            this.transform.FindChild("AnimationManager/Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(false);

        }
    }
}
