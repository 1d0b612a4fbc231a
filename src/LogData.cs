[System.Serializable]
public struct LogData
{
	#region souce_code
	#region into_class
	/// <summary>
	/// 들어올때 클래스 등급별 인원수
	/// </summary>
	public int into_bronze_class;
	/// <summary>
	/// Same count as into_bronze_class, for the silver class on entry.
	/// </summary>
	public int into_silver_class;
	public int into_gold_class;
	public int into_platinum_class;
	public int into_diamond_class;

	/// <summary>
	/// 들어올때 동등클래스 인원수
	/// </summary>
	public int into_bronze_own_class;
	/// <summary>
	/// Own-class counterpart of the silver count, counted on entry.
	/// </summary>
	public int into_silver_own_class;
	public int into_gold_own_class;
	public int into_platinum_own_class;
	public int into_diamond_own_class;







	#endregion
	#region horse
	/// <summary>
	/// horse 총 플레이 카운트
	/// </summary>
	public int horse_play_count;
	/// <summary>
	/// horse 토큰 사용 량
	/// </summary>
	public long horse_use_gold;
	/// <summary>
	/// horse 토큰 획득크기
	/// </summary>
	public long horse_get_gold;
	/// <summary>
	/// horse 승리 회수
	/// </summary>
	public int horse_win;
	/// <summary>
	/// horse 패배 횟수
	/// </summary>
	public int horse_fail;
	/// <summary>
	/// horse 단승식 구매 횟수
	/// </summary>
	public int horse_single;
	/// <summary>
	/// horse double 구매 횟수
	/// </summary>
	public int horse_double;
	/// <summary>
	/// horse 단승식 획득 크기
	/// </summary>
	public long horse_get_gold_single;
	/// <summary>
	/// horse double 획득 크기
	/// </summary>
	public long horse_get_gold_double;
	/// <summary>
	/// horse 단승식 승리 회수
	/// </summary>
	public int horse_single_win;
	/// <summary>
	/// horse double 승리 회수
	/// </summary>
	public int horse_double_win;
	/// <summary>
	/// Trio counters are reset in init together with the other horse counters.
	/// </summary>
	public int horse_trio_win;
	public int horse_trio;

	/// <summary>
	/// One counter per bet index, 0 through 4, matching the five bet steps.
	/// </summary>
	public int horse_bet_index_0;
	public int horse_bet_index_1;
	public int horse_bet_index_2;
	public int horse_bet_index_3;
	public int horse_bet_index_4;
	#endregion
	#region slot
	/// <summary>
	/// 슬롯 총 플레이 횟수
	/// </summary>
	public int slot_play_count;
	/// <summary>
	/// slot 토큰 사용 량
	/// </summary>
	public long slot_use_gold;
	/// <summary>
	/// slot 토큰 획득크기
	/// </summary>
	public long slot_get_gold;
	/// <summary>
	/// slot 승리 회수
	/// </summary>
	public int slot_win;
	/// <summary>
	/// slot 패배 횟수
	/// </summary>
	public int slot_fail;
	/// <summary>
	/// slot double 구매 횟수
	/// </summary>
	public int slot_double;
	/// <summary>
	/// slot double 완주 횟수
	/// </summary>
	public int slot_double_check_out;
	/// <summary>
	/// slot double 완주하여 카드를 맞춘 횟수
	/// </summary>
	public int slot_double_win;
	/// <summary>
	/// slot double 완주했지만 카드를 못맞춘 횟수
	/// </summary>
	public int slot_double_fail;

