// 데일리 미션 uid (DailyTableData.uid)
public static class DailyMissionTableComponent
{
	public static class TYPE
	{
		public const int SEND_FB_TICKET = 15;	// 페이스북 친구에게 티켓 보내기
	}
}
