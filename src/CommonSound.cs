/// <summary>
/// Holds the string keys for sound effects and music, grouped by game: slot, baccarat, bingo,
/// derby, shared menu and reward sounds, and roulette. The fields are public static but neither
/// const nor readonly, so any code can reassign one at runtime and every later reader sees the new
/// text. Every value except BGM starts with "fx_" followed by the group name, so a key's text alone
/// shows which group it belongs to.
/// </summary>
public class CommonSound {
	/// <summary>
	/// The only key without the "fx_" prefix.
	/// </summary>
	public static string BGM = "Bgm";
	/// <summary>
	/// Slot keys keep reel start, play and stop apart, and the double-up start, card flip, win and
	/// lose as separate keys, so each step can be cued on its own.
	/// </summary>
	public static string SLOT_BET_CHANGE = "fx_slot_bet_change";
	public static string SLOT_DOUBLE_CARD_FLIP = "fx_slot_double_card_flip";
	public static string SLOT_DOUBLE_LOSE = "fx_slot_double_lose";
	public static string SLOT_DOUBLE_START = "fx_slot_double_start";
	public static string SLOT_DOUBLE_WIN = "fx_slot_double_win";
	public static string SLOT_LINE_CHANGE = "fx_slot_line_change";
	public static string SLOT_LINE_CORRECT = "fx_slot_line_correct";
	public static string SLOT_REEL_PLAY = "fx_slot_reel_play";
	public static string SLOT_REEL_START = "fx_slot_reel_start";
	public static string SLOT_REEL_STOP = "fx_slot_reel_stop";

	public static string BACCARAT_BET_SELECT = "fx_baccarat_bet_select";
	public static string BACCARAT_BET_TABLE = "fx_baccarat_bet_table";
	public static string BACCARAT_BOARD_DOWN = "fx_baccarat_board_down";
	public static string BACCARAT_BOARD_UP = "fx_baccarat_board_up";
	public static string BACCARAT_CARD_DROP = "fx_baccarat_card_drop";
	public static string BACCARAT_CARD_OPEN_FAST = "fx_baccarat_card_open_fast";
	public static string BACCARAT_CARD_OPEN_SLOW = "fx_baccarat_card_open_slow";
	public static string BACCARAT_CARD_SHUFFLE = "fx_baccarat_card_shuffle";
	public static string BACCARAT_STOPWATCH = "fx_baccarat_stopwatch";
	/// <summary>
	/// The voice key texts join their words without an underscore (bettingstart, bankerwin,
	/// timeover), unlike the field names, so a key cannot be rebuilt by lowercasing the field name.
	/// </summary>
	public static string BACCARAT_VOICE_BETTING_START = "fx_baccarat_voice_bettingstart";
	public static string BACCARAT_VOICE_BANKER_WIN = "fx_baccarat_voice_bankerwin";
	public static string BACCARAT_VOICE_GAME_START = "fx_baccarat_voice_gamestart";
	public static string BACCARAT_VOICE_PLAYER_WIN = "fx_baccarat_voice_playerwin";
	public static string BACCARAT_VOICE_TIE = "fx_baccarat_voice_tie";
	public static string BACCARAT_VOICE_TIME_OVER = "fx_baccarat_voice_timeover";
	public static string BACCARAT_WATCH_BUTTON = "fx_baccarat_watch_button";
	public static string BACCARAT_CANCEL_BET = "fx_baccarat_cancel_bet";

	/// <summary>
	/// The value keeps the capital S of bingoSuccess; string Equals is case-sensitive, so an
	/// all-lowercase spelling would not match this key.
	/// </summary>
	public static string BINGO_SUCCESS = "fx_bingo_bingoSuccess";
	public static string BINGO_DROP_BALL = "fx_bingo_dropball";
	public static string BINGO_FAIL = "fx_bingo_fail";
	public static string BINGO_OTHER_COUNT = "fx_bingo_other_count";
	public static string BINGO_STAMP_SEAL = "fx_bingo_stamp_seal";