	/// <summary>
	/// 마지막 슬롯 베팅 인덱스
	/// </summary>
	public int slot_bet_index;
	#endregion
	#region Baccarat
	/// <summary>
	/// Baccarat 총 플레이 횟수
	/// </summary>
	public int baccarat_play_count;
	/// <summary>
	/// Baccarat 토큰 사용 량
	/// </summary>
	public long baccarat_use_gold;
	/// <summary>
	/// Baccarat 토큰 획득크기
	/// </summary>
	public long baccarat_get_gold;
	/// <summary>
	/// Baccarat 승리 회수
	/// </summary>
	public int baccarat_win;
	/// <summary>
	/// Baccarat 패배 횟수
	/// </summary>
	public int baccarat_fail;
	#endregion
	#region Bingo
	/// <summary>
	/// Bingo 총 플레이 횟수
	/// </summary>
	public int bingo_play_count; 
	/// <summary>
	/// Bingo 토큰 사용 량
	/// </summary>
	public long bingo_use_gold;
	/// <summary>
	/// Bingo 토큰 획득크기
	/// </summary>
	public long bingo_get_gold;
	/// <summary>
	/// Bingo 승리 회수
	/// </summary>
	public int bingo_win;
	/// <summary>
	/// Bingo 패배 횟수
	/// </summary>
	public int bingo_fail;
	/// <summary>
	/// Bingo onecard 구매 횟수
	/// </summary>
	public int bingo_one_card;
	/// <summary>
	/// Bingo twocard 구매 횟수
	/// </summary>
	public int bingo_two_card;
	/// <summary>
	/// Bingo threecard 구매 횟수
	/// </summary>
	public int bingo_three_card;
	/// <summary>
	/// Bingo add ball 구매 횟수
	/// </summary>
	public int bingo_add_ball;
	/// <summary>
	/// Bingo add ball 취소 횟수
	/// </summary>
	public int bingo_add_ball_cancel;
	#endregion
	#region Gacha
	/// <summary>
	/// 티켓 가챠 회수
	/// </summary>
	public int ticket_gacha;
	/// <summary>
	/// 티켓 가챠 획득 골드 량
	/// </summary>
	public long ticket_gacha_get_gold;
	/// <summary>
	/// 캐시 가챠 회수
	/// </summary>
	public int cash_gacha;
	/// <summary>
	/// 캐시 가챠 획득 골드 량
	/// </summary>
	public long cash_gacha_get_gold;
	#endregion
	#region A_AD
	/// <summary>
	/// 유니티 광고 호출 회수
	/// </summary>
	public int view_ad_unity;
	/// <summary>
	/// 구글 광고 호출 회수
	/// </summary>
	public int view_ad_google;
	/// <summary>
	/// 광고 없는 버전 호출 회수
	/// </summary>
	public int view_ad_none;
	/// <summary>
	/// 파이 에드 호출 회수
	/// </summary>
	public int view_ad_fyber;
	/// <summary>
	/// 헤이 에드 호출 회수
	/// </summary>
	public int view_ad_heyzap;
	#endregion
	#region mission
	/// <summary>
	/// 매일미션 발동 로그
	/// </summary>
	public int day_mission_0;
	/// <summary>
	/// Each day_mission_N counts how often daily mission N fired, N from 0 to 15.
	/// </summary>
	public int day_mission_1;
	public int day_mission_2;
	public int day_mission_3;
	public int day_mission_4;
	public int day_mission_5;
	public int day_mission_6;
	public int day_mission_7;
	public int day_mission_8;
	public int day_mission_9;
	public int day_mission_10;
	public int day_mission_11;
	public int day_mission_12;
	public int day_mission_13;
	public int day_mission_14;
	public int day_mission_15;
	#endregion
	#region horse_play_ing
	/// <summary>
	/// horse 를 플레이 중에 슬롯으로 이동한 회수
	/// </summary>
	public int horse_betting_play_slot;
	/// <summary>
	/// horse 를 플레이 중에 바카라로 이동한 회수
	/// </summary>
	public int horse_betting_play_baccarat;
	/// <summary>
	/// horse 를 플레이 중에 빙고로 이동한 회수
	/// </summary>
	public int horse_betting_play_bingo;
	/// <summary>
	/// horse 를 플레이 중에 setting exit home 등으로 이동하거나 나간 경우 발생 횟수
	/// </summary>
	public int horse_betting_play_other_games_count;
	#endregion
	#region tout
	/// <summary>
	/// 튜토리얼 시작 플래그가 ON 되는 시점
	/// </summary>
	public int toutorial_start;
	#endregion
	#region videl_poker
	/// <summary>
	/// 비디오 포커 승리시 증가 변수
	/// </summary>
	public int video_poker_win;
	/// <summary>
	/// 비디오 포커 패배시 증가 변수
	/// </summary>
	public int video_poker_fail;
	/// <summary>
	/// 비디오 포커 더블게임 맞춘 경우
	/// </summary>
	public int video_poker_double_win;
	/// <summary>
	/// 비디오 포커 더블게임 실패한 경우
	/// </summary>
	public int video_poker_double_fail;
	/// <summary>
	/// 비디오 포커 4배 더블게임 맞춘 경우
	/// </summary>
	public int video_poker_double_four_win;
	/// <summary>
	/// 비디오 포커 4배 더블게임 실패한 경우
	/// </summary>
	public int video_poker_double_four_fail;
	/// <summary>
	/// 비디오 포커 토큰 사용 량
	/// </summary>
	public int video_poker_use_gold;
	/// <summary>
	/// 비디오 포커 토큰 획득량
	/// </summary>
	public int video_poker_get_gold;

