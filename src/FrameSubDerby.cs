/*
 * Runs the derby betting screen: it switches between the single, double and trio betting views,
 * keeps their odds refreshed on a schedule while the simulation is in the betting state, and shows
 * the user's total stake for the current race. Awake finds the child views, buttons and label by
 * path and builds each view's UI, and OnEnter resets to the single tab and calls RefreshData.
 * Update, RefreshData, RefreshBetRate and the tab handlers share m_nextRefreshTime, the elapsed
 * betting time at which the next odds refresh is due. Only the visible view gets its odds
 * refreshed, so each tab switch refreshes the view it shows.
 */
using UnityEngine;

public class FrameSubDerby : FrameBase
{
	// Private Members
	#region Private Members
	private	DerbyAnimationManager 	m_animationManager = null;
	private BettingSingleView		m_singleView = null;
	private	BettingDoubleView		m_doubleView = null;
	private	BettingTrioView			m_trioView = null;

	private	Transform				m_singleButton = null;
	private Transform				m_doubleButton = null;
	private Transform				m_trioButton = null;

	private UILabel					LabelBetting = null;

	/// <summary>
	/// Elapsed betting seconds at which the next odds refresh may fire; RefreshBetRate sets it one
	/// interval past the time it was given.
	/// </summary>
	private double					m_nextRefreshTime = 0;

	private bool 					m_isPlaying = false;
	#endregion

	private void Awake()
	{
		// Each child path must exist, or GetComponent on the missing child throws; CreateUI runs
		// once here, before any RefreshData.
		m_animationManager	= transform.FindChild( "AnimationManager" ).GetComponent<DerbyAnimationManager>();
		m_singleView 		= transform.FindChild( "SingleView" ).GetComponent<BettingSingleView>();
		m_doubleView 		= transform.FindChild( "DoubleView" ).GetComponent<BettingDoubleView>();
		m_trioView 			= transform.FindChild( "TrioView" ).GetComponent<BettingTrioView>();

		m_singleButton		= transform.FindChild( "panel_button/SingleButton" );
		m_doubleButton		= transform.FindChild( "panel_button/DoubleButton" );
		m_trioButton 		= transform.FindChild( "panel_button/TrioButton" );

		LabelBetting 		= transform.FindChild( "label_betting" ).GetComponent<UILabel>();

		m_singleView.CreateUI();
		m_doubleView.CreateUI();
		m_trioView.CreateUI();
	}

	private void Update()
	{
		if( RootData.instance.m_SimulationState == SimulationState.Betting &&
			RootData.instance.m_CurrentRaceData != null )
		{
			// Seconds elapsed since betting opened, taken as the wait time minus the time left
			// before endDate. Example: with a 60 s wait and 45 s left, this is 15.
			int passBettingTime = (int)( GameDefine.BETTING_WAIT_TIME - ( RootData.instance.m_CurrentRaceData.endDate - RootData.instance.ServerTime ) );
			// Fires on whole multiples of the refresh interval; the second test stops the same
			// second from firing again on later frames, because the previous refresh moved
			// m_nextRefreshTime one interval ahead. Example: with an interval of 5, a refresh at
			// 15 sets the next to 20, so later frames still at 15 are skipped.
			if( passBettingTime % GameDefine.BETTING_RATE_REFRESH_TIME < 1 &&
				passBettingTime >= m_nextRefreshTime )
			{
				// Tutorial races always get the rates for the full wait time.
				if( RootData.instance.m_CurrentRaceData.isTutorial )
				{
					RefreshBetRate( GameDefine.BETTING_WAIT_TIME );
				}
				else
				{
					// In the last five seconds the full wait time is passed instead of the elapsed
					// time.
					if( passBettingTime >= GameDefine.BETTING_WAIT_TIME - 5 )
					{
						RefreshBetRate( GameDefine.BETTING_WAIT_TIME );	
					}
					else
					{
						RefreshBetRate( passBettingTime );
					}
				}
			}
		}
	}


	//== FrameBase ===============================
	public override void OnInit( RootBase root )
	{
		base.OnInit( root );

		m_Name	= FRAME_NAME.SubDerby;
		m_Type	= FRAME_TYPE.Sub;
	}

	public override void OnEnter()
	{
		base.OnEnter();

        // Entering always starts on the single tab, as OnSingleView does, but without its sound or
        // LockGames call.
        m_singleButton.FindChild("on").gameObject.SetActive(true);
		m_singleButton.FindChild( "off" ).gameObject.SetActive( false );

        m_doubleButton.FindChild("on").gameObject.SetActive(false);
		m_doubleButton.FindChild( "off" ).gameObject.SetActive( true );

        m_trioButton.FindChild("on").gameObject.SetActive(false);
		m_trioButton.FindChild( "off" ).gameObject.SetActive( true );

		m_singleView.gameObject.SetActive( true );
		m_doubleView.gameObject.SetActive( false );
		m_trioView.gameObject.SetActive( false );

        // Both side backgrounds take a sprite chosen by the user's class table uid.
        transform.FindChild("background_left").GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-02_machine-side_" + UserData.instance.MyClassTableData.uid;
        transform.FindChild("background_right").GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-02_machine-side_" + UserData.instance.MyClassTableData.uid;

		// Runs after the tab state is set, so RefreshBetRate reaches only the single view.
		RefreshData();

		m_animationManager.ResetAnimation();
		return;
	}

	public override void OnLeave()
	{	
		// The betting modal is detached before the base leave runs.
		RootData.instance.m_RootView.DetachFrame( FRAME_NAME.ModalBetting );

		base.OnLeave();
	}

