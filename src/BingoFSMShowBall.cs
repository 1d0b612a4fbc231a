/*
 * Draws bingo balls one per BINGO_BALL_INTERVAL, auto-marking each and checking the player's
 * bingo. Meanwhile, other players' bingos are counted down from a queue of due times. Drawing
 * stops when the ball index reaches MAX_BINGO_NUM - 1, the remaining bingo count hits zero, or
 * m_iMyBingoTicketCount catches up with m_iTicketCount. The state then finishes one second later.
 */
using UnityEngine;

public class BingoFSMShowBall : BingoFSMBase {

	private float m_fShowBallTime;
	private int iTESTCOUNT;
	private bool m_bFinishStarted;

	public BingoFSMShowBall(){}

    public override void Awake()
    {
        base.Awake();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        Owner.m_ResultPopup.SetActive(false);

        this.m_fShowBallTime = Time.time;
        this.m_bFinishStarted = false;

        for (int i = 0; i < GameDefine.MAX_BINGO_TICKET; i++)
        {
            BingoTicket ticket = Owner.m_GamePlay.transform.FindChild("Ticket"+i).GetComponent<BingoTicket>();

            // Tickets in play become unclickable for the draw.
            if (i < Owner.m_iTicketCount) {
                ticket.ClickEnable(false);
            }
        }

		// Counts entries into this state for the debug log; it is never reset between rounds.
		iTESTCOUNT++;
		Debug.Log("********** GameCount:     " + iTESTCOUNT);

    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (Owner.m_iCurBallIndex < GameDefine.MAX_BINGO_NUM-1 && Owner.m_iRemainBingoCount > 0 && Owner.m_iTicketCount > Owner.m_iMyBingoTicketCount )
        {
            if(Time.time > m_fShowBallTime)
            {
                m_fShowBallTime = Time.time + GameDefine.BINGO_BALL_INTERVAL;
                Owner.ShowBall();
                Owner.AutoMark(Owner.m_iCurBallIndex - 1);
                Owner.BingoUserProcess(Owner.m_iCurBallIndex - 1);
            }

            // At most one queued time is used per update, so several due entries are drained over
            // consecutive frames.
            if (Owner.m_queOtherBingoProcess.Count > 0 && Owner.m_queOtherBingoProcess.Peek() < Time.time)
            {
                Owner.m_queOtherBingoProcess.Dequeue();
                Owner.UpdateRemainCount();
            }

        }
        else
        {
            // 하나라도 빙고가되거나 모두 챠용했거나 종료
            // 작업완료후 1초후에 이동
            if (!m_bFinishStarted)
            {
                m_bFinishStarted = true;
                Owner.StartCoroutine(FinishDelay(1.0f));
            }
        }
    }
}