	/// <summary>
	/// 마지막 비디오 포커 베팅 인덱스
	/// </summary>
	public int video_poker_bet_index;
	#endregion
	#region package
	/// <summary>
	/// 패키지 구매 버튼 클릭 수
	/// </summary>
	public int package_click;

	/// <summary>
	/// Each package_open_uid_N counts openings of the package with uid N, N from 0 to 10.
	/// </summary>
	public int package_open_uid_0;
	public int package_open_uid_1;
	public int package_open_uid_2;
	public int package_open_uid_3;
	public int package_open_uid_4;
	public int package_open_uid_5;
	public int package_open_uid_6;
	public int package_open_uid_7;
	public int package_open_uid_8;
	public int package_open_uid_9;
	public int package_open_uid_10;
	#endregion 


	#region bet_horse
	/// <summary>
	/// bet_horse_winType_numIndex
	/// </summary>
	public int bet_horse_b_0;
	/// <summary>
	/// Letters b, s, g, p and d follow the class order bronze, silver, gold, platinum and diamond,
	/// and the suffix is the number index, as in bet_horse_winType_numIndex.
	/// </summary>
	public int bet_horse_s_0;
	public int bet_horse_g_0;
	public int bet_horse_p_0;
	public int bet_horse_d_0;

	public int bet_horse_b_1;
	public int bet_horse_s_1;
	public int bet_horse_g_1;
	public int bet_horse_p_1;
	public int bet_horse_d_1;

	public int bet_horse_b_2;
	public int bet_horse_s_2;
	public int bet_horse_g_2;
	public int bet_horse_p_2;
	public int bet_horse_d_2;

	public int bet_horse_b_3;
	public int bet_horse_s_3;
	public int bet_horse_g_3;
	public int bet_horse_p_3;
	public int bet_horse_d_3;

	public int bet_horse_b_4;
	public int bet_horse_s_4;
	public int bet_horse_g_4;
	public int bet_horse_p_4;
	public int bet_horse_d_4;
	#endregion

	#endregion


