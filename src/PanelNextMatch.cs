/*
 * Shows the post-race panel with a countdown to the next betting round and an optional Facebook
 * share. Show arms the countdown, and Update counts it down against Time.time. When it runs out,
 * Update notifies the root view to reinitialise betting. OnBack sends that notification at once,
 * first posting a feed story if sharing is ticked and the user is logged in. OnCheck toggles the
 * share choice.
 */
using UnityEngine;
using Facebook.Unity;
using Random = UnityEngine.Random;
using System;

public class PanelNextMatch : MonoBehaviour 
{
	/// <summary>
	/// Zero means no countdown is running, and Update skips all work while it holds zero.
	/// </summary>
	private float m_fEndTime;
	private UILabel m_CountDown;

	private long m_rewardMoney;

    private bool isFacebookShare = true;

    void Awake()
	{
		m_CountDown = transform.FindChild("CountDown").GetComponent<UILabel>();
		m_fEndTime = 0;
	}

	void Start () 
	{
	}

	public void setRewardMoney(long money)
	{
		m_rewardMoney = money;
	}

	void Update () 
	{
		if(m_fEndTime == 0)
			return;

        // In a tutorial race the countdown is never advanced, so leaving the panel depends on
        // OnBack.
        if (RootData.instance.m_CurrentRaceData.isTutorial)
        {
            return;
        }

		// Truncation toward zero makes every value between -1 and 1 read 0. So the label shows 0
		// for about two seconds, and the notification fires one second after m_fEndTime.
		int remainTime = (int)( m_fEndTime - Time.time );

		if(remainTime < 0)
		{
			// Resetting to zero stops this countdown from notifying again.
			m_fEndTime = 0;
			m_CountDown.text = "0";
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing, null);
		}
		else
        {
			m_CountDown.text = remainTime.ToString();
        }
	}

    public void Show(bool isWin)
    {
        if (RootData.instance.m_CurrentRaceData.isTutorial)
        {
            m_fEndTime = Time.time + 15;
        }
        else
        {
            m_fEndTime = Time.time + 30;
        }

        // 어쨌든 기본은 활성화 상태
        gameObject.SetActive(true);

        // 승패에 다른 결과 처리
        transform.FindChild("CountDown").gameObject.SetActive(!isWin);
        // A win hides the countdown and the button as well. The horse, win and reward sprites are
        // hidden in every case.
        transform.FindChild("Button").gameObject.SetActive(!isWin);
        transform.FindChild("sprite_horse").gameObject.SetActive(false);
        transform.FindChild("sprite_horse_focus").gameObject.SetActive(false);
        transform.FindChild("sprite_win").gameObject.SetActive(false);
        transform.FindChild("label_reward").gameObject.SetActive(false);
    }

	public void OnBack()
	{
        if (isFacebookShare)
        {
            if (Facebook.Unity.FB.IsLoggedIn == true)
            {
                string strSharePost = "";
                string strShareLink = "";

                string strPostTitle = StringTable.FACEBOOK_SHARE_TITLE;
                // The description is filled with the player's Facebook name and the amount passed
                // to setRewardMoney.
                string strPostDesc = string.Format(StringTable.FACEBOOK_SHARE_HORSE_DES, RootData.instance.m_myRankData.fb_name, m_rewardMoney.ToString());

                strSharePost = strPostDesc;
                strShareLink = ServerProcess.instance.getRequestStoreTossPageURL();

                WWWForm wwwForm = null;

                wwwForm = new WWWForm();
                wwwForm.AddField("id", UserData.instance.FacebookId);
                wwwForm.AddField("message", strSharePost);
                wwwForm.AddField("link", strShareLink);

                // The post is asynchronous. The notification below runs without waiting for
                // CallbackShareACtion.
                Facebook.Unity.FB.API("/feed", Facebook.Unity.HttpMethod.POST, CallbackShareACtion, wwwForm);
            }

        }
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing, null);
	}

    void CallbackShareACtion(IGraphResult result)
    {
        if (GameDebug.LOG)
        {
            Debug.Log("#FACEBOOK UserData CallbackFriendData " + result.RawResult);
        }
    }

    public void OnCheck()
    {
         if (isFacebookShare)
        {
            // The check and uncheck sprites are swapped to mirror the flag, which starts out true.
            isFacebookShare = false;
            transform.FindChild("Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(false);
            transform.FindChild("Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(true);
        }
        else
        {
            isFacebookShare = true;
            transform.FindChild("Toggle/background/check").GetComponent<UISprite>().gameObject.SetActive(true);
            transform.FindChild("Toggle/background/uncheck").GetComponent<UISprite>().gameObject.SetActive(false);
        }
    }
}
