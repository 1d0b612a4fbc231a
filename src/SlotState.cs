/// <summary>
/// Slot and high-low stages; SLOT_INIT is another name for SLOT_READY, and both are zero.
/// </summary>
public enum SlotState
{
    SLOT_READY,
    SLOT_INIT = SLOT_READY,
    SLOT_PLAYING,
    SLOT_WIN,
    HIGHLOW_READY,
    HIGHLOW_PLAYING,
    HIGHLOW_WIN,
    HIGHLOW_LOSE,
    HIGHLOW_DRAW
}
