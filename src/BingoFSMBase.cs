/*
 * Shared base for the bingo FSM states. OnEnter records the entry time, and Owner fetches the
 * FrameSubBingo on the FSM's GameObject once and caches it. FinishDelay finishes the state after a
 * given wait.
 */
using UnityEngine;
using System.Collections;

[HutongGames.PlayMaker.ActionCategory("welvabex/bingo")]
public class BingoFSMBase : HutongGames.PlayMaker.FsmStateAction
{
    protected float m_EnterTime;
    private FrameSubBingo m_Bingo;

    public BingoFSMBase()
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
        m_EnterTime = UnityEngine.Time.time;
    }

    public FrameSubBingo Owner
    {
        get
        {
            m_Bingo = m_Bingo ?? Fsm.Owner.GetComponent<FrameSubBingo>();
            return m_Bingo;
        }
    }

    //작업완료후 시간후에 이동
    protected IEnumerator FinishDelay(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        Finish();
    }
}
