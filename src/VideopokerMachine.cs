/*
 * Runs one video poker machine as a state machine in which setState performs each transition and
 * the public actions deal, draw, payout, doubleGame and checkDouble call it only when the current
 * state allows. A round goes from POKER_READY (shuffle and deal five cards) to POKER_DEAL;
 * POKER_DRAW then replaces unheld cards, and POKER_CHECK scores the hand through checkPay, which
 * reads playerCardStateTable through the rank and suit helpers. A win can be paid out or taken
 * into the double game, where one more drawn card's type multiplies winPaid or zeroes it. Each
 * transition is passed on to the frame given in setData, which must be set before any other call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 비디오 포커 기계
/// </summary>
public class VideopokerMachine
{
	public VideopokerState state;
	public VideopokerPayTableData payTableData 	= null;

	public static int DOUBLE_CARD_COUNT			= 4;
	public static int PLAYER_CARD_COUNT 		= 5;
	public static int CARD_NUMBER_COUNT 		= 13;
	public static int CARD_TYPE_COUNT 			= 4;
	public static int BET_MAX_COUNT				= 5;

	private FrameSubVideopoker frame;

	/// <summary>
	/// pullDeck removes drawn indices from the front, so after a shuffle this list holds only card
	/// indices not yet dealt.
	/// </summary>
	public List<int> deck								= new List<int>();	// 음수는 사용된(뽑힌) 카드 인덱스
	/// <summary>
	/// Indexed [type, number - 1]; each cell holds the hand slot (0 to 4) holding that card, or -1,
	/// so card numbers must run 1 to 13 and types 0 to 3.
	/// </summary>
	public int[,] playerCardStateTable					= new int[CARD_TYPE_COUNT, CARD_NUMBER_COUNT];
	/// <summary>
	/// 이번에 지급된 총 금액입니다.
	/// </summary>
	public long winPaid									= 0L;



	/// <summary>
	/// 현재 보유중인 카드 인덱스
	/// </summary>
	public int[] playerCardIndexArray 					= new int[PLAYER_CARD_COUNT];
	/// <summary>
	/// 플레이어가 선택한 카드 상태 0 or 1
	/// </summary>
	public int[] playerHoldStateArray					= new int[PLAYER_CARD_COUNT];
	/// <summary>
	/// 카드의 승리 상태 0 or 1
	/// </summary>
	public int[] cardWinStateArray						= new int[PLAYER_CARD_COUNT];

	/// <summary>
	/// 더블 게임용 hi lo 카드 인덱스 배열 0 ~ 3
	/// 가장 첫 인덱스가 현재 보여지는 카드
	/// </summary>
	public List<int> doubleCardIndexArray				= new List<int>();
	/// <summary>
	/// 현재 베팅 인덱스
	/// </summary>
	public int currentBetIndex;
	/// <summary>
	/// 현재 베팅금액
	/// </summary>
	public int currentBetAmount;

	/// <summary>
	/// 더블게임에서 맞힌 케이스체크
	/// </summary>
	public int doubleCheckType;
	/// <summary>
	/// 선택 케이스 박스 인덱스
	/// </summary>
	public int doublePlayerSelectType;

	void Start()
	{

	}

	/// <summary>
	/// Must be called first, because every setState branch that acts calls frame.setState and would
	/// fail on a null frame.
	/// </summary>
	public void setData( FrameSubVideopoker _frame, int _betAmount )
	{
		this.frame 				= _frame;
		this.currentBetAmount	= _betAmount;
		setState( VideopokerState.POKER_READY );
	}

	/// <summary>
	/// 상태값을 재설정합니다.
	/// </summary>
	/// <param name="_state">State.</param>
	public void setState( VideopokerState _state )
	{
		if( _state == VideopokerState.POKER_READY )
		{
			// POKER_READY rebuilds the whole round but leaves winPaid alone; it is cleared only by
			// POKER_DEAL or a lost double.
			doubleCardIndexArray.Clear();
			doublePlayerSelectType		= 0;
			payTableData				= null;
			deck.Clear();
			for( int i = 0; i < CARD_SETTING.cards.Count; i++ )
			{
				deck.Add( CARD_SETTING.cards[i].idx );
			}
			UtilArray.Shuffle<int>( ref deck );
			UtilArray.Shuffle<int>( ref deck );
			UtilArray.Shuffle<int>( ref deck );

			for( int j = 0; j < CARD_TYPE_COUNT; j++ )
			{
				for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
				{
					playerCardStateTable[j, i]	= -1;
				}
			}

			// The five cards are dealt here rather than in POKER_DEAL, which only clears winPaid
			// and publishes the state.
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				int idx						= pullDeck();
				CardData cd					= CARD_SETTING.cards[idx];
				playerCardStateTable[cd.type, cd.number - 1]	= i;

				playerCardIndexArray[i]								= idx;
				playerHoldStateArray[i]								= 0;
				cardWinStateArray[i]								= 0;
			}

			state						= _state;
			frame.setState( _state );
		}
		else if( _state == VideopokerState.POKER_DEAL )
		{
			winPaid						= 0L;
			state						= _state;
			frame.setState( _state );
		}
		else if( _state == VideopokerState.POKER_DRAW )
		{
			// Only slots whose hold flag is 0 are replaced: the old card's table cell goes back to
			// -1 before the new card's cell gets the slot, so the table always holds exactly five
			// entries.
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				if( playerHoldStateArray[i] == 0 )
				{
					int idx						= playerCardIndexArray[i];
					CardData cd					= CARD_SETTING.cards[idx];
					playerCardStateTable[cd.type, cd.number - 1]	= -1;

					idx							= pullDeck();
					cd							= CARD_SETTING.cards[idx];
					playerCardStateTable[cd.type, cd.number - 1]	= i;
					playerCardIndexArray[i]		= idx;
				}
			}
			state						= _state;
			frame.setState( _state );
		}
		else if( _state == VideopokerState.POKER_CHECK )
		{
			// The frame sees POKER_CHECK first, then either POKER_WIN, or POKER_LOSE while the
			// machine itself returns to POKER_READY so that deal is accepted.
			payTableData				= checkPay();
			frame.setState( VideopokerState.POKER_CHECK );
			if( payTableData != null )
			{
				// Example: pay 9, currentBetIndex 2 and currentBetAmount 100 give 9 * 3 * 100 =
				// 2700.
				winPaid	= (long)( payTableData.pay * ( this.currentBetIndex + 1 ) * currentBetAmount );
				state					= VideopokerState.POKER_WIN;
				frame.setState( VideopokerState.POKER_WIN );
			}
			else
			{
				state					= VideopokerState.POKER_READY;
				frame.setState( VideopokerState.POKER_LOSE );
			}
		}
		else if( _state == VideopokerState.POKER_WIN )
		{

		}
		else if( _state == VideopokerState.POKER_LOSE )
		{

		}
		else if( _state == VideopokerState.DOUBLE_READY )
		{
			// The history is cleared only in POKER_READY, so repeated doubles keep it at four or
			// more entries and add nothing here.
			int t = Mathf.Max( 0, 4 - doubleCardIndexArray.Count );//현재 카드 수가 4보다 작으면 4까지 초기화.
			for( int i = 0; i < t; i++ )
			{
				doubleCardIndexArray.Add( UnityEngine.Random.Range( 0, 4 ) );
			}
			state					= VideopokerState.DOUBLE_READY;
			frame.setState( VideopokerState.DOUBLE_READY );
		}
		else if( _state == VideopokerState.DOUBLE_CHECK )
		{
			// Draws from the same deck as the hand, so the deck must still hold a card; the drawn
			// type goes to the front of the history.
			int idx					= pullDeck();
			doubleCheckType			= CARD_SETTING.cards[idx].type;
			doubleCardIndexArray.Insert( 0, doubleCheckType );
			bool isWin				= false;
			// Selections 0 to 3 must match the type exactly and pay four times; 4 and 5 each win
			// on two of the four types and pay double.
			if( doublePlayerSelectType < CARD_TYPE_COUNT )//일반
			{
				if( doublePlayerSelectType == doubleCheckType )
				{
					isWin			= true;
					// Example: a winPaid of 2700 becomes 10800; a later loss sets it to 0.
					winPaid				*= 4;
				}
			}
			else if( doublePlayerSelectType == 4 )//H
			{
				if( doubleCheckType == 1 || doubleCheckType == 2 )
				{
					isWin			= true;
					winPaid			*= 2;
				}
			}
			else if( doublePlayerSelectType == 5 )//L
			{
				if( doubleCheckType == 0 || doubleCheckType == 3 )
				{
					isWin			= true;
					winPaid			*= 2;
				}
			}

			if( isWin )
			{
				state				= VideopokerState.DOUBLE_WIN;
				frame.setState( VideopokerState.DOUBLE_CHECK );
				frame.setState( VideopokerState.DOUBLE_WIN );
			}
			else
			{
				winPaid				= 0L;
				state				= VideopokerState.DOUBLE_LOSE;
				frame.setState( VideopokerState.DOUBLE_CHECK );
				frame.setState( VideopokerState.DOUBLE_LOSE );
			}
		}
	}

	private int pullDeck()
	{
		// Throws if the deck is empty.
		int result					= deck[0];
		deck.RemoveAt( 0 );
		return result;
	}

	public void payout()
	{
		// Resets through POKER_READY without touching winPaid, so the caller can still read the
		// amount afterwards.
		if( state == VideopokerState.POKER_WIN || state == VideopokerState.DOUBLE_WIN )
			setState( VideopokerState.POKER_READY );
	}

	public void doubleGame()
	{
		if( state == VideopokerState.POKER_WIN || state == VideopokerState.DOUBLE_WIN )
			setState( VideopokerState.DOUBLE_READY );
	}

	public void checkDouble( int index )
	{
		if( state == VideopokerState.DOUBLE_READY )
		{
			doublePlayerSelectType		= index;
			setState( VideopokerState.DOUBLE_CHECK );
		}
	}

	public void deal()
	{
		// DOUBLE_WIN is not accepted here, so a won double must end through payout or another
		// doubleGame.
		if( state == VideopokerState.POKER_READY || state == VideopokerState.POKER_WIN || state == VideopokerState.POKER_LOSE || state == VideopokerState.DOUBLE_LOSE )
		{
			setState( VideopokerState.POKER_READY ); // 카드를 다시 섞고 카드를 준비.
			setState( VideopokerState.POKER_DEAL );  // 카드를 나눠줌.
		}
	}

	public void draw()
	{
		if( state == VideopokerState.POKER_DEAL )
		{
			setState( VideopokerState.POKER_DRAW );  // 선택되지 않은 카드를 다시 나눠줌.
			setState( VideopokerState.POKER_CHECK ); // 승리족보가 있는지 체크.
		}
	}

	/// <summary>
	/// 현재 족보를 체크하고 승리족보가 있다면 승리족보 정보를 반환하고 그렇지 않다면 null을 반환합니다.
	/// </summary>
	/// <returns>The pay.</returns>
	public VideopokerPayTableData checkPay()
	{
		// Hands are tested from highest to lowest and the first match returns, so a straight flush
		// is never also reported as a flush or a straight.
		int flush_t						= getFlushType();
		// hasMountain is checked before hasStraight because hasStraight cannot see 10-J-Q-K-A: it
		// starts from 1 and then finds 2 missing.
		if( flush_t >= 0 && hasMountain() )
		{
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				cardWinStateArray[i]	= 1;
			}

			return MgrTable.GetValue <VideopokerPayTableData>("uid", "0");		//Royal straight flush
		}
		if( flush_t >= 0 && hasStraight() )
		{
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				cardWinStateArray[i]	= 1;
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "1");		//Straight flush
		}
		// Counts are exact, so four of a kind is not seen as three of a kind here or below.
		if( hasPairCardCount( 4 ) >= 1 )
		{
			for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
			{
				int num					= i + 1;
				if( getNumberCount( num ) >= 4 )
				{
					for( int j = 0; j < CARD_TYPE_COUNT; j++ )
					{
						int cardIdx		= playerCardStateTable[j, i];
						if( cardIdx >= 0 )
						{
							cardWinStateArray[cardIdx]	= 1;
						}
					}
					break;
				}
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "2");		//Four of a kind
		}
		// Needs one rank with exactly three cards and another with exactly two.
		if( hasPairCardCount( 3 ) >= 1 && hasPairCardCount( 2 ) >= 1 )
		{
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				cardWinStateArray[i]	= 1;
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "3");		//Full House
		}
		if( flush_t >= 0 )
		{
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				cardWinStateArray[i]	= 1;
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "4");//Flush
		}
		// Reached only without a flush, so both the ace-high run and ordinary runs count as a
		// plain straight.
		if( hasStraight() || hasMountain() )
		{
			for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
			{
				cardWinStateArray[i]	= 1;
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "5");		//Straight
		}
		if( hasPairCardCount( 3 ) >= 1 )
		{
			for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
			{
				int num					= i + 1;
				if( getNumberCount( num ) >= 3 )
				{
					for( int j = 0; j < CARD_TYPE_COUNT; j++ )
					{
						int cardIdx		= playerCardStateTable[j, i];
						if( cardIdx >= 0 )
						{
							cardWinStateArray[cardIdx]	= 1;
						}
					}
					break;
				}
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "6");		//Three of a kind
		}
		// Every rank with two or more cards is marked; only the two pairs remain at this point.
		if( hasPairCardCount( 2 ) >= 2 )
		{
			for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
			{
				int num					= i + 1;
				if( getNumberCount( num ) >= 2 )
				{
					for( int j = 0; j < CARD_TYPE_COUNT; j++ )
					{
						int cardIdx		= playerCardStateTable[j, i];
						if( cardIdx >= 0 )
						{
							cardWinStateArray[cardIdx]	= 1;
						}
					}
				}
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "7");		//Two pair
		}
		// The flag counts only pairs of 1 or 11 to 13; example: a pair of 10s returns 0 and the
		// hand falls through to null.
		if( hasPairCardCount( 2, true ) >= 1 )
		{
			for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
			{
				int num					= i + 1;
				if( getNumberCount( num ) >= 2 )
				{
					for( int j = 0; j < CARD_TYPE_COUNT; j++ )
					{
						int cardIdx		= playerCardStateTable[j, i];
						if( cardIdx >= 0 )
						{
							cardWinStateArray[cardIdx]	= 1;
						}
					}
					break;
				}
			}
			return MgrTable.GetValue <VideopokerPayTableData>("uid", "8");		//JacksOrBetter
		}

		return null;
	}

	/// <summary>
	/// 카드 상태 맵에서 유효 플러쉬 타입을 반환합니다.
	/// </summary>
	/// <returns>The flush type.</returns>
	private int getFlushType()
	{
		// A type whose row has five occupied cells is returned; with five cards at most one type
		// can qualify.
		for( int i = 0; i < CARD_TYPE_COUNT; i++ )
		{
			int count					= 0;
			for( int j = 0; j < CARD_NUMBER_COUNT; j++ )
			{
				if( playerCardStateTable[i, j] >= 0 )
				{
					count++;
				}
			}
			if( count == PLAYER_CARD_COUNT )
				return i;
		}
		return -1;
	}

	private bool hasMountain()
	{
		return	getNumberCount( 1 ) == 1 &&
				getNumberCount( 10 ) == 1 &&
				getNumberCount( 11 ) == 1 &&
				getNumberCount( 12 ) == 1 &&
				getNumberCount( 13 ) == 1;
	}

	private bool hasBackStraight()
	{
		return	getNumberCount( 1 ) == 1 && getNumberCount( 2 ) == 1 && getNumberCount( 3 ) == 1 && getNumberCount( 4 ) == 1 && getNumberCount( 5 ) == 1;
	}

	private bool hasStraight()
	{
		// Finds the lowest rank held once, then requires the next four ranks to be held once each;
		// example: 5, 6, 7, 8, 9 starts at 5 and passes, while 3, 4, 5, 6, 6 fails at 6.
		int startNumber					= 0;
		for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
		{
			int num						= i + 1;
			if( getNumberCount( num ) == 1 )
			{
				startNumber				= num;
				break;
			}
		}

		// Ranks above 13 stop the run, so no wrap past the highest number is allowed.
		for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
		{
			int num						= startNumber + i;
			if( num > CARD_NUMBER_COUNT || getNumberCount( num ) != 1 )
				return false;
		}
		return true;
	}

	private int hasPairCardCount( int pairCount, bool isJackOfBetter = false )
	{
		int res						= 0;
		for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
		{
			int num					= i + 1;
			if( getNumberCount( num ) == pairCount )
			{
				if( isJackOfBetter )
				{
					if( num == 1 || num >= 11 )
					{
						res++;
					}
				}
				else
				{
					res++;
				}
			}
		}
		return res;
	}

	private List<CardData> getSequentialCardDataList( int[] cardIndex )
	{
		List<CardData> res			= new List<CardData>();
		for( int i = 0; i < cardIndex.Length; i++ )
		{
			res.Add( CARD_SETTING.cards[ cardIndex[i] ] );
		}
		res.Sort( new CardDataNumberCompare() );
		return res;
	}

	private int getNumberCount( int number )
	{
		int res						= 0;
		// Counts occupied cells across the four type rows for one number, which also gives pair
		// sizes.
		for( int i = 0; i < 4; i++ )
		{
			if( playerCardStateTable[i, number - 1] >= 0 )
				res++;
		}
		return res;
	}

	public string getInfoCardStateTable()
	{
		// Builds a text dump with one row per number and one column per type, showing the slot or
		// -1.
		string res		= "<CARD STATE TABLE INFO>\n00   c d h s\n--------------";
		for( int i = 0; i < CARD_NUMBER_COUNT; i++ )
		{
			res		+= "\n" + UtilString.ZeroNumberFormat( i + 1 ) + " : ";
			for( int j = 0; j < CARD_TYPE_COUNT; j++ )
			{
				res	+= playerCardStateTable[j, i] + " ";
				
			}
		}
		return res;
	}

	/// <summary>
	/// Gets the count of player hold state.
	/// </summary>
	/// <returns>The player hold state count.</returns>
	public int getPlayerHoldStateCount()
	{
		// Hold flags are 0 or 1; only 1 counts.
		int res	= 0;
		for( int i = 0; i < PLAYER_CARD_COUNT; i++ )
		{
			if( playerHoldStateArray[i] == 1 )
				res++;
		}

		return res;
	}
}
