/// <summary>
/// Values are pinned at 0 to 2; keep them if stored or sent.
/// </summary>
public enum BettingTYPE
{
	WIN = 0,	// 단승
	QUINELLA = 1,    // 복승
	TRIO = 2,    // 삼복승
}
