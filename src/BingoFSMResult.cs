/*
 * Turns panel clipping off while active and restores SoftClip on exit. Calls OnEnd if the previous
 * state was AddBall or m_iMyBingoTicketCount equals m_iTicketCount; otherwise it shows the
 * add-ball popup.
 */
using UnityEngine;
using System;

public class BingoFSMResult : BingoFSMBase {

	public BingoFSMResult(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // All Clipping 바 제거
        Owner.m_panel.clipping = UIDrawCall.Clipping.None;
        if (Fsm.PreviousActiveState.Name.Equals("AddBall") || Owner.m_iMyBingoTicketCount == Owner.m_iTicketCount)
        {
            Owner.OnEnd();
        }
        else
        {
            Owner.ShowAddBallPopup();
        }

    }

    public override void OnExit()
    {
        base.OnExit();
       Owner.m_panel.clipping = UIDrawCall.Clipping.SoftClip;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
