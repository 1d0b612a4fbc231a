// 바카라 데일리 미션 uid (DailyTableData.uid)
public static class GameMissionType
{
	public const int PlayGambleBaccarat = 7;	// 플레이어 배팅 승리
	public const int PlayGambleBaccaratBanker = 8;	// 뱅커 배팅 승리
	public const int PlayGambleBaccaratTie = 9;	// 타이 배팅 승리
}
