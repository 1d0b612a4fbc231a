/// <summary>
/// Result is 5 here but 4 in RacingState; convert by name.
/// </summary>
public enum RacingHorseState
{
	Waiting,	// 대기
	Run,		// 경주
	Goal,		// 게임에서 골인
	Replay,		// 재생중
	ReplayGoal,	// 재생에서 골인
	Result		// 경주 결과
}