	public void RefreshData()
	{
		// With no current race nothing is refreshed and m_nextRefreshTime keeps its old value.
		if( RootData.instance.m_CurrentRaceData == null ) return;

		// Restarting the schedule at zero makes the next refresh due one interval in.
		m_nextRefreshTime = 0;

		m_singleView.RefreshData();
		m_doubleView.RefreshData();
		m_trioView.RefreshData();

		RefreshBetRate( m_nextRefreshTime );
		RefreshBetMoney();
	}

	private void RefreshBetMoney()
	{
		if( RootData.instance.m_CurrentRaceData == null )
		{
			LabelBetting.text = "-";
		}
		else
		{
			// Bets are keyed by the race's endDate as a string; a missing or null entry leaves the
			// total at 0.
			string key = RootData.instance.m_CurrentRaceData.endDate.ToString();
			long totalBettingMoney = 0;
			if( UserData.instance.m_dicBettingData.ContainsKey(key) &&
				UserData.instance.m_dicBettingData[key] != null )
			{
				foreach (var data in UserData.instance.m_dicBettingData[key])
				{
					totalBettingMoney += data.Value.money;
				}
			}
			
			LabelBetting.text = UtilString.MoneySimpleFormat( totalBettingMoney );
		}
	}

	private void RefreshBetRate( double passTime )
	{
		// Hidden views are skipped.
		if( m_singleView.gameObject.activeSelf )	m_singleView.RefreshBetRate( passTime );
		if( m_doubleView.gameObject.activeSelf )	m_doubleView.RefreshBetRate( passTime );
		if( m_trioView.gameObject.activeSelf )		m_trioView.RefreshBetRate( passTime );

		// Passing the full wait time moves the next refresh beyond the whole wait, so no further
		// elapsed-time refresh is due while betting time remains.
		m_nextRefreshTime = passTime + GameDefine.BETTING_RATE_REFRESH_TIME;
	}

	//유저 베팅데이터 변경에 따른 힌트 갱신
	public void UpdateHint()
	{
		// Only the single view takes hints; with another tab shown nothing happens.
		if( m_singleView.gameObject.activeSelf)	m_singleView.UpdateHint();
	}

	public void OnSingleView()
	{
        m_singleButton.FindChild("on").gameObject.SetActive(true);
		m_singleButton.FindChild( "off" ).gameObject.SetActive( false );
        m_trioButton.FindChild("on").gameObject.SetActive(false);
		m_trioButton.FindChild( "off" ).gameObject.SetActive( true );
        m_doubleButton.FindChild("on").gameObject.SetActive(false);
		m_doubleButton.FindChild( "off" ).gameObject.SetActive( true );

		m_singleView.gameObject.SetActive( true );
		m_doubleView.gameObject.SetActive( false );
		m_trioView.gameObject.SetActive( false );

		// The newly shown view takes the time of the last refresh, one interval before the next
		// one, so the schedule stays where it was.
		RefreshBetRate( m_nextRefreshTime - GameDefine.BETTING_RATE_REFRESH_TIME );
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Game,
			SoundTag.Derby, false, 1f);

		// Each tab passes its own index to LockGames: 0 here, 1 for double, 2 for trio.
		RootData.instance.m_RootView.LockGames( 0 );
	}

	public void OnDoubleView()
	{
        m_singleButton.FindChild("on").gameObject.SetActive(false);
		m_singleButton.FindChild( "off" ).gameObject.SetActive( true );
        m_trioButton.FindChild("on").gameObject.SetActive(false);
		m_trioButton.FindChild( "off" ).gameObject.SetActive( true );
        m_doubleButton.FindChild("on").gameObject.SetActive(true);
		m_doubleButton.FindChild( "off" ).gameObject.SetActive( false );

		m_singleView.gameObject.SetActive( false );
		m_doubleView.gameObject.SetActive( true );
		m_trioView.gameObject.SetActive( false );

		RefreshBetRate( m_nextRefreshTime - GameDefine.BETTING_RATE_REFRESH_TIME );
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Game,
			SoundTag.Derby, false, 1f);

		RootData.instance.m_RootView.LockGames( 1 );
	}

	public void OnTrioView()
	{
        m_singleButton.FindChild("on").gameObject.SetActive(false);
		m_singleButton.FindChild( "off" ).gameObject.SetActive( true );
        m_trioButton.FindChild("on").gameObject.SetActive(true);
		m_trioButton.FindChild( "off" ).gameObject.SetActive( false );
        m_doubleButton.FindChild("on").gameObject.SetActive(false);
		m_doubleButton.FindChild( "off" ).gameObject.SetActive( true );

		m_singleView.gameObject.SetActive( false );
		m_doubleView.gameObject.SetActive( false );
		m_trioView.gameObject.SetActive( true );

		RefreshBetRate( m_nextRefreshTime - GameDefine.BETTING_RATE_REFRESH_TIME );
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Game,
			SoundTag.Derby, false, 1f);

		RootData.instance.m_RootView.LockGames( 2 );
	}

	public bool isPlaying
	{
		get { return m_isPlaying; }
		set { m_isPlaying = value; }
	}

	//중복코드라서 생성된 페이지에서 사용.
	public override void SlideInOut(bool In)
	{
		// Sliding in sets the sound volume by the derby tag; sliding out only runs the base
		// behaviour.
		base.SlideInOut(In);
		if(In)
		{
			BaseSingleton<MgrSound>.Instance.SetVolumeGameTag(SoundTag.Derby);
		}
	}
}