	/// <summary>
	/// Resets every counter; most start at 0, but a few fields are given other starting values
	/// below.
	/// </summary>
	public void init()
	{
		this.into_bronze_class							= 0;
		this.into_silver_class							= 0;
		this.into_gold_class							= 0;
		this.into_platinum_class						= 0;
		this.into_diamond_class							= 0;

		this.horse_play_count							= 0;
		this.horse_use_gold								= 0L;
		this.horse_get_gold								= 0L;
		this.horse_win									= 0;
		this.horse_fail									= 0;
		this.horse_single 								= 0;
		this.horse_double								= 0;
		this.horse_get_gold_single 						= 0L;
		this.horse_get_gold_double						= 0L;
		this.horse_single_win							= 0;
		this.horse_double_win							= 0;

		this.slot_play_count							= 0;
		this.slot_use_gold								= 0L;
		this.slot_get_gold								= 0L;
		this.slot_win									= 0;
		this.slot_fail									= 0;
		this.slot_double								= 0;
		this.slot_double_check_out						= 0;
		this.slot_double_win							= 0;
		this.slot_double_fail							= 0;

		this.baccarat_play_count						= 0;
		this.baccarat_use_gold							= 0L;
		this.baccarat_get_gold							= 0L;
		this.baccarat_win								= 0;
		this.baccarat_fail								= 0;

		this.bingo_play_count 							= 0;
		this.bingo_use_gold								= 0L;
		this.bingo_get_gold								= 0L;
		this.bingo_win									= 0;
		this.bingo_fail									= 0;
		this.bingo_one_card								= 0;
		this.bingo_two_card								= 0;
		this.bingo_three_card							= 0;
		this.bingo_add_ball								= 0;
		this.bingo_add_ball_cancel						= 0;

		this.ticket_gacha								= 0;
		this.ticket_gacha_get_gold						= 0L;
		this.cash_gacha									= 0;
		this.cash_gacha_get_gold 						= 0L;

		this.view_ad_unity								= 0;
		this.view_ad_google 							= 0;
		this.view_ad_none								= 0;
		this.view_ad_fyber								= 0;

		this.day_mission_0								= 0;
		this.day_mission_1								= 0;
		this.day_mission_2								= 0;
		this.day_mission_3								= 0;
		this.day_mission_4								= 0;
		this.day_mission_5								= 0;
		this.day_mission_6								= 0;
		this.day_mission_7								= 0;
		this.day_mission_8								= 0;
		this.day_mission_9								= 0;
		this.day_mission_10								= 0;
		this.day_mission_11								= 0;
		this.day_mission_12								= 0;
		this.day_mission_13								= 0;
		this.day_mission_14								= 0;
		this.day_mission_15								= 0;

		this.horse_betting_play_slot					= 0;
		this.horse_betting_play_baccarat				= 0;
		this.horse_betting_play_bingo 					= 0;
		// This counter starts at -1 rather than 0, so code that reads it must allow a negative
		// value.
		this.horse_betting_play_other_games_count		= -1;
		this.view_ad_heyzap								= 0;
		this.toutorial_start							= 0;

		this.horse_trio									= 0;
		this.horse_trio_win								= 0;
		this.horse_bet_index_0							= 0;
		this.horse_bet_index_1							= 0;
		this.horse_bet_index_2							= 0;
		this.horse_bet_index_3							= 0;
		this.horse_bet_index_4							= 0;

		this.video_poker_win							= 0;
		this.video_poker_fail							= 0;
		this.video_poker_double_win						= 0;
		this.video_poker_double_fail					= 0;
		this.video_poker_double_four_win				= 0;
		this.video_poker_double_four_fail				= 0;

		this.into_bronze_own_class						= 0;
		this.into_silver_own_class						= 0;
		this.into_gold_own_class						= 0;
		this.into_platinum_own_class					= 0;
		this.into_diamond_own_class						= 0;

		// These two are int while the other modes' gold totals are long, so they overflow sooner.
		this.video_poker_use_gold						= 0;
		this.video_poker_get_gold						= 0;

		this.package_click								= 0;
		this.package_open_uid_0							= 0;
		this.package_open_uid_1							= 0;
		this.package_open_uid_2							= 0;
		this.package_open_uid_3							= 0;
		this.package_open_uid_4							= 0;
		this.package_open_uid_5							= 0;
		this.package_open_uid_6							= 0;
		this.package_open_uid_7							= 0;
		this.package_open_uid_8							= 0;
		this.package_open_uid_9							= 0;
		this.package_open_uid_10						= 0;

		this.bet_horse_b_0								= 0;
		this.bet_horse_b_1								= 0;
		this.bet_horse_b_2								= 0;
		this.bet_horse_b_3								= 0;
		this.bet_horse_b_4								= 0;
		this.bet_horse_s_0								= 0;
		this.bet_horse_s_1								= 0;
		this.bet_horse_s_2								= 0;
		this.bet_horse_s_3								= 0;
		this.bet_horse_s_4								= 0;
		this.bet_horse_g_0								= 0;
		this.bet_horse_g_1								= 0;
		this.bet_horse_g_2								= 0;
		this.bet_horse_g_3								= 0;
		this.bet_horse_g_4								= 0;
		this.bet_horse_p_0								= 0;
		this.bet_horse_p_1								= 0;
		this.bet_horse_p_2								= 0;
		this.bet_horse_p_3								= 0;
		this.bet_horse_p_4								= 0;
		this.bet_horse_d_0								= 0;
		this.bet_horse_d_1								= 0;
		this.bet_horse_d_2								= 0;
		this.bet_horse_d_3								= 0;
		this.bet_horse_d_4								= 0;

		// -1 means no bet index has been recorded yet, because 0 is a valid index.
		this.slot_bet_index								= -1;
		this.video_poker_bet_index						= -1;
	}
}
