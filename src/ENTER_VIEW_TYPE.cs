public enum ENTER_VIEW_TYPE
{
	None = -1,

	LOBBY_ROOM,
	GAME_ROOM,
	
	DERBY_GAME,
	SLOT_GAME,
	BACCARAT_GAME,
	BINGO_GAME,
	
	MAIL_POPUP,
    DAILY_POPUP,
	SHOP_PACKAGE_POPUP,
	SHOP_CASH_POPUP,
	SHOP_GOLD_POPUP,
    OPTION_POPUP,
    ROULETTE_POPUP,
	VIP_POPUP,
	VIP_LEVEL_UP,
	
	/// <summary>
	/// AD equals VIP_LEVEL_UP (both 14), so a switch cannot take both; COUNT is 15.
	/// </summary>
	AD = VIP_LEVEL_UP,

	COUNT
}
