/// <summary>
/// NONE is -1, so CASH is 0 and COUNT is 3, the real reward count.
/// </summary>
public enum RewardType
{
    NONE = -1,
	CASH,	
	GEM = CASH,	// 캐쉬가 보석 재화
	GOLD,
	TICKET,
	
	COUNT,
}
