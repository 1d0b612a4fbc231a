/// <summary>
/// Video poker stages: the main hand from READY to LOSE takes 0 to 5, and double-up takes 6 to 9.
/// </summary>
public enum VideopokerState
{
    POKER_READY,
    POKER_DEAL,
    POKER_DRAW,
    POKER_CHECK,
    POKER_WIN,
    POKER_LOSE,
    DOUBLE_READY,
    DOUBLE_CHECK,
    DOUBLE_WIN,
    DOUBLE_LOSE
}
