public enum SimulationState	// 경주 게임 Main Loop 종료시 다시 시작하지 않는 상태값
{
	/// <summary>
	/// None is 0 and is the value of an unset simulation.
	/// </summary>
	None,
	Betting,	// 배팅
	Racing,		// 레이싱
	WaitingForRace	// 첫 SetRaceMode 전의 상태 (None과 달라야 첫 호출이 적용된다)
}