	public static string BINGO_READY = "fx_bingo_ready";
	public static string BINGO_GO = "fx_bingo_go";
	/// <summary>
	/// The three ticket-select keys differ only in the trailing digit, 1 to 3.
	/// </summary>
	public static string BINGO_TICKET_SELECT_1 = "fx_bingo_ticket_select_1";
	public static string BINGO_TICKET_SELECT_2 = "fx_bingo_ticket_select_2";
	public static string BINGO_TICKET_SELECT_3 = "fx_bingo_ticket_select_3";

	public static string DERBY_START = "fx_derby_start";
	public static string DERBY_BETTING_CHECK = "fx_derby_betting_check";
	public static string DERBY_BETTING_COMPLETE = "fx_derby_betting_complete";
	public static string DERBY_BETTING_SHOW = "fx_derby_betting_show";
	/// <summary>
	/// Ends in an underscore with no number because it is the shared prefix of the four keys below:
	/// appending 1 to 4 gives the same text, e.g. DERBY_CHANGE_HORSE + 2 equals
	/// "fx_derby_change_horse_2".
	/// </summary>
	public static string DERBY_CHANGE_HORSE = "fx_derby_change_horse_";
	public static string DERBY_CHANGE_HORSE_1 = "fx_derby_change_horse_1";
	public static string DERBY_CHANGE_HORSE_2 = "fx_derby_change_horse_2";
	public static string DERBY_CHANGE_HORSE_3 = "fx_derby_change_horse_3";
	public static string DERBY_CHANGE_HORSE_4 = "fx_derby_change_horse_4";
	/// <summary>
	/// Race keys are numbered 0 to 3, while the horse-change and footstep keys run from 1 to 4.
	/// </summary>
	public static string DERBY_RACE_0 = "fx_derby_race_0";
	public static string DERBY_RACE_1 = "fx_derby_race_1";
	public static string DERBY_RACE_2 = "fx_derby_race_2";
	public static string DERBY_RACE_3 = "fx_derby_race_3";
	/// <summary>
	/// Prefix for the four footstep keys below in the same way, e.g. appending 3 gives
	/// "fx_derby_race_footstep_3".
	/// </summary>
	public static string DERBY_RACE_FOOTSTEP = "fx_derby_race_footstep_";
	public static string DERBY_RACE_FOOTSTEP_1 = "fx_derby_race_footstep_1";
	public static string DERBY_RACE_FOOTSTEP_2 = "fx_derby_race_footstep_2";
	public static string DERBY_RACE_FOOTSTEP_3 = "fx_derby_race_footstep_3";
	public static string DERBY_RACE_FOOTSTEP_4 = "fx_derby_race_footstep_4";
	public static string DERBY_RACE_RESUT = "fx_derby_race_result";
	public static string DERBY_REFRESH = "fx_derby_refresh";

	public static string COMMON_CLASS_UP = "fx_common_class_up";
	/// <summary>
	/// Click keys are numbered 0 to 3, matching the numbering of the COMMON_GAME_WIN keys.
	/// </summary>
	public static string COMMON_CLICK_0 = "fx_common_click_0";
	public static string COMMON_CLICK_1 = "fx_common_click_1";
	public static string COMMON_CLICK_2 = "fx_common_click_2";
	public static string COMMON_CLICK_3 = "fx_common_click_3";
	public static string COMMON_GET_REWARD = "fx_common_get_reward";
	public static string COMMON_GOLD_UPCOUNT = "fx_common_gold_upcount";
	public static string COMMON_LEVEL_UP = "fx_common_level_up";
	public static string COMMON_MENU_SHOW = "fx_common_menu_show";
	public static string COMMON_POPUP_CLOSE = "fx_common_popup_close";
	public static string COMMON_POPUP_SHOW = "fx_common_popup_show";
	public static string COMMON_GAME_WIN_0 = "fx_common_game_win_0";
	public static string COMMON_GAME_WIN_1 = "fx_common_game_win_1";
	public static string COMMON_GAME_WIN_2 = "fx_common_game_win_2";
	public static string COMMON_GAME_WIN_3 = "fx_common_game_win_3";

	public static string ROULETTE_PIN = "fx_roulette_pin";
	public static string ROULETTE_ROLLING = "fx_roulette_rolling";
	public static string ROULETTE_START = "fx_roulette_start";
}
