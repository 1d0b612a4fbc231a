/*
 * Switches from the purchase view to the board. The first m_iTicketCount tickets are activated and
 * numbered, the rest are hidden, and the ball display is reset. The BingoReady animation and a 2.5
 * second FinishDelay run side by side, so the state ends after 2.5 seconds whatever the
 * animation's length.
 */
using UnityEngine;

public class BingoFSMShowTicket : BingoFSMBase {

	public BingoFSMShowTicket(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Owner.m_BuyTicket.SetActive(false);
        Owner.m_GamePlay.SetActive(true);

        for (int i = 0; i < GameDefine.MAX_BINGO_TICKET; i++)
        {
            BingoTicket ticket = Owner.m_GamePlay.transform.FindChild("Ticket" + i).GetComponent<BingoTicket>();

            if (i < Owner.m_iTicketCount)
            {
                ticket.gameObject.SetActive(true);
                ticket.InitNumber();
            }
            else
            {
                ticket.gameObject.SetActive(false);

            }
        }

        // Bingo 이미지 초기화
        Owner.InitBall();

        Owner.StartCoroutine(FinishDelay(2.5f));
        Owner.StartCoroutine(Owner.StartAnimation("BingoReady", 0));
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
