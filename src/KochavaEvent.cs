/// <summary>
/// Values are positional, RACE_BET_1 = 0 through TUTORIAL_PLAY = 8; append new events at the end so
/// existing values keep their numbers.
/// </summary>
public enum KochavaEvent
{
    /// <summary> 경쟁률 보기를 결과 보기에서 실행 </summary>
    RACE_BET_1,
    /// <summary> 1,000원, 경쟁률 보기를 히스토리에서 실행 </summary>
    RACE_BET_2,
    /// <summary> 1,000원에 당첨 되었을 때 경쟁률 보기를 히스토리에서 실행 </summary>
    RACE_BET_3,
    /// <summary> 1,000원 경쟁률 보기를 결과 보기에서 실행 </summary>
    RACE_WIN_1,
    /// <summary> 레이스 화면에서 [Single-1,000]에서 당첨되면 경쟁률 보기 재생 </summary>
    RACE_WIN_2,
    /// <summary> 레이스 화면에서 [Single-1,000]에서 당첨되면 경쟁률 재생으로로부터의 복귀 </summary>
    RACE_WIN_3,
    /// <summary> 사람을 초대하세요 </summary>
    FACEBOOK_INVITE_FRIEND,
    /// <summary> 무료 레이스 보내기 </summary>
    FACEBOOK_SEND_TICKET,
    /// <summary> 최초 튜토리얼 플레이 완료 확인 </summary>
    TUTORIAL_PLAY
}
