/*
 * Drives the race screen and the result sequence for the current race. OnInit caches child objects
 * by path. OnEnter resets the panels, works out the user's single, double and trio payouts from
 * their bets and the race result, and fills the three result rows. ShowRank plays one row's reveal
 * through delayShowRank, which adds that row's payout to the score and logs it, and the rank 1
 * reveal also logs the race's overall win or loss. ShowNextMatch runs delayShowResult to show the
 * total payout and apply the race reward, and opens the betting board; these coroutines read the
 * payout and odds fields that OnEnter sets, so OnEnter must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrameSubRacing : FrameBase
{
	// Public members
	public bool				isPlaying = false;

	/// <summary>
	/// Public, but OnInit overwrites each of these references by looking it up under this
	/// transform.
	/// </summary>
	public UILabel			m_RaceNum;
	public UILabel			m_Distance;
	public UILabel			m_RaceTime;
	public GameObject		m_FadeOut;
	public UILabel			m_CountDown;
	public UISprite			m_startDistance;
	public UILabel			m_startRaceNumber;
	public UIPanel			m_panelStart;
	

	public PanelNextMatch	m_panelNextMatch;
	public GameObject		m_panelRankResult;
	public GameObject		m_panelBettingBoard;

	public Transform		m_rank0;
	public Transform		m_rank1;
	public Transform		m_rank2;
	public GameObject		m_sprite_reward0;
	public GameObject		m_sprite_reward1;
	public GameObject		m_sprite_reward2;

	/// <summary>
	/// Payouts per bet type, set in OnEnter; 0 means no winning bet of that type.
	/// </summary>
	private	long			m_singleReward;
	private	long			m_doubleReward;
	private	long			m_trioReward;
	/// <summary>
	/// Odds used for each type's winning payout, logged when the race is won.
	/// </summary>
	private double			m_singleMaxBet;
	private double			m_doubleMaxBet;
	private double			m_trioMaxBet;

	/// <summary>
	/// Read by Update to toggle the first- and second-place reward sprites.
	/// </summary>
	private bool			isFlicker_0 = false;
	private bool			isFlicker_1 = false;
	private float			nextFlickTime_0 = 0f;
	private float			nextFlickTime_1 = 0f;

	private RecycleScrollView	m_bettingBoardScrollView;

	private void Update()
	{
		// Toggles the first-place reward sprite and waits 0.3 seconds before the next toggle.
		if (isFlicker_0 && Time.time > nextFlickTime_0 )
		{
			m_sprite_reward0.SetActive(!m_sprite_reward0.activeSelf);
			nextFlickTime_0 = Time.time + 0.3f;
		}

		if (isFlicker_1 && Time.time > nextFlickTime_1)
		{
			m_sprite_reward1.SetActive(!m_sprite_reward1.activeSelf);
			nextFlickTime_1 = Time.time * 0.3f;
		}
	}

	public override void OnInit( RootBase root )
	{
		base.OnInit(root);

		m_Name = FRAME_NAME.SubRacing;
		m_Type = FRAME_TYPE.Sub;

		// Every later method uses these references, so OnInit must run before OnEnter or any
		// result coroutine.
		m_RaceNum = transform.FindChild( "PanelRaceInfo/label_race_number" ).GetComponent<UILabel>();
		m_Distance = transform.FindChild( "PanelRaceInfo/label_race_distant" ).GetComponent<UILabel>();
		m_RaceTime = transform.FindChild( "PanelRaceInfo/label_race_time" ).GetComponent<UILabel>();

		m_FadeOut = transform.FindChild( "FadeOut" ).gameObject;
		m_CountDown = transform.FindChild( "CountDown" ).GetComponent<UILabel>();

		m_startDistance = transform.FindChild( "PanelStart/sprite_distance" ).GetComponent<UISprite>();
		m_startRaceNumber = transform.FindChild( "PanelStart/label_race" ).GetComponent<UILabel>();

		m_panelStart = transform.FindChild( "PanelStart" ).GetComponent<UIPanel>();

		m_panelNextMatch = transform.FindChild( "PanelNextMatch" ).GetComponent<PanelNextMatch>();
		m_panelRankResult = transform.FindChild( "PanelRankResult" ).gameObject;
		m_panelBettingBoard = transform.FindChild( "PanelBettingBoard" ).gameObject;
		m_sprite_reward0 = transform.FindChild( "PanelRankResult/item_0/sprite_reward" ).gameObject;
		m_sprite_reward1 = transform.FindChild( "PanelRankResult/item_1/sprite_reward" ).gameObject;
		m_sprite_reward2 = transform.FindChild( "PanelRankResult/item_2/sprite_reward" ).gameObject;
		m_rank0 = transform.FindChild( "PanelRankResult/item_0" );
		m_rank1 = transform.FindChild( "PanelRankResult/item_1" );
		m_rank2 = transform.FindChild( "PanelRankResult/item_2" );

		m_bettingBoardScrollView = m_panelBettingBoard.transform.FindChild( "scrollView" ).GetComponent<RecycleScrollView>();
	}

	public override void OnEnter()
	{
		base.OnEnter();

		m_panelBettingBoard.SetActive( false );
		m_RaceTime.text = "00:00:0";
		// The race index is zero-based, so index 0 shows as race 1.
		m_RaceNum.text = ( RootData.instance.m_CurrentRaceData.idx + 1 ).ToString();
		m_panelRankResult.gameObject.SetActive( false );
		m_Distance.gameObject.SetActive( true );
		m_Distance.text = RootData.instance.m_CurrentRaceData.distance.ToString() + "m";
		m_FadeOut.gameObject.SetActive( false );
		m_CountDown.gameObject.SetActive( false);
		// Result rows start off-screen at x -1000; delayShowRank tweens each one to x 5, keeping
		// its y.
		m_rank0.localPosition = new Vector3( -1000, 126, 0 );
		m_rank1.localPosition = new Vector3( -1000, 1, 0 );
		m_rank2.localPosition = new Vector3( -1000, -123, 0 );
		m_panelNextMatch.gameObject.SetActive( false );

		m_panelStart.gameObject.SetActive( true );
		m_panelStart.alpha = 1;

		RaceData raceData = RootData.instance.m_CurrentRaceData;
		// Payouts start at 0, so a race with no winning bet pays nothing.
		m_singleReward = 0;
		m_doubleReward = 0;
		m_trioReward = 0;

		string key = raceData.endDate.ToString();
		if( UserData.instance.m_dicBettingData.ContainsKey(key) &&
			UserData.instance.m_dicBettingData[key] != null )
		{

			foreach (var data in UserData.instance.m_dicBettingData[key])
			{
				if( data.Value.type == 1 )
				{
					// A single bet wins when its first number is the winning horse.
					if( data.Value.number[0][0] == raceData.result.ranks[0] )
					{
						// Payout is stake times odds, cut to a whole number. Example: 1000 at 2.5 odds
						// pays 2500. Later bets of the same type overwrite earlier ones, they do
						// not add up.
						m_singleReward = (long)( data.Value.money * raceData.result.single_ );
						m_singleMaxBet = raceData.result.single_;
					}
				}
				else if( data.Value.type == 2 )
				{
					// A double bet wins when its two numbers are the first and second horses in
					// either order. Example: ranks 3 then 7 make both [3,7] and [7,3] win.
					if( data.Value.number[0][0] == raceData.result.ranks[0] && data.Value.number[0][1] == raceData.result.ranks[1] ||
						data.Value.number[0][0] == raceData.result.ranks[1] && data.Value.number[0][1] == raceData.result.ranks[0] )
					{
						m_doubleReward = (long)( data.Value.money * raceData.result.double_ );
						m_doubleMaxBet = raceData.result.double_;
					}
				}
				else if( data.Value.type == 3 )
				{
					// A trio bet wins when its three numbers are the top three horses in any of
					// the six orders. Example: ranks 3, 7, 1 make [1,3,7] win.
					if( data.Value.number[0][0] == raceData.result.ranks[0] && data.Value.number[0][1] == raceData.result.ranks[1] && data.Value.number[0][2] == raceData.result.ranks[2] ||
						data.Value.number[0][0] == raceData.result.ranks[0] && data.Value.number[0][2] == raceData.result.ranks[1] && data.Value.number[0][1] == raceData.result.ranks[2] ||
						data.Value.number[0][1] == raceData.result.ranks[0] && data.Value.number[0][0] == raceData.result.ranks[1] && data.Value.number[0][2] == raceData.result.ranks[2] ||
						data.Value.number[0][1] == raceData.result.ranks[0] && data.Value.number[0][2] == raceData.result.ranks[1] && data.Value.number[0][0] == raceData.result.ranks[2] ||
						data.Value.number[0][2] == raceData.result.ranks[0] && data.Value.number[0][1] == raceData.result.ranks[1] && data.Value.number[0][0] == raceData.result.ranks[2] ||
						data.Value.number[0][2] == raceData.result.ranks[0] && data.Value.number[0][0] == raceData.result.ranks[1] && data.Value.number[0][1] == raceData.result.ranks[2]
						)
					{
						double reward = raceData.result.triple_;
						// Odds above 1000 are paid at 999.9.
						if (reward > 1000)
						{
							reward = 999.9;
						}
						m_trioReward = (long)( data.Value.money * reward );
						m_trioMaxBet = reward;
					}
				}
			}
		}

		// Each row shows a finisher's name, record and number sprite, and the rate labels in rows
		// 0, 1 and 2 carry the single, double and trio odds.
		RaceInfoCommonData horseData = RootData.instance.GetRaceInfoCommonDataByHorseNum( raceData.result.ranks[0] );
		SimulatorRecodedData horseRecodedData = RootData.instance.GetSimulatorRecodedDataByHorseNum( raceData.result.ranks[0] );
		m_rank0.FindChild( "label_name" ).GetComponent<UILabel>().text = horseData.hname;
		// The "#.##" format drops trailing zeros, so 12.50 shows as 12.5, and 0 shows as an empty
		// string.
		m_rank0.FindChild( "label_record" ).GetComponent<UILabel>().text = horseRecodedData.SPT.ToString( "#.##" );
		m_rank0.FindChild( "sprite_horse" ).GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + raceData.result.ranks[0];
		m_rank0.FindChild( "label_rate" ).GetComponent<UILabel>().text = raceData.result.single_.ToString();

		horseData = RootData.instance.GetRaceInfoCommonDataByHorseNum( raceData.result.ranks[1] );
		horseRecodedData = RootData.instance.GetSimulatorRecodedDataByHorseNum( raceData.result.ranks[1] );
		m_rank1.FindChild( "label_name" ).GetComponent<UILabel>().text = horseData.hname;
		m_rank1.FindChild( "label_record" ).GetComponent<UILabel>().text = horseRecodedData.SPT.ToString( "#.##" );
		m_rank1.FindChild( "sprite_horse" ).GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + raceData.result.ranks[1];
		m_rank1.FindChild( "label_rate" ).GetComponent<UILabel>().text = raceData.result.double_.ToString();

		horseData = RootData.instance.GetRaceInfoCommonDataByHorseNum( raceData.result.ranks[2] );
		horseRecodedData = RootData.instance.GetSimulatorRecodedDataByHorseNum( raceData.result.ranks[2] );
		m_rank2.FindChild( "label_name" ).GetComponent<UILabel>().text = horseData.hname;
		m_rank2.FindChild( "label_record" ).GetComponent<UILabel>().text = horseRecodedData.SPT.ToString( "#.##" );
		m_rank2.FindChild( "sprite_horse" ).GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + raceData.result.ranks[2];

		double trioRate = raceData.result.triple_;
		// The trio label is capped at 999.9 for display, apart from the payout cap above.
		if (trioRate > 999.9)
		{
			trioRate = 999.9;
		}
		m_rank2.FindChild("label_rate").GetComponent<UILabel>().text = trioRate.ToString("#.##");

		// One cap object is shown per entered horse; for example, with 6 entries Cap0 to Cap5 are
		// active and the rest are hidden.
		for( int i = 0; i < GameDefine.MAX_HORSE_COUNT; i ++ )
		{
			transform.FindChild( "Cap" + i ).gameObject.SetActive( RootData.instance.m_CurrentRaceData.horseEntryCount > i );
		}

		// The race start sound is skipped in the lobby room.
		if( !RootData.instance.isLobbyRoom )
		{
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.DERBY_RACE_0, SoundLayer.Simulation, SoundTag.None, false, 1);
		}
	}

	public override void OnLeave()
	{
		base.OnLeave();
	}

	//== Functions ===============================
	public void ReplayStart()
	{
		// Resets the result rows for a replay: reward sprites are hidden and reward labels go back
		// to green, which delayShowRank later turns gold.
		m_panelRankResult.gameObject.SetActive( true );
		m_rank0.FindChild( "sprite_reward" ).gameObject.SetActive( false );
		m_rank0.FindChild( "label_reward" ).GetComponent<UILabel>().color = new Color( 0.58f, 0.8f, 0.2f );
		m_rank1.FindChild( "label_reward" ).GetComponent<UILabel>().color = new Color( 0.58f, 0.8f, 0.2f );
		m_rank1.FindChild( "sprite_reward" ).gameObject.SetActive( false );
		m_rank2.FindChild( "label_reward" ).GetComponent<UILabel>().color = new Color( 0.58f, 0.8f, 0.2f );
		m_rank2.FindChild( "sprite_reward" ).gameObject.SetActive( false );
	}

	private void ShowRank(int rank)
	{
		// Runs the row reveal as a coroutine so its waits do not block the caller.
		StartCoroutine( delayShowRank( rank ) );
		return;
	}

	private void ShowNextMatch()
	{
		// The result sequence runs as a coroutine while the betting board opens at once and
		// isPlaying is cleared.
		StartCoroutine("delayShowResult");

		showBettingBoard();
		isPlaying = false;
	}

	private void showBettingBoard()
	{
		// The board shows only when the race has at least one bet; the bet values are copied into
		// a list for the rate controller, and its changed-rate array then fills the scroll view
		// from the first item.
		ArrayList arrayStorage = new ArrayList();
		string key = RootData.instance.m_CurrentRaceData.endDate.ToString();
		bool value = UserData.instance.m_dicBettingData.ContainsKey( key ) &&
					 UserData.instance.m_dicBettingData[key] != null &&
					 UserData.instance.m_dicBettingData[key].Count > 0;

		m_panelBettingBoard.SetActive( value );

		if (value)
		{
			foreach (var data in UserData.instance.m_dicBettingData[key])
			{
				arrayStorage.Add( data.Value );
			}

			m_bettingBoardScrollView.GetComponent<BettingBoardRateController>().CopyBettingData( arrayStorage );
			m_bettingBoardScrollView.Init( m_bettingBoardScrollView.GetComponent<BettingBoardRateController>().GetChangedRateArray(), 0 );
			m_bettingBoardScrollView.ResetPosition();
		}
	}

	//== Coroutines ===============================
	IEnumerator delayShowResult()
	{
		long totalBettingMoney = 0L;
		RaceData raceData = RootData.instance.m_CurrentRaceData;
		string key = raceData.endDate.ToString();
		if( UserData.instance.m_dicBettingData.ContainsKey(key) &&
			UserData.instance.m_dicBettingData[key] != null )
		{
			foreach (var data in UserData.instance.m_dicBettingData[key])
			{
				totalBettingMoney += data.Value.money;
			}
		}

		// The total payout is the sum of the three per-type payouts from OnEnter, and any positive
		// sum counts as a win.
		long reward = m_singleReward + m_doubleReward + m_trioReward;
		bool isWin = reward > 0;
		m_panelNextMatch.Show( isWin );

		// The race reward is applied on both win and loss, before any win animation.
		UserData.instance.ApplyRaceReward();
		if( isWin )
		{
			m_panelNextMatch.setRewardMoney( reward );

			// On a win the countdown and button sit lower to make room for the reward label; the
			// toggle shows only when logged in to Facebook.
			m_panelNextMatch.transform.FindChild( "CountDown" ).localPosition = new Vector3( 139.25f, -82f, 0f );
			m_panelNextMatch.transform.FindChild( "Button" ).localPosition = new Vector3( 0f, -82f, 0f );
			if( Facebook.Unity.FB.IsLoggedIn )
			{
				m_panelNextMatch.transform.FindChild( "Toggle" ).gameObject.SetActive( true );
				m_panelNextMatch.transform.FindChild( "Toggle" ).localPosition = new Vector3( -208f, -145f, 0f );
			}
			else
			{
				m_panelNextMatch.transform.FindChild( "Toggle" ).gameObject.SetActive( false );
			}

			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_2, SoundLayer.Game,
					SoundTag.Derby, false, 1f);

			// Animation Win
			transform.GetComponent<Animation>().Play( "RacingResultWin" );

			// Timeline after the win animation starts: at 0.5 s the reward label counts up from 0
			// over 1.5 s, at 1.0 s the gold effect and user info update fire, and at 1.5 s the
			// label is set to the final amount.
			yield return new WaitForSeconds( 0.5f );

			// Animate total money
			m_panelNextMatch.transform.FindChild( "label_reward" ).gameObject.SetActive( true );
			m_panelNextMatch.transform.FindChild( "label_reward" ).GetComponent<DynamicLabel>().SetValue( 0, reward, 1.5f );

			yield return new WaitForSeconds( 0.5f );

			BaseSingleton<MgrSound>.Instance.PlaySound( CommonSound.COMMON_GOLD_UPCOUNT, SoundLayer.None, SoundTag.None, false);
			RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_DERBY_MONEY );
			RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.UpdateUserInfo );

			yield return new WaitForSeconds( 0.5f );

			// Animate display result
			m_panelNextMatch.transform.FindChild( "label_reward" ).GetComponent<DynamicLabel>().label.text = "$" + reward;
		}
		else
		{
			// On a loss the toggle is hidden and the countdown and button move up to y 15.
			m_panelNextMatch.transform.FindChild( "Toggle" ).gameObject.SetActive( false );

			m_panelNextMatch.transform.FindChild( "CountDown" ).localPosition = new Vector3( 139.25f, 15f, 0f );
			m_panelNextMatch.transform.FindChild( "Button" ).localPosition = new Vector3( 0f, 15f, 0f );
		}
	}

	IEnumerator delayShowRank(int rank)
	{
		bool isWin = false;
		Transform item = null;
		long reward = 0L;
		// rank must be 0, 1 or 2; any other value leaves item null and the FindChild calls below
		// throw. Each rank maps to one bet type's payout, which is logged and added to the score
		// even when it is 0.
		if( rank == 0 )
		{
			item = m_rank0;
			reward = m_singleReward;
			if( m_singleReward > 0L )
			{
				isWin = true;
			}

			// Log
			GameLogManager.instance.log( "horse_get_gold", m_singleReward );
			PlayLogManager.instance.log( "horse_get_gold", m_singleReward );
			UserData.instance.addScore( m_singleReward );
		}
		else if( rank == 1 )
		{
			item = m_rank1;
			reward = m_doubleReward;
			if( m_doubleReward > 0L )
			{
				isWin = true;
			}

			// Log
			GameLogManager.instance.log( "horse_get_gold", m_doubleReward );
			PlayLogManager.instance.log( "horse_get_gold", m_doubleReward );
			UserData.instance.addScore( m_doubleReward );
		}
		else if( rank == 2 )
		{
			item = m_rank2;
			reward = m_trioReward;
			if( m_trioReward > 0L )
			{
				isWin = true;
			}

			// Log
			GameLogManager.instance.log( "horse_get_gold", m_trioReward );
			PlayLogManager.instance.log( "horse_get_gold", m_trioReward );
			UserData.instance.addScore( m_trioReward );
		}

		// Show reward sprite
		item.FindChild( "sprite_reward" ).gameObject.SetActive( isWin );
		// Show coin image
		item.FindChild( "sprite_coin" ).gameObject.SetActive( isWin );
		// Change text color
		item.FindChild( "label_reward" ).GetComponent<UILabel>().color = new Color( 1, 0.85f, 0);
		// Animate
		TweenPosition.Begin( item.gameObject, 0.2f, new Vector3( 5, item.transform.localPosition.y, 0) );
		// Waits out the 0.2 s tween that slides the row from its off-screen x to 5, then starts
		// the label count-up.
		yield return new WaitForSeconds( 0.2f );

		// Animate total money
		item.FindChild("label_reward").GetComponent<DynamicLabel>().SetValue(0, reward, 0.5f);

		// Play SFX
		BaseSingleton<MgrSound>.Instance.PlaySound( CommonSound.DERBY_RACE_RESUT, SoundLayer.Simulation, SoundTag.None, false);


		// Animate 1st Rank
		if( rank == 0 )
		{
			// Only a winning row flickers, and the trio row never does.
			if( isWin )
			{
				StartCoroutine( delayFlicker0() );
			}
		}
		else if( rank == 1 )
		{
			if( isWin )
			{
				StartCoroutine( delayFlicker1() );
			}

			// check Reward Series!
			if( UserData.instance.GetRaceRewardMoney( RootData.instance.m_CurrentRaceData.endDate ) > 0L )
			{
				// The overall result is checked only on the rank 1 reveal, using the reward money
				// stored for this race's endDate. After 0.3 s it plays the reward animation, calls
				// AddDailyMissionCount(2, 1) and logs each bet type that paid.
				yield return new WaitForSeconds( 0.3f );

				RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.PlayDerbyRewardAnimation );

				// Daily Mission
				UserData.instance.AddDailyMissionCount( 2, 1 );
				RootData.instance.m_RootView.Notify( NOTIFICATION_TYPE.UpdateMenuInfo );

				// Log
				GameLogManager.instance.log( "horse_win", 1 );
				PlayLogManager.instance.log( "horse_win", 1 );

				if( m_singleReward > 0 )
				{
					GameLogManager.instance.log( "horse_single_win", 1 );
					PlayLogManager.instance.log( "horse_single_win", 1 );

					PlayLogManager.instance.log( "horse_single_max_bet", 0, m_singleMaxBet );
					PlayLogManager.instance.log( "horse_max_bet", 0, m_singleMaxBet );
				}

				if( m_doubleReward > 0 )
				{
					GameLogManager.instance.log( "horse_double_win", 1 );
					PlayLogManager.instance.log( "horse_double_win", 1 );

					PlayLogManager.instance.log( "horse_double_max_bet", 0, m_doubleMaxBet );
					PlayLogManager.instance.log( "horse_max_bet", 0, m_doubleMaxBet );
				}

				if( m_trioReward > 0 )
				{
					GameLogManager.instance.log( "horse_trio_win", 1 );
					PlayLogManager.instance.log( "horse_trio_win", 1 );

					PlayLogManager.instance.log( "horse_trio_max_bet", 0, m_trioMaxBet );
					PlayLogManager.instance.log( "horse_max_bet", 0, m_trioMaxBet );
				}
			}
			else
			{
				// A loss is logged only when the race has a bet entry.
				string key = RootData.instance.m_CurrentRaceData.endDate.ToString();
				if( UserData.instance.m_dicBettingData.ContainsKey( key ) &&
					UserData.instance.m_dicBettingData[key] != null )
				{
					GameLogManager.instance.log( "horse_fail", 1 );
					PlayLogManager.instance.log( "horse_fail", 1);
				}
			}
		}

		yield break;
	}

	IEnumerator delayFlicker0()
	{
		// Flicker
		yield return new WaitForSeconds( 0.7f );
		// Waits 0.7 s, then hides and reshows the sprite five times at 0.3 s steps, about 3.7 s in
		// all, and ends visible.
		for( int i = 0; i < 5; i++ )
		{
			yield return new WaitForSeconds( 0.3f );
			m_sprite_reward0.gameObject.SetActive( false );
			yield return new WaitForSeconds( 0.3f );
			m_sprite_reward0.gameObject.SetActive( true );
		}
		yield break;
	}

	IEnumerator delayFlicker1()
	{
		// Flicker
		yield return new WaitForSeconds( 0.7f );
		// Same timing as delayFlicker0, for the second-place reward sprite.
		for( int i = 0; i < 5; i++ )
		{
			yield return new WaitForSeconds( 0.3f );
			m_sprite_reward1.gameObject.SetActive( false );
			yield return new WaitForSeconds( 0.3f );
			m_sprite_reward1.gameObject.SetActive( true );
		}
		yield break;
	}

	//중복코드, 이 페이지에서 사용해서 생성
	public override void SlideInOut(bool In)
	{
		// Sliding in sets the sound volume by the derby tag.
		base.SlideInOut(In);

		// 배경음악 적용.
		if(In)
		{
			BaseSingleton<MgrSound>.Instance.SetVolumeGameTag(SoundTag.Derby);
		}
	}
}
