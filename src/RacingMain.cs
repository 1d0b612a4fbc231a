/*
 * Runs one race presentation from setup through replay and result. Show builds the field from
 * RootData.instance.m_CurrentRaceData, attaches betting badges and starts IEStartUI, which fades
 * the start panel and calls OnStart to open the gate and set the horses running. FixedUpdate then
 * steps a state machine: Run re-ranks the horses by distance and updates the HUD, Goal waits until
 * every horse has finished, Replay pauses at each of the first three finishers, and Result shows
 * the next-match popup. m_listRankHorse is the shared ordering used for the camera target, cap
 * layout, minimap and replay checks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RacingMain : MonoBehaviour {
	
	private RacingCamera m_RacingCamera;
	
	private Animation m_Gate;
	public RacingState m_RacingState;
	
	public List<RacingHorse> m_listRacingHorse = new List<RacingHorse>();
	/// <summary>
	/// Holds the same horses as m_listRacingHorse in a different order: by distance while running
	/// and by recorded SPT once the replay starts.
	/// </summary>
	public List<RacingHorse> m_listRankHorse = new List<RacingHorse>();
	public List<Texture> m_listCapTexture = new List<Texture>();
	
	private cHorseCompare m_Compare = new cHorseCompare();
	
	private bool m_bSaveReplayInfo = false;
	private bool m_bShowHeadCap = false;
	private bool m_bPlayPeakShout = false;
	
	private Transform m_FinishBeam;
	
	private bool m_bAllGoal = false;
	
	private DateTime raceDateTime = new DateTime();
	
	private float m_fRankCapUpdateTime = 0f;
	
	private FrameSubRacing m_frameSubRacing;
	
	/// <summary>
	/// Index into result.ranks of the next finisher the replay is waiting for; reaching 3 ends the
	/// replay.
	/// </summary>
	private int m_iBeamCount = 0;
	private static RacingMain s_Instance = null;
	
	private Minimap m_Minimap;
	
	/// <summary>
	/// Found with FindObjectOfType on first access and then cached; if no instance exists it
	/// returns null and searches again on the next call.
	/// </summary>
	public static RacingMain Instance
	{
		get 
		{
			if( s_Instance == null ) {
				s_Instance = FindObjectOfType( typeof(RacingMain) ) as RacingMain;
			}
			return s_Instance;
		}
	}
	
	void Awake() {
		for( int i=1; i<11; ++i ) {
			Texture texUnit = Resources.Load("Texture/horse_num_" + i) as Texture;
			m_listCapTexture.Add(texUnit);
		}

		m_RacingCamera = transform.FindChild("RacingCamera").GetComponent( typeof( RacingCamera ) ) as RacingCamera;
		m_FinishBeam = transform.FindChild( "GauChun/FinishBeam" );
		m_Minimap = transform.FindChild("Minimap").GetComponent<Minimap>();
		m_Gate = transform.FindChild("Gate").GetComponent<Animation>();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Needs RootData.instance.m_CurrentRaceData to be set. If it is null, the old horses are
	/// already cleared and the state is already Wait when the method logs and returns.
	/// </summary>
	public void Show() {
		GameObject.Find( "2DCamera" ).GetComponent<AudioListener>().enabled = false;
		
		gameObject.SetActive( true );
		m_RacingState = RacingState.Wait;
		m_bAllGoal = false;
		m_frameSubRacing = RootBase.GetRoot.GetFrame( FRAME_NAME.SubRacing ).GetComponent<FrameSubRacing>();
		m_iBeamCount = 0;
		
		m_bSaveReplayInfo = false;
		m_bShowHeadCap = false;
		m_bPlayPeakShout = false;
		
		for( int i = 0; i < m_listRacingHorse.Count; ++i ) {
			m_listRacingHorse[i].RemoveHorse();
		}
		
		m_listRacingHorse.Clear();
		
		List<int> listIndex = new List<int>();
		List<int> listJind = new List<int>();
		
		if( RootData.instance.m_CurrentRaceData == null ) {
			Debug.LogError( "RacingMain,  m_CurrentRaceData is null " );
			return;
		}
		
		Transform Box01 = null;
		// Slot iIdx uses child HorseMan{iIdx} and recoded[iIdx]. Slots beyond the recorded entries
		// are hidden, so with 8 records every slot from 8 up stays inactive.
		for( int iIdx=0; iIdx<GameDefine.MAX_HORSE_COUNT; ++iIdx ) {
			GameObject Horse = transform.FindChild( "HorseMan"+ iIdx ).gameObject;
			if( iIdx>= RootData.instance.m_CurrentRaceData.recoded.Count )
			{
				Horse.SetActive( false );
				continue;
			}
			
			Horse.SetActive( true );
			
			GameObject objLoad = null;
			
			// Each horse gets its own instance of the spline prefab that matches the race
			// distance, parented under this object.
			if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1000 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1000" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1100 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1100" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1200 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1200" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1300 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1300" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1400 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1400" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1700 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1700" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1800 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1800" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE1900 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline1900" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else if( RootData.instance.m_CurrentRaceData.distance == RacingDistance.DISTANCE2000 ) {
				objLoad = (GameObject)GameObject.Instantiate( Resources.Load( "Game/prefabs/Spline2000" ), new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity );
			}
			else {
				Debug.LogError( " SplineObject Not Exist !!!" + RootData.instance.m_CurrentRaceData.distance );
			}
			
			objLoad.transform.parent = transform;
			
			RacingHorse RH = Horse.GetComponent( typeof( RacingHorse ) ) as RacingHorse;
			
			int iRand=0;
			// Integer Random.Range excludes its max, so iRand is drawn from 1 to 30 and jRand from
			// 1 to 24. Each draw is retried until no earlier horse holds that value.
			while( true ) {
				iRand = UnityEngine.Random.Range(1,31);
				if( !listIndex.Contains( iRand ) ) {
					listIndex.Add(iRand);
					break;
				}
			}
			int jRand=0;
			while( true ) {
				jRand = UnityEngine.Random.Range(1,25);
				if(!listJind.Contains( jRand ) ) {
					listJind.Add(jRand);
					break;
				}
			}	
			
			GameObject Cap = m_frameSubRacing.transform.FindChild("Cap"+ iIdx.ToString()).gameObject;
			RH.InitHorse( RootData.instance.m_CurrentRaceData.recoded[iIdx], objLoad, iRand, jRand, Cap );
			m_listRacingHorse.Add( RH );
			
			if( iIdx == 0 ) {
				Box01 = objLoad.transform.FindChild("Box01");
				
			}
		}
		
		// The gate is placed at Box01 of the first horse's spline. Distances below DISTANCE1700
		// use a different X angle in the gate's rotation.
		m_Gate.transform.position = Box01.position;
		
		if( RootData.instance.m_CurrentRaceData.distance < RacingDistance.DISTANCE1700 ) {
			m_Gate.transform.localRotation = Box01.localRotation * Quaternion.Euler(360.0f, 90.0f, 90.0f);
		}
		else {
			m_Gate.transform.localRotation = Box01.localRotation * Quaternion.Euler(180.0f, 90.0f, 90.0f);
		}
		m_Gate.gameObject.SetActive( true );
		m_Gate.Play( "Close" );
		
		List<string> listBettingNumber = new List<string>();
		// Bets are looked up by the race's endDate string. Within each bet type, a number
		// combination already in listBettingNumber is skipped.
		string strCurrentDate = RootData.instance.m_CurrentRaceData.endDate.ToString();
		
		if( UserData.instance.m_dicBettingData.ContainsKey( strCurrentDate ) && UserData.instance.m_dicBettingData[strCurrentDate] != null ) {
			foreach( KeyValuePair<string, BettingData> item in UserData.instance.m_dicBettingData[strCurrentDate] ) {
				if(  item.Value.type == 1 ) // Single Matching
				{
					// Horse numbers are 1-based: getHorseByNumber matches number n to the horse
					// whose m_iIndex is n-1. Every single bet adds the same S1 badge.
					string strNumber = item.Value.number[0][0].ToString();
					if( !listBettingNumber.Contains( strNumber ) ) {
						listBettingNumber.Add( strNumber );
						getHorseByNumber( item.Value.number[0][0] ).m_listBetting.Add( "S1" );
						Debug.Log( "Single: "+ item.Value.number[0][0] );
					}
					
				}
			}
			
			// Two-horse bets are labelled D1, D2 and so on in the order found. Both horses of a
			// pair get the same label, and at most nine pairs are labelled.
			int iCount = 0;
			foreach( KeyValuePair<string, BettingData> item in UserData.instance.m_dicBettingData[strCurrentDate] ) {
				
				if(  item.Value.type == 2 ) { 
					string strNumber = item.Value.number[0][0].ToString() + "_" + item.Value.number[0][1].ToString();
					if( !listBettingNumber.Contains( strNumber ) ) {
						listBettingNumber.Add( strNumber );
						getHorseByNumber( item.Value.number[0][0] ).m_listBetting.Add("D" + (iCount+1) );
						getHorseByNumber( item.Value.number[0][1] ).m_listBetting.Add("D" + (iCount+1) );
						++iCount;
					}
					
				}
				if( iCount >= 9 ) { // 중계 화면 표시 수량 초과
					break;
				}
			}
			
			// Three-horse bets follow the same scheme as T1 to T9, with their own counter.
			int iCount1 = 0;
			foreach( KeyValuePair<string, BettingData> item in UserData.instance.m_dicBettingData[strCurrentDate] ) {
				
				if(  item.Value.type == 3 ) { 
					string strNumber = item.Value.number[0][0].ToString() + "_" + item.Value.number[0][1].ToString() + "_" + item.Value.number[0][2].ToString();
					if( !listBettingNumber.Contains( strNumber ) ) {
						listBettingNumber.Add( strNumber );
						getHorseByNumber( item.Value.number[0][0] ).m_listBetting.Add("T" + (iCount1+1) );
						getHorseByNumber( item.Value.number[0][1] ).m_listBetting.Add("T" + (iCount1+1) );
						getHorseByNumber( item.Value.number[0][2] ).m_listBetting.Add("T" + (iCount1+1) );
						++iCount1;
					}
					
				}
				if( iCount1 >= 9 ) { // 중계 화면 표시 수량 초과
					break;
				}
			}
		}
		
		foreach( RacingHorse item in m_listRacingHorse ) {
			item.SetOthers( m_listRacingHorse );
			item.SetBettingIcon();
		}
			
		
		
		// A fresh list, so sorting the ranks never reorders m_listRacingHorse. The camera starts
		// on the horse in the first slot.
		m_listRankHorse = new List<RacingHorse>( m_listRacingHorse );
		m_RacingCamera.InitData( m_listRankHorse[0], this );
		
		m_FinishBeam.gameObject.SetActive( false );
		
		m_Minimap.gameObject.SetActive( true );
		m_Minimap.InitMinimap( RootData.instance.m_CurrentRaceData.distance );
		
		UpdateCapRank();
		
		// The race itself begins about three seconds later, when IEStartUI calls OnStart.
		StartCoroutine( IEStartUI() );
	}
	
	/// <summary>
	/// Linear search by 1-based horse number; returns null when no horse has that number.
	/// </summary>
	private RacingHorse getHorseByNumber( int iNum ) {
		foreach( RacingHorse item in m_listRacingHorse ) {
			if( (item.m_iIndex + 1) == iNum ) {
				return item;
			}
		}
		
		return null;
	}
	
	public void End() {
		if( m_frameSubRacing != null ) {
			m_frameSubRacing.isPlaying = false;
		}
		
		GameObject.Find( "2DCamera" ).GetComponent<AudioListener>().enabled = true;
		
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// The left arrow key subtracts 10 from RootData.instance.m_fSimulStartTime, the Time.time
	/// value recorded in OnStart.
	/// </summary>
	void FixedUpdate () {
		if( Input.GetKeyDown( KeyCode.LeftArrow ) ) {
			RootData.instance.m_fSimulStartTime -= 10;
		}
		
		if( m_RacingState == RacingState.Wait ) {
			
		}
		else if( m_RacingState == RacingState.Run ) {
			// Sorts by descending m_fMoveDistance, so index 0 is the leader. The race enters Goal
			// as soon as that leader reports Goal.
			m_listRankHorse.Sort( m_Compare );
			if( m_listRankHorse[0].m_RacingHorseState == RacingHorseState.Goal ) {
				m_RacingState = RacingState.Goal;
				
				if( !RootData.instance.isLobbyRoom )
				{
					BaseSingleton<MgrSound>.Instance.PlaySound( CommonSound.DERBY_RACE_3 , SoundLayer.Simulation ) ;
				}
			}

			// Each flag fires once per race. Replay info is saved when the leader passes
			// distance-15 and the peak shout plays past distance-300; for a distance of 1200 that
			// is beyond 1185 and beyond 900.
			if( !m_bSaveReplayInfo && m_listRankHorse[0].m_fMoveDistance > ( RootData.instance.m_CurrentRaceData.distance-15 ) ) {
				m_bSaveReplayInfo = true;
				foreach( RacingHorse item in m_listRacingHorse ) {
					item.SaveReplayInfo();
				}
			}
			
			if( !m_bPlayPeakShout && m_listRankHorse[0].m_fMoveDistance > ( RootData.instance.m_CurrentRaceData.distance-300 ) ) {
				m_bPlayPeakShout = true;
				
				if( !RootData.instance.isLobbyRoom )
				{
					BaseSingleton<MgrSound>.Instance.PlaySound( CommonSound.DERBY_RACE_2 , SoundLayer.Simulation ) ;
				}
			}

			for( int i=0; i<m_listRankHorse.Count; ++i ) {
				m_listRankHorse[i].m_iCurRank = i;
			}
			
			// Cap layout, minimap and camera target are refreshed at most every 0.5 s rather than
			// on every fixed step.
			if( Time.time > m_fRankCapUpdateTime ) {
				m_fRankCapUpdateTime = Time.time + 0.5f;
				UpdateCapRank();
				m_RacingCamera.SetTargetHorse( m_listRankHorse[0] );
			}
			
			// Shows the leader's remaining meters, truncated: distance 1200 with 950.7 covered
			// gives 249m. Zero or below shows Finish.
			float fdist = m_listRankHorse[0].m_fMoveDistance;
			int iMetter = (int)(RootData.instance.m_CurrentRaceData.distance - fdist);
			if( iMetter > 0 ) {
				m_frameSubRacing.m_Distance.text = iMetter + "m";
			}
			else {
				m_frameSubRacing.m_Distance.text = "Finish";
			}
			
			// Estimates the race clock as the first record's SPT scaled by the leader's covered
			// fraction; for example, SPT 72 at half distance gives 36.
			float fSecTime = (float)RootData.instance.m_CurrentRaceData.recoded[0].SPT;
			float fDistPer = fdist / RootData.instance.m_CurrentRaceData.distance;
			float fRaceTime = fSecTime * fDistPer;
			
			if( fRaceTime <= 0 ) {
				m_frameSubRacing.m_RaceTime.text = "00:00:0";
			}
			else {
				if( fRaceTime < 60 ) {
					m_frameSubRacing.m_RaceTime.text = "00:" + UtilString.ZeroNumberFormat( fRaceTime%60 ) + ":" + (int)((fRaceTime%1)*10f); 
				}
				else {
					// From 60 s on, the minutes get a leading 0: 72.4 s yields minutes "01", then
					// the seconds part, then the tenths digit 4.
					m_frameSubRacing.m_RaceTime.text = "0" + (((int)(fRaceTime/60)).ToString("##")) + ":" 
						+ UtilString.ZeroNumberFormat( fRaceTime%60 ) + ":" 
							+ (int)((fRaceTime%1)*10f); 
				}
			}
			
		}
		else if( m_RacingState == RacingState.Goal ) {
			// Every horse must report Goal before the replay is scheduled, and m_bAllGoal prevents
			// the coroutine from starting twice.
			if( !m_bAllGoal ) {
				bool bAllGoal = true;
				foreach( RacingHorse item in m_listRacingHorse ) {
					if( item.m_RacingHorseState != RacingHorseState.Goal )
					{
						bAllGoal = false;
						break;
					}
				}
				if( bAllGoal == true ) {
					StartCoroutine( IEDelayReplayStart() );
					m_bAllGoal = true;
				}
			}

		}
		else if( m_RacingState == RacingState.Replay ) {
			m_frameSubRacing.m_Distance.text = "Replay";
			// Checks only the first three entries, sorted by SPT, so at least three horses are
			// needed. A horse flagged m_bReplayJustGoal is accepted only if its hno matches
			// result.ranks[m_iBeamCount]; otherwise it is logged and the next entry is tried. At
			// most one finisher is accepted per step.
			for( int i=0; i<3; ++i ) {
				if( m_listRankHorse[i].m_bReplayJustGoal == true ) {
					if( m_listRankHorse[i].m_SimulRecordData.hno != RootData.instance.m_CurrentRaceData.result.ranks[m_iBeamCount] ) {
						Debug.Log( "*****  rank:   "+ m_iBeamCount +" / hno: "+ RootData.instance.m_CurrentRaceData.result.ranks[m_iBeamCount] );
						continue;
					}
					m_listRankHorse[i].m_bReplayJustGoal = false;
					++m_iBeamCount;
					// The rank passed on is the entry's position in m_listRankHorse, from 0 to 2.
					StartCoroutine( IEDelayReplayPauseResume( i ) );
					break;
				}
			}
			
			// After the third accepted finisher the state becomes Result, and the popup follows
			// one second later.
			if( m_iBeamCount == 3 ) {
				m_RacingState = RacingState.Result;
				
				StartCoroutine( IEDelayShowPopup() );
			}
		}
		
		
	}
	
	/// <summary>
	/// Plays the gate's Open animation on every call, but starts the horses only from Wait, so a
	/// repeated call cannot restart a running race.
	/// </summary>
	void OnStart() {
		m_Gate.Play( "Open" );
		
		if( m_RacingState == RacingState.Wait ) {
			m_frameSubRacing.isPlaying = true;
			RootData.instance.m_fSimulStartTime = Time.time;
			foreach( RacingHorse item in m_listRacingHorse ) {
				item.RunHorse();
			}
			
			m_RacingState = RacingState.Run;
			BaseSingleton<MgrSound>.Instance.SetLayerState( SoundLayer.Simulation , true );
			
			if( !RootData.instance.isLobbyRoom )
			{
				BaseSingleton<MgrSound>.Instance.PlaySound( CommonSound.DERBY_RACE_1 , SoundLayer.Simulation ); 
			}
		}
		StartCoroutine( "DelayHideGate" );
		

	}
	IEnumerator DelayHideGate() {
		yield return new WaitForSeconds( 10.0f );;
		m_Gate.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Places the caps in m_listRankHorse order as iCount counts down, with x = CAP_POS.x -
	/// (90*iCount - 1). With 10 horses the first gets CAP_POS.x - 899 and the last CAP_POS.x - 89,
	/// so each later rank sits 90 further right.
	/// </summary>
	void UpdateCapRank (){
		int iCount = m_listRankHorse.Count;
		foreach( RacingHorse item in m_listRankHorse ) {
			item.m_Cap.transform.localPosition = new Vector3( GameDefine.CAP_POS.x - ( 90 * iCount-1 ), GameDefine.CAP_POS.y );
			--iCount;
		}
		
		m_Minimap.UpdateFirstHorse( m_listRankHorse[0] );
	}

	/// <summary>
	/// Five seconds after the last finish every horse restarts as a replay. Re-sorting by ascending
	/// SPT puts the recorded winner first, which the Replay branch of FixedUpdate relies on.
	/// </summary>
	IEnumerator IEDelayReplayStart() {
		yield return new WaitForSeconds( 5.0f );
		foreach( RacingHorse item in m_listRacingHorse ) {
			item.ReplayStart();
		}
		
		m_RacingState = RacingState.Replay;
		
		m_listRankHorse.Sort( new cHorseRecordCompare() );
		
		UpdateCapRank();
		
		m_Minimap.gameObject.SetActive( false );
		
		// Begin sets the target alpha to 0 over 1 s; setting from afterwards makes the overlay
		// fade out from fully opaque.
		TweenAlpha ta = TweenAlpha.Begin( m_frameSubRacing.m_FadeOut, 1.0f, 0.0f );
		ta.from = 1.0f;
		
		m_frameSubRacing.ReplayStart();
	}
	/// <summary>
	/// Freezes all horses for two seconds with the finish beam shown while the frame and the root
	/// view are told the rank, then resumes them.
	/// </summary>
	IEnumerator IEDelayReplayPauseResume( int Rank ) {
		RootBase.GetRoot.GetFrame( FRAME_NAME.SubRacing ).SendMessage( "ShowRank", Rank );
		
		m_FinishBeam.gameObject.SetActive( true );
		
		foreach( RacingHorse item in m_listRacingHorse ) {
			item.ReplayPause();
		}
		
		RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.RacingStateUpdate, RacingState.Replay, Rank );
		
		
		
		yield return new WaitForSeconds( 2.0f );
		m_FinishBeam.gameObject.SetActive( false );
		
		foreach( RacingHorse item in m_listRacingHorse ) {
			item.ReplayResume();
		}
	}
	
	/// <summary>
	/// Runs a 2 s eased overlay fade while the start panel shows the distance sprite and race
	/// number idx+1. After a further 1 s panel fade, it calls OnStart.
	/// </summary>
	IEnumerator IEStartUI() {
		m_frameSubRacing.m_FadeOut.SetActive( true );
		TweenAlpha ta = TweenAlpha.Begin( m_frameSubRacing.m_FadeOut, 2.0f, 0.0f );
		ta.method = UITweener.Method.EaseInOut;
		ta.from = 1.0f;
		
		m_frameSubRacing.m_panelStart.gameObject.SetActive(true);
		m_frameSubRacing.m_panelStart.alpha = 1.0f;
		m_frameSubRacing.m_startDistance.spriteName = "[DV]monitor-sign_11-start_count-" + RootData.instance.m_CurrentRaceData.distance + "m" ;
		m_frameSubRacing.m_startRaceNumber.text = (RootData.instance.m_CurrentRaceData.idx+1).ToString();
		
		yield return new WaitForSeconds( 2.0f );
		TweenAlpha.Begin( m_frameSubRacing.m_panelStart.gameObject, 1.0f, 0.0f );
		yield return new WaitForSeconds( 1.0f );
		m_frameSubRacing.m_panelStart.gameObject.SetActive(false);
		
		OnStart();
	}
	
	IEnumerator IEDelayShowPopup() {
		yield return new WaitForSeconds( 1.0f );
		RootBase.GetRoot.GetFrame( FRAME_NAME.SubRacing ).SendMessage( "ShowNextMatch" );
		RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.RacingStateUpdate, RacingState.Result, null );
	}
	
}
