// 경주 배팅 데일리 미션 uid (DailyTableData.uid)
public enum MissionDerbyType
{
	OneHorse = 0,	// 단승 배팅
	ThreeHorse = 3,	// 삼복승 배팅
}
