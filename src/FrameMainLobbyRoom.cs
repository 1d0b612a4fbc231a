/*
 * Lobby screen: class selection, ranking lists and Facebook login. On enter it syncs money,
 * reloads ranking data if the ranking period is over, and then fills the view. Outside tutorial
 * scenes, Update counts down the ranking end time each frame. The rank tabs show global ranks,
 * friend ranks or invites, each in its own scroll view indexed by tab number. Facebook login runs
 * as a queue of steps in which each step starts an async call and passes NextProcess as its
 * completion, so the steps run strictly one after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
using Facebook.Unity;
 
using System;

public class FrameMainLobbyRoom : FrameBase 
{
    /// <summary>
    /// A button's index in this list is the class number used across the lobby.
    /// </summary>
    public List<ClassListItem> ClassButton = new List<ClassListItem>();
    public List<GameObject> RankButton = new List<GameObject>();
    /// <summary>
    /// Indexed by tab type 0–2, so it needs three entries.
    /// </summary>
    public List<RecycleScrollView> RankScrollView = new List<RecycleScrollView>();

    private UILabel label_rank_time;
 
	/// <summary>
	/// -2 matches no tab index, so the SetRankType(0) from refreshRankData passes the early-return
	/// check.
	/// </summary>
	private int m_currentScrollType = -2;
	private double serverDefaultTime = 0;
	
	/// <summary>
	/// Queue of pending login steps, taken from the front by NextProcess.
	/// </summary>
	private List<Action> m_listProcess = new List<Action>();
	
	public GameObject FacebookLoginButton;
	public UILabel EnterDescriptLabel;
	
	public List<UISprite> Background;

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.MainLobbyRoom;
		m_Type = FRAME_TYPE.Main;
		
		// Looked up once here; Update writes to this label every frame.
		label_rank_time = transform.FindChild("RankInfo/label_end_time").GetComponent<UILabel>();
	}

	public override void OnEnter()
	{
		base.OnEnter();

		// Runs after the money sync. If the ranking period has already ended, ranks are reloaded
		// first and refreshRankData becomes the load callback; otherwise the view is refreshed
		// straight away.
		Action batchCompleted = delegate()
		{
			m_Root.ShowLoading(false);
			if(getRemainRankTime() <= 0)
			{
				m_Root.ShowLoading(true);
				RootData.instance.LoadRankDatas(refreshRankData);
			}
			else
			{
				refreshRankData();
			}
		};

		// Tutorial scenes skip the sync, so the rank view and class items are not refreshed on
		// entry.
		if(RootData.instance.m_currentScene == SceneType.TUTORIAL_GAME 
				|| RootData.instance.m_currentScene == SceneType.TUTORIAL_LOBBY)
		{
		}
		else
		{
			m_Root.ShowLoading(true);
			UserData.instance.SyncMoneyData(batchCompleted, true);
		}
	}
	
	void refreshRankData()
	{
		
        m_Root.ShowLoading(false);
		gameObject.SetActive(true);
        serverDefaultTime = RootData.instance.ServerTime;
       
		// Always opens on the global tab.
		SetRankType(0);

		// Hides the own-rank labels until SetRankList sets a real rank.
		SetRankMe(0);

		UpdateClassView(RootData.instance.m_currentClassType);
		
		UserData.instance.SyncNewMailCount();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp);

		// Called after UpdateClassView, so the items are rebuilt using the current class.
		SetClassItems();
		
		FacebookLoginButton.transform.FindChild("label_reward_count").GetComponent<UILabel>().text = GameDefine.FACEBOOK_LINK_REWARD_TICKET.ToString();
		EnterDescriptLabel.text = StringTable.LOBBY_ROOM_ENTER_DESCRIPT;
		EnterDescriptLabel.gameObject.SetActive(true);
    }

 
    /// <summary>
    /// Same units as ServerTime; Update reads the result as seconds.
    /// </summary>
    double getRemainRankTime()
    {
        double restEndTime = UserData.instance.rankEndTime - RootData.instance.ServerTime;
        return restEndTime;

    }
 
    // Update is called once per frame

    void Update()
    {
		double restEndTime = getRemainRankTime();


        // While the period is over, this runs every frame, so resetScore is called repeatedly.
        if (restEndTime <= 0)
        {
			label_rank_time.text = "End Ranking";
            UserData.instance.resetScore();
        }
        else
        {
            // rank
            double day = (restEndTime / 86400);
            // Example: 90061 left gives day 1.04, hour 1, min 1, sec 1. The fractions are dropped
            // by the int casts, and the label reads "1day " followed by the hh:mm:ss text.
            double hour = (restEndTime % 86400) / 3600;
            double min = ((restEndTime % 86400) % 3600) / 60;
            double sec = ((restEndTime % 3600) % 60);

            string time = UtilString.ZeroNumberFormat((int)hour) + ":" + UtilString.ZeroNumberFormat((int)min) + ":" + UtilString.ZeroNumberFormat((int)sec);
            if (day >= 1)
            {
                label_rank_time.text = (int)day + "day " + time;
            }
            else
            {
                label_rank_time.text = time;
            }
        }

    }


    public override void OnLeave()
	{
		base.OnLeave();
		gameObject.SetActive(false);
		// The texture cache is emptied every time the lobby is left.
		RootData.instance.m_dicTextureCache.Clear();
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
	}


	public void showRankTooltip(string text)
	{
		transform.FindChild("contents_rank/userTooltip").GetComponent<ToolTip>().setText(text);
	}
	
	public void SetClassItems()
	{   
        for(int i = 0; i <  ClassButton.Count; i++)
        {
            // Each item gets its own index as its class number.
            ClassButton[i].SetData(i);

        }

       
	}
	
	public void OnClickClassRoom(GameObject go)
	{
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None, SoundTag.None, false);

        ClassListItem item =  go.GetComponent<ClassListItem>();
        int classType = ClassButton.IndexOf(item);
			
		// A class above the player's class index is locked and shows the money notice instead.
		if(UserData.instance.classIndex <  classType )
		{
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.NeedMoneyClassEnter);
            return;
		}


		int nTargetClass = classType;
		foreach (ClassListItem listItem in ClassButton)
        {
				// Each item receives the target and the still-unchanged current class, so it can
				// compare them.
				listItem.SelectedOn(nTargetClass, RootData.instance.m_currentClassType);
        }
			
		// A class change notifies the view and waits 0.5s before entering; choosing the same class
		// enters with no delay.
		if(RootData.instance.m_currentClassType !=  nTargetClass)
		{
			RootData.instance.m_currentClassType = nTargetClass;
			m_Root.Notify(NOTIFICATION_TYPE.ChangeCurrentClassView, nTargetClass);
			// Started by name with a float argument, which matches delayEnterGameRoom(float).
			StartCoroutine("delayEnterGameRoom", 0.5f);
		}
		else
		{
			StartCoroutine("delayEnterGameRoom", 0f);
		}

		EnterDescriptLabel.gameObject.SetActive(false);

        // Classes 0–4 each have their own log key; any other index logs nothing.
        switch (nTargetClass)
        {
            case 0:
                GameLogManager.instance.log("into_bronze_class", 1);
                break;
            case 1:
                GameLogManager.instance.log("into_silver_class", 1);
                break;
            case 2:
                GameLogManager.instance.log("into_gold_class", 1);
                break;
            case 3:
                GameLogManager.instance.log("into_platinum_class", 1);
                break;
            case 4:
                GameLogManager.instance.log("into_diamond_class", 1);
                break;
        }
        }
	
		IEnumerator delayEnterGameRoom(float delay)
	{
		yield return new WaitForSeconds(delay);
		m_Root.Notify(NOTIFICATION_TYPE.EnterGameRoom);
	}
	
	/// <summary>
	/// Crossfades between two background sprites, which requires at least two entries. With [A,B],
	/// B is raised to depth -1 above A at -2 and faded in from alpha 0 over 0.3s, and the list
	/// becomes [B,A], so the next call fades A in over B.
	/// </summary>
	public void UpdateClassView(int index)
	{
		UISprite last = Background[0];
		UISprite current = Background[1];
		Background.RemoveAt(0);
		Background.Add(last);

		current.depth = -1;
		last.depth = -2;
		
		Color color = RootData.instance.m_RootView.ClassColor[index];
		color.a = 0;
		current.color = color;
		
		TweenAlpha.Begin(current.gameObject, 0.3f, 1f).method = UITweener.Method.EaseIn;
	}
	
	public void OnClickRankReward()
	{
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None, SoundTag.None, false);

        Action batchCompleted = delegate()
		{
			m_Root.ShowLoading(false);
			m_Root.AttachFrame(FRAME_NAME.ModalRank);
		};
		m_Root.ShowLoading(true);
		// The rank popup opens only after the previous ranking results have loaded.
		RootData.instance.LoadLastRankDatas(batchCompleted);
	}
	
	public void OnClickFacebookLogin()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None, SoundTag.None, false);
		// Dummy mode skips login and only refreshes the ranking.
		if(GameDebug.USE_DUMMY_DATA)
		{
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.RankUpdate);
			return;
		}
		
		// Login starts only when it isn't disabled by the debug flag and the user isn't already
		// logged in.
		if(!GameDebug.SKIP_FACEBOOK && !FB.IsLoggedIn)
		{
			StartFacebookLogin();
		}
	}
	
	public void OnClickTicket()
	{
	}
	
	public void OnClickInvite()
	{
	}
	
	public void OnClickFacebook()
	{
	}
	
	public void OnClickRankTab(GameObject go)
	{
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.None, SoundTag.None, false);
			// Tab clicks are ignored while logged out, except with dummy data.
			if(FB.IsLoggedIn || GameDebug.USE_DUMMY_DATA)
			{
				int type = RankButton.IndexOf(go);
				
				SetRankType(type);
			}
	}
	
	/// <summary>
	/// Type 0 shows the global ranking, type 1 friends and type 2 invitable friends. For types 0
	/// and 1, the player's own entry is overwritten with the local point and exp before sorting, so
	/// the list shows the latest own score.
	/// </summary>
	public void SetRankList(int type)
	{
		ArrayList list = new ArrayList();
		if(type == 0)
		{
			foreach (RankData data in RootData.instance.m_listRankData)
			{
				if(FB.IsLoggedIn || GameDebug.USE_DUMMY_DATA)
				{
					if(data.fb_id.Equals(AccessToken.CurrentAccessToken.UserId))
					{
						data.point = (int)RootData.instance.m_myRankData.point;
						data.exp = UserData.instance.mExp;
					}
				}
				list.Add(data);
			}
			
			list.Sort(new RankDataCompare());
			if(FB.IsLoggedIn || GameDebug.USE_DUMMY_DATA)
			{
				SetRankMe(RootData.instance.m_myRankData.rank);
			}

			RankScrollView[type].Init(list);
			RankScrollView[type].ResetPosition();
		}
		else if(type == 1)
		{
			if(FB.IsLoggedIn || GameDebug.USE_DUMMY_DATA)
			{
				foreach (RankData data in RootData.instance.m_listFriendRankData)
				{
					//자신의 경우 리포지토리에서 받은 자신의 점수로 갱신해준다.
					if(data.fb_id.Equals(AccessToken.CurrentAccessToken.UserId))
					{
						data.point = RootData.instance.m_myRankData.point;
						data.exp = UserData.instance.mExp;
					}
					list.Add(data);
				}
					
				list.Sort(new RankDataCompare());
				SetRankMe(RootData.instance.m_myFriendRankData.rank);
			}

			// When logged out, this still initialises with an empty list, clearing the friends
			// view.
			RankScrollView[type].Init(list);
			RankScrollView[type].ResetPosition();
		}
		else if(type == 2)
		{
			if(FB.IsLoggedIn || GameDebug.USE_DUMMY_DATA)
			{
				foreach (FacebookUserData data in UserData.instance.m_listInviteDatas)
				{
					list.Add(data);
				}
				// -1 hides the own-rank labels, since invites have no rank.
				SetRankMe(-1);
			}
			RankScrollView[type].Init(list);
			RankScrollView[type].ResetPosition();
		}
	}

	/// <summary>
	/// When logged in, every tab button except the selected one is shown, and the *_active objects
	/// mark the selected tab. When logged out, all tab buttons are hidden and the disabled
	/// placeholders and login button are shown instead.
	/// </summary>
	public void SetRankType(int type)
	{
		if(m_currentScrollType == type)
		{
			return;
		}
		
		if(FB.IsLoggedIn)
		{
			transform.FindChild("contents_rank/button_invite_disable").gameObject.SetActive(false);
			transform.FindChild("contents_rank/button_friend_disable").gameObject.SetActive(false);
			FacebookLoginButton.SetActive(false);
			foreach (GameObject btnGo in RankButton)
			{
				int nIndex = RankButton.IndexOf(btnGo);
				btnGo.SetActive((nIndex != type));
			}
		}
		else
		{
			foreach (GameObject btnGo in RankButton)
			{
				btnGo.SetActive(false);
			}
			transform.FindChild("contents_rank/button_invite_disable").gameObject.SetActive(true);
			transform.FindChild("contents_rank/button_friend_disable").gameObject.SetActive(true);
			FacebookLoginButton.SetActive(true);
		}
		
		
		
		foreach(RecycleScrollView key in RankScrollView)
		{
			key.gameObject.SetActive(false);
		}

		// A negative type hides the own-info block and leaves every list hidden.
		transform.FindChild("contents_rank/myInfo").gameObject.SetActive(type >= 0);
		if(type >= 0)
		{
			RankScrollView[type].gameObject.SetActive(true);
			SetRankList(type);
		}
		
		transform.FindChild("contents_rank/rank_active").gameObject.SetActive(type == 0);
		transform.FindChild("contents_rank/friends_active").gameObject.SetActive(type == 1);
		transform.FindChild("contents_rank/invite_active").gameObject.SetActive(type == 2);
		
		if(type == 0)
		{
			transform.FindChild("contents_rank/background_rank_selected").GetComponent<UISprite>().color = new Color(130/255f,90/255f,0/255f,1);
		}
		else if(type == 1)
		{
			transform.FindChild("contents_rank/background_rank_selected").GetComponent<UISprite>().color = new Color(54/255f,98/255f,186/255f,1);
		}
		else if(type == 2)
		{
			transform.FindChild("contents_rank/background_rank_selected").GetComponent<UISprite>().color = new Color(35/255f,198/255f,193/255f,1);
		}
	}
	
	public void SetRankMe(int rank)
	{
		// Any rank of 0 or below hides both the rank label and the marker.
		transform.FindChild("contents_rank/myInfo/label_rank").gameObject.SetActive(rank > 0);
		transform.FindChild("contents_rank/myInfo/sprite_me").gameObject.SetActive(rank > 0);
		
		if(rank > 0)
		{
			transform.FindChild("contents_rank/myInfo/label_rank").GetComponent<UILabel>().text = rank.ToString();
		}
	}
	
	/// <summary>
	/// Takes the next login step from the front of the queue and runs it. Each step calls back here
	/// when its async call completes, and an empty queue ends the login. A step that never calls
	/// back, such as a failed login, stops the chain with its remaining steps still queued.
	/// </summary>
	void NextProcess()
	{
		if(m_listProcess.Count > 0)
		{
			Action a = m_listProcess[0];
			m_listProcess.RemoveAt(0);
			a();
		}
		else
		{
			FinishedProcess();
		}
	}
	
	void FinishedProcess()
	{
		FinishedFacebookLogin();
	}
	
	
	//facebook login
	//if new user - link facebook request
	//add friends if needed
	//user key request
	//money sync request
	public void StartFacebookLogin()
	{
		RootData.instance.m_isFacebookLoginProcess = true;
		RootData.instance.m_hasFacebookReward = false;
		
		m_Root.ShowLoading(true);
		// Clearing drops steps left over from an earlier stopped run before the new sequence is
		// queued.
		m_listProcess.Clear();
		m_listProcess.Add(new Action(FacebookLoginProcess));
		m_listProcess.Add(new Action(LinkFacebookProcess));
		m_listProcess.Add(new Action(AddFriendsProcess));
		
		// After this step the order continues: money, global ranks, last ranks, friend ranks,
		// mail, game log and daily state.
		m_listProcess.Add(new Action(LoadUserKeyProcess));

		m_listProcess.Add(new Action(MoneySyncProcess));
		m_listProcess.Add(new Action(LoadRankDataProcess));
		m_listProcess.Add(new Action(LoadLastRankDataProcess));
		m_listProcess.Add(new Action(LoadFriendRankDataProcess));

		m_listProcess.Add(new Action(LoadAllMailDataProcess));

		m_listProcess.Add(new Action(GameLogProcess));

        m_listProcess.Add(new Action(LoadDailyStateProcess));

        NextProcess();
	}
	
	/// <summary>
	/// Clears the in-progress flag, refreshes user info and class, and plays the reward effect only
	/// when linking reported a first link.
	/// </summary>
	public void FinishedFacebookLogin()
	{
		RootData.instance.m_isFacebookLoginProcess = false;
		m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
		m_Root.Notify(NOTIFICATION_TYPE.RankUpdate);
		RootData.instance.m_RootView.DeciedClassType();
		SetClassItems();

		UpdateClassView(RootData.instance.m_currentClassType);
		
		
		if(RootData.instance.m_hasFacebookReward)
		{
			m_Root.Notify(NOTIFICATION_TYPE.EffectCouponReward, (object)GameDefine.FACEBOOK_LINK_REWARD_TICKET);
		}
		
		m_Root.ShowLoading(false);
	}
	
	void FacebookLoginProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain FacebookLoginProcess");
		}
		
		// Does not call NextProcess, so the remaining steps are not run.
		Action loginFailed = delegate()
		{
			RootData.instance.m_isFacebookLoginProcess = false;
			m_Root.ShowLoading(false);
			m_Root.ShowAlert(StringTable.ALERT_TITLE_ERROR, StringTable.ALERT_FACEBOOK_LOGIN_FAILED, AlertButtonType.OK);
		};

		UserData.instance.StartLoginFacebook(NextProcess, loginFailed);
	}
	
	void LinkFacebookProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LinkFacebookProcess");
		}
		
		Action<bool> completed = delegate(bool isFirst) 
				{
					// The reward flag is true only when the link call reports a first-time link.
					RootData.instance.m_hasFacebookReward = isFirst;
					NextProcess();
				};

		UserData.instance.SendLinkFacebook(completed);
	}
	
	void LoadUserKeyProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootEntry LoadUserKeyProcess");
		}
		UserData.instance.LoadUserKey(NextProcess);
	}
	
	void AddFriendsProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain AddFriendsProcess");
		}
		UserData.instance.SendAddFriends(NextProcess);
	}
	

	
	void LoadRankDataProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LoadRankDataProcess");
		}
		RootData.instance.LoadRankDatas(NextProcess);
	}
	
	void LoadLastRankDataProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LoadLastRankDataProcess");
		}
		RootData.instance.LoadLastRankDatas(NextProcess);
	}
	
	void LoadFriendRankDataProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LoadFriendRankDataProcess");
		}
		// Friend ranks need a live Facebook session; otherwise the step calls NextProcess at once
		// so the chain keeps moving.
		if(FB.IsLoggedIn)
		{
			RootData.instance.LoadFriendRankDatas(NextProcess);
		}
		else
		{
			NextProcess();
		}
	}

	
	void MoneySyncProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain MoneySyncProcess");
		}
		
		UserData.instance.SyncMoneyData(NextProcess);
	}
	
	void GameLogProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain GameLogProcess");
		}

		UserData.instance.SyncGameLog(NextProcess);
	}

	void LoadDailyStateProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LoadDailyStateProcess");
		}
        // The ad UI notice is sent before the daily state request starts, not after it completes.
        m_Root.Notify(NOTIFICATION_TYPE.ADUIState);

        UserData.instance.LoadDailyStateData(NextProcess);
	}

	void LoadAllMailDataProcess()
	{
		if(GameDebug.LOG)
		{
			Debug.Log("#RootMain LoadAllMailDataProcess");
		}
		
		UserData.instance.LoadAllMailData(NextProcess);
	}
	
}
