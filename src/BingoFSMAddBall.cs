/*
 * Shows the extra bingo balls one at a time, spaced by BINGO_ADDBALL_INTERVAL, and auto-marks each
 * one after it is shown. After ADD_BINGO_BALL balls, it finishes the state one second later.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("welvabex/bingo")]
public class BingoFSMAddBall : BingoFSMBase {

	private int m_iCurAddBall;

	private float m_fShowBallTime;

	public BingoFSMAddBall(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.m_ResultPopup.SetActive(false);

        this.m_iCurAddBall = 0;
        // A due time of now lets the first ball appear as soon as Time.time moves past it.
        this.m_fShowBallTime = Time.time;

    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_iCurAddBall < GameDefine.ADD_BINGO_BALL)
        {
            if(Time.time > m_fShowBallTime)
            {
                m_fShowBallTime = Time.time + GameDefine.BINGO_ADDBALL_INTERVAL;
                Owner.ShowBall();
                Owner.AutoMark(Owner.m_iCurBallIndex - 1);
                m_iCurAddBall++;
            }
        }
        else
        {
            //작업완료후 1초후에 이동
            
            if (m_iCurAddBall == GameDefine.ADD_BINGO_BALL)
            {
                // Pushes the counter past the limit so FinishDelay is started only once.
                m_iCurAddBall++;
                Owner.StartCoroutine(FinishDelay(1.0f));
            }
        }
    }
}
