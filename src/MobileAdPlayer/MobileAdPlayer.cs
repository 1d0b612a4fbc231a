/*
 * Drives a reward-ad button that counts down until the next ad may be watched and then switches to
 * an active look. Update polls about once per server second and works out the wait from the last
 * watch time and AD_INTERVAL. It calls setState(true) when the wait ends or when no interval is
 * set. setState picks the look and reads the reward count from the class reward table. Start first
 * puts the button into its waiting state.
 */
using UnityEngine;
using System.Collections;

namespace MobileAdPlayer
{
    public class MobileAdPlayer : MonoBehaviour
    {
        private UILabel label_time;
        private UILabel label_reward;
        private GameObject sprite_free;
        private GameObject sprite_cover;
        private GameObject sprite_reward;
        private UISprite sprite_background;

        int m_ToRemoveComponentIndex = -1;
        private UIButton m_PlayBtn;

        // AD show hook
        private double m_ADShowTime;
        private bool m_bRewardServerOK = false;
        private bool m_bShowADOK = false;
        private bool m_isLoaded = false;

        int rewardCount = 0;
        private bool m_isError = false;

        private bool m_adAvaile = false;

        void Awake()
        {
            this.m_PlayBtn = this.transform.GetComponent<UIButton>();
            this.label_time = this.transform.FindChild("contents/label_time").GetComponent<UILabel>();
            this.label_reward = this.transform.FindChild("contents/label_reward").GetComponent<UILabel>();
            this.sprite_free = this.transform.FindChild("contents/sprite_free").gameObject;
            this.sprite_cover = this.transform.FindChild("contents/sprite_cover").gameObject;
            this.sprite_reward = this.transform.FindChild("contents/sprite_reward").gameObject;
            this.sprite_background = this.transform.FindChild("contents/sprite_background").GetComponent<UISprite>();
        }

        void Start()
        {
            this.setState(false);
        }

        /// <summary>
        /// nextWachingTime limits Update to one pass per server second. Once canWatchingAd is true,
        /// the condition fails and Update stops touching the button.
        /// </summary>
        double nextWachingTime = 0;
        private bool canWatchingAd = false;
        void Update()
        {
            if (this.nextWachingTime < RootData.instance.ServerTime && this.canWatchingAd == false)
            {
                if (RootData.instance.AD_INTERVAL > 0)
                {
                    double remainTime = this.getRemainTime();
                    // The cast binds before the division, so 125 seconds left gives 125/60 = 2 for
                    // minutes and 125%60 = 5 for seconds.
                    this.label_time.text = UtilString.ZeroNumberFormat((int)remainTime / 60) + ":" + UtilString.ZeroNumberFormat((int)remainTime % 60);
                    if (remainTime <= 0)
                    {
                        // At zero or below, the label is pinned to 00:00 so a negative remainder
                        // is never shown.
                        this.label_time.text = "00:00";
                        setState(true);
                    }
                }
                else
                {
                    // With no interval configured, the button is made available at once.
                    setState(true);
                }
                this.nextWachingTime = RootData.instance.ServerTime + 1.0;
            }
        }

        private double getRemainTime()
        {
            // Seconds until the next ad. For example, a last watch at 1000 with an interval of 300
            // at server time 1200 leaves 100.
            return UserData.instance.adWatchingTime + RootData.instance.AD_INTERVAL - RootData.instance.ServerTime;
        }

        private void setState(bool flag)
        {
            this.canWatchingAd = flag;

            // The reward shown follows the player's class index and is read again on every state
            // change.
            ClassRewardTableData data = MgrTable.GetValue<ClassRewardTableData>("uid", UserData.instance.classIndex.ToString());
            this.rewardCount = data.count;
            this.label_reward.text = rewardCount.ToString();

            // Both flags are needed for the active look. If canWatchingAd is true but m_adAvaile
            // is false, the waiting look is shown and Update no longer re-runs, since
            // canWatchingAd stays set.
            if (this.canWatchingAd && m_adAvaile == true)
            {
                this.label_time.gameObject.SetActive(false);
                this.label_reward.gameObject.SetActive(true);
                this.sprite_free.SetActive(true);
                this.sprite_reward.SetActive(true);
                this.sprite_cover.SetActive(true);
                this.sprite_background.color = new Color(1.0f, 1.0f, 1.0f);

                this.m_PlayBtn.GetComponent<BoxCollider>().enabled = true;

                this.transform.FindChild("contents").gameObject.SetActive(true);

                this.sprite_cover.GetComponent<Animation>().Play("QuickButtonShow");
                // CrossFadeQueued waits for QuickButtonShow to finish, then fades into
                // QuickButtonActive over 0.5 seconds.
                this.sprite_cover.GetComponent<Animation>().CrossFadeQueued("QuickButtonActive", 0.5f);
            }
            else
            {
                if (RootData.instance.AD_INTERVAL > 0)
                {
                    this.label_time.gameObject.SetActive(true);
                    this.label_reward.gameObject.SetActive(false);
                    this.sprite_free.SetActive(false);
                    this.sprite_reward.SetActive(false);
                    this.sprite_cover.SetActive(false);
                    // The grey tint and the disabled BoxCollider below make the button both look
                    // and act inactive during the countdown.
                    this.sprite_background.color = new Color(0.57f, 0.57f, 0.57f);

                    this.m_PlayBtn.GetComponent<BoxCollider>().enabled = false;

                    this.transform.FindChild("contents").gameObject.SetActive(true);
                }
                else
                {
                    // With no interval there is no countdown to show, so the whole contents node
                    // is hidden.
                    this.transform.FindChild("contents").gameObject.SetActive(false);
                }
                // Pushes the next Update pass one second ahead.
                this.nextWachingTime = RootData.instance.ServerTime + 1.0;
            }
        }

        public void PlayAD()
        {
        }

        IEnumerator SwitchLamp()
        {
            Transform red = this.transform.FindChild("contents/LampRed");
            Transform blue = this.transform.FindChild("contents/LampBlue");
            red.gameObject.SetActive(true);
            blue.gameObject.SetActive(true);
            Vector3 pos = red.position;
            // Swaps the two lamp positions every half second for as long as the coroutine runs; it
            // has no exit of its own.
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                pos = red.position;
                red.position = blue.position;
                blue.position = pos;
            }
        }
    }
}
