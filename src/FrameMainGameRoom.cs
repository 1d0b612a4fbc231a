/*
 * Main race screen, one frame under the root. On enter it tints the background for the current
 * class, sends an Initializing betting notice, restores the stored music setting and requests
 * popups and effects. Update watches the race end time and moves the state from Betting to Racing
 * once it passes. SetBettingState stores the new state in RootData and changes the race mode. For
 * Initializing it first syncs money, then takes the next race; if none is cached it reloads races
 * and sends Initializing again, so the same path runs another time.
 */
using UnityEngine;

public class FrameMainGameRoom : FrameBase {
	public UITexture TextureBackground;
	public UITexture TextureContents;
	
	private Vector3 m_moveStart = Vector3.zero;
	private Vector3 m_move = Vector3.zero;
	private float m_moveTarget = 0;
	private bool m_isSwap = false;
	private int m_currentTabType = -1;
	private float m_angleMatchtime = 0;
	

	void Awake () 
	{
	}

	/// <summary>
	/// Polls every frame, but only while a race is set.
	/// </summary>
	void Update () 
	{
		if(RootData.instance.m_CurrentRaceData != null)
		{
			CheckBettingState();
		}
	}
	
	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.MainGameRoom;
		m_Type = FRAME_TYPE.Main;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// ClassColor is indexed by class number, so it needs an entry for every class type.
		TextureBackground.color = RootData.instance.m_RootView.ClassColor[ RootData.instance.m_currentClassType];
		
		m_currentTabType = -1;
		
		gameObject.SetActive(true);
		m_Root.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing);

        // 배경음
        if(PlayerPrefs.HasKey(LOG_KEY.BgmOtion))
        {
            // A stored 1 means music on; SetBgmPlay writes 2 for off. With no saved key, music
            // starts on and the setting is saved as 1.
            SetBgmPlay(PlayerPrefs.GetInt(LOG_KEY.BgmOtion));
        }
        else
        {
            SetBgmPlay(1);
        }


        if (GameDebug.USE_DUMMY_DATA)
        {
            RootData.instance.LoadJackpotResetTime();
        }

        UserData.instance.SyncNewMailCount();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp);

        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowProductPackagePopup);
    }
	
	public override void OnLeave()
	{
		base.OnLeave();
		gameObject.SetActive(false);
	}
	
	public void SetRaceData(RaceData data)
	{
		// A null race is only logged and is still stored, which stops Update's betting check until
		// new data arrives.
		if(data == null)
		{
			Debug.LogError("현재 경기정보가 없습니다!!!");
		}
		RootData.instance.m_CurrentRaceData = data;
		m_Root.Notify(NOTIFICATION_TYPE.RaceDataUpdate, null);
		PlayLogManager.instance.saveLog();
	}
	
	private void CheckJackpotGold()
	{
	}
	
	private void CheckBettingState()
	{
		//서버 스크립트에서 pick1.time3을 비교할 때 int로 비교하므로
		//msec는 사용하지 않습니다.
		int nRemainTime = (int)(RootData.instance.m_CurrentRaceData.endDate - RootData.instance.ServerTime);
		// Checking for Betting makes the switch happen once; after the state becomes Racing this
		// branch no longer matches.
		if(RootData.instance.m_BettingState == BettingState.Betting && nRemainTime < 0)
		{
            // log-play count
            string strKey = RootData.instance.m_CurrentRaceData.endDate.ToString(); 
            // A play is counted only when this race, keyed by its endDate text, has a non-null
            // betting entry.
            if( UserData.instance.m_dicBettingData.ContainsKey( strKey ) )
            {
                if(UserData.instance.m_dicBettingData[ strKey ] != null )
                {
                    GameLogManager.instance.log("horse_play_count", 1 );
                
                }
            }

			m_Root.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Racing);
			UserData.instance.SyncNewMailCount();
		}
	}
	
	public void SetBettingState(BettingState state)
	{
		// Saved before overwriting so the Initializing path can tell a first load (None) from a
		// refresh.
		BettingState oldState = RootData.instance.m_BettingState;
		RootData.instance.m_BettingState = state;
		if(state == BettingState.Racing)
		{
			RootData.instance.m_RootView.SetRaceMode(SimulationState.Racing);
		}
		else if(state == BettingState.Initializing)
		{
			// Captured by the delegates below and assigned only after the money sync has finished.
			RaceData nextRaceData = null;
			
			if(RootData.instance.m_currentScene == SceneType.TUTORIAL_GAME 
				|| RootData.instance.m_currentScene == SceneType.TUTORIAL_LOBBY)
			{
				nextRaceData = RootData.instance.GetTutorialRaceData();
				SetRaceData(nextRaceData);
           
				m_Root.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Betting);
				RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingUpdate);
			}
			else
			{
				System.Action batchCompleted = delegate()
				{
					nextRaceData = RootData.instance.GetNowRaceData();
					if(nextRaceData == null)
					{
						Debug.Log("더비 레이스 정보가 없습니다. 새로운 데이터를 로드 합니다.");

						// Dummy data cannot reload races, so the state stays Initializing with no
						// race.
						if (GameDebug.USE_DUMMY_DATA)
						{
							Debug.LogError("dummy data 사용중에는 경기정보를 새로 받아올수 없습니다.");
							return;
						}

						System.Action loadRaceDataCompleted = delegate () 
						{
							Debug.Log("더비 레이스 정보를 로드 완료");
							m_Root.ShowLoading(false);
							// Sending Initializing again reruns this branch, which now finds the
							// freshly loaded race.
							m_Root.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Initializing);
						};

						m_Root.ShowLoading(true);
						RootData.instance.LoadRaceDatas(loadRaceDataCompleted);
					}
					else
					{
						SetRaceData(nextRaceData);
						m_Root.Notify(NOTIFICATION_TYPE.BettingStateUpdate, BettingState.Betting);
						RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingUpdate);
						// The refresh sound and the simulation layer stop are skipped on the first
						// load, when the old state was None.
						if(oldState != BettingState.None)
						{
							BaseSingleton<MgrSound>.Instance.SetLayerState(SoundLayer.Simulation, false);
							BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.DERBY_REFRESH, SoundLayer.None, SoundTag.None, false);
						}
					}
				};
				
				UserData.instance.SyncMoneyData(batchCompleted);
			}
		}
		else if(state == BettingState.Betting)
		{
			RootData.instance.m_RootView.SetRaceMode(SimulationState.Betting);
		}
		// Runs for every state. For non-tutorial Initializing it runs before the money-sync
		// delegate has set the race.
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
	}
	
	//--------------------------------------------
	// 배경음 ON/OFF
	//--------------------------------------------
	void SetBgmPlay(int bgmplay)
	{
		// Any value other than 1 counts as off.
		if(bgmplay.Equals(1))
		{
			bool isPlaying = BaseSingleton<MgrSound>.Instance.IsPlaying(CommonSound.BGM, SoundLayer.Bgm);
			if(!isPlaying)
			{
				BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BGM, SoundLayer.Bgm, SoundTag.None, true);
			}

            PlayerPrefs.SetInt(LOG_KEY.BgmOtion, 1);
		}
		else
		{
			BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.BGM, SoundLayer.Bgm, SoundTag.None);
            PlayerPrefs.SetInt(LOG_KEY.BgmOtion, 2);
		}
	}
}
