/// <summary>
/// Lacks ReplayGoal, so Result is 4 here, 5 in RacingHorseState.
/// </summary>
public enum RacingState
{
	Wait,	// 대기
	Ready = Wait,
	Run,	// 경주중
	Goal,	// 경주 완료
	Replay,	// 재생
	Result	// 경주 결과처리
}
