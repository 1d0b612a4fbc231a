/*
 * On entering, shows the ticket purchase view and hides the board, result popup and effects. The
 * state never calls Finish itself.
 */
using UnityEngine;

public class BingoFSMBuyTicket : BingoFSMBase{

	public BingoFSMBuyTicket(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.m_BuyTicket.SetActive(true);
        Owner.m_GamePlay.SetActive(false);
        Owner.m_ResultPopup.SetActive(false);
        Owner.m_EffectRoot.SetActive(false);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
