/// <summary>
/// Disappear is 0, so an unassigned field reads as Disappear, not None.
/// </summary>
public enum ALERT_TYPE
{
	Disappear,	// 바로 사라지는 것.
	None,		// 선택되지 않았을 때
	NetDisconnect,	// 네트워크가 끊어졌을때
	AppQuit,	// app을 종료할 때
	EnterGame,	// 들어가기 전
	StopSimul,	// 시뮬레이션 정지여부
	PurchasePoint,	// 포인트 구입여부
	PurchaseCash,	// 캐쉬 구입여부
	RequestManito,	// 마니또 방장에게 신청
}
