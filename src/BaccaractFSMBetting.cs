/*
 * Runs the betting phase of a baccarat round as a state of the owner's state machine. On entering,
 * it shows a betting-start message after a short delay. When that message ends, the bet buttons
 * appear and a 10-second timer starts, drawn as a filling sprite and a rotating cursor. OnUpdate
 * advances the timer and, once it runs out, plays the game-start message, whose callback hides the
 * betting UI and finishes the state. Bet and cancel colliders are switched on when betting opens
 * and off when it closes.
 */
using UnityEngine;
using System.Collections;

public class BaccaractFSMBetting : BaccaractFSMBase
{
    /// <summary>
    /// True only from the end of the betting-start message until time runs out, so the timeout
    /// branch in OnUpdate runs once.
    /// </summary>
    private bool m_isTimerActive = false;
    /// <summary>
    /// Length of the betting window in seconds, used both for the fill ratio and for the cursor
    /// tween duration.
    /// </summary>
    private float m_fBettingTime = 10.0f;
    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.m_IsNBetted = false;
        // Starts the opening sequence on Owner; the bet buttons hidden below stay hidden until its
        // message callback shows them again.
        Owner.StartCoroutine(BettingState(true)); 
        Owner.m_BettingTimeSprite.fillAmount = 0;
        Owner.transform.FindChild("button_deal").transform.localRotation = Quaternion.Euler(Vector3.zero);
        Owner.m_BettingTimeCursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        Owner.m_ButtonBetBanker.SetActive(false);     //  베팅하기 전에는 베팅버튼 안보이게
        Owner.m_ButtonBetPlayer.SetActive(false);
        Owner.m_ButtonBetTie.SetActive(false);
    }

    public override void OnExit()
    {
        base.OnExit();
        Owner.transform.FindChild("button_deal").GetComponent<TweenRotation>().enabled = false;
        Owner.m_BettingTimeCursor.GetComponent<MyTweenRotation>().enabled = false;
        Owner.m_BettingTimeCursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        Owner.m_BettingTimeSprite.fillAmount = 0;
        Owner.transform.FindChild("button_deal").transform.localRotation = Quaternion.Euler(Vector3.zero);

        Owner.m_IsTimeWarning = false;

        // Stops the stopwatch sound in case the state is left before the timer has run out.
        BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.BACCARAT_STOPWATCH, SoundLayer.Game, SoundTag.Baccarat);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_isTimerActive)
        {
            // Elapsed seconds of the window; m_EnterTime is reset when the betting-start message
            // ends, so the 0.2 second delay and the message do not use up betting time.
            float fTime_Current = Time.time - m_EnterTime;

            // The fill grows from 0 to 1 over the window, e.g. 5 seconds in gives 5 / 10 = 0.5.
            Owner.m_BettingTimeSprite.fillAmount = fTime_Current / m_fBettingTime;

            // From 7.5 of 10 seconds on, the deal button tween is requested on every frame until
            // time runs out.
            if (Owner.m_BettingTimeSprite.fillAmount >= 0.75f)
            {
                Owner.TweenDealBtn();
            }

            // Strictly greater, so at exactly 10 seconds the fill reads 1.0 but betting stays open
            // for at least one more frame.
            if (fTime_Current > m_fBettingTime)
            {
                Owner.m_BettingTimeSprite.fillAmount = 1.0f;    // 베팅 시간이 다되었다면

                if (Owner.transform.FindChild("button_deal").GetComponent<TweenRotation>().enabled)
                {
                    Owner.transform.FindChild("button_deal").GetComponent<TweenRotation>().enabled = false;
                }

                Owner.transform.FindChild("button_deal").transform.localRotation = Quaternion.Euler(Vector3.zero);

                // Starts the closing sequence; clearing the flag on the next line stops it from
                // being started again on later frames.
                Owner.StartCoroutine(BettingState(false));
                m_isTimerActive = false;
            }
        }
    }
    /// <summary>
    /// Shared opening and closing sequence: it stops any stopwatch sound, waits 0.2 seconds, then
    /// either opens betting with the betting-start message or closes it with the game-start
    /// message, setting the colliders of the three bet buttons and the three cancel buttons to
    /// match.
    /// </summary>
    private IEnumerator BettingState(bool isBetting)
    {
        BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.BACCARAT_STOPWATCH, SoundLayer.Game, SoundTag.Baccarat);
        yield return new WaitForSeconds(0.2f);

        if (isBetting)
        {
            Owner.PlayGameMsg(BaccaratGameMsg.BETTING_START, OnBettingStartMsgFinished);

            //베팅이 가능한 상태로 만들어준다
            Owner.transform.FindChild("button_bet_banker").GetComponent<BoxCollider>().enabled = true;
            Owner.transform.FindChild("button_bet_player").GetComponent<BoxCollider>().enabled = true;
            Owner.transform.FindChild("button_bet_tie").GetComponent<BoxCollider>().enabled = true;
            Owner.transform.FindChild("betStatus_Banker/button_cancle").GetComponent<BoxCollider>().enabled = true;
            Owner.transform.FindChild("betStatus_Player/button_cancle").GetComponent<BoxCollider>().enabled = true;
            Owner.transform.FindChild("betStatus_Tie/button_cancle").GetComponent<BoxCollider>().enabled = true;
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_VOICE_BETTING_START, SoundLayer.Game, SoundTag.Baccarat);
        }
        else
        {
            Owner.PlayGameMsg(BaccaratGameMsg.GAME_START, OnGameStartMsgFinished);
            //베팅이 불가능한 상태로 만들어준다.
            Owner.transform.FindChild("button_bet_banker").GetComponent<BoxCollider>().enabled = false;
            Owner.transform.FindChild("button_bet_player").GetComponent<BoxCollider>().enabled = false;
            Owner.transform.FindChild("button_bet_tie").GetComponent<BoxCollider>().enabled = false;
            Owner.transform.FindChild("betStatus_Banker/button_cancle").GetComponent<BoxCollider>().enabled = false;
            Owner.transform.FindChild("betStatus_Player/button_cancle").GetComponent<BoxCollider>().enabled = false;
            Owner.transform.FindChild("betStatus_Tie/button_cancle").GetComponent<BoxCollider>().enabled = false;
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_VOICE_GAME_START, SoundLayer.Game, SoundTag.Baccarat);
        }
    }

    public void OnBettingStartMsgFinished()
    {
        // Counts betting rounds in PlayerPrefs; a missing key reads as 0, so the first round
        // stores 1.
        int val = PlayerPrefs.GetInt("bacarratUid") + 1;
        PlayerPrefs.SetInt("bacarratUid", val);

        Owner.m_BettingTimeSprite.gameObject.SetActive(true);
        Owner.m_BettingChipsDisable.gameObject.SetActive(false);        
        Owner.m_ButtonBetBanker.SetActive(true);
        Owner.m_ButtonBetPlayer.SetActive(true);
        Owner.m_ButtonBetTie.SetActive(true);
        Owner.m_BettingTimeCursor.gameObject.SetActive(true);

        // Starting the timer here rather than in OnEnter keeps the delay and message time out of
        // the window measured by OnUpdate.
        m_isTimerActive = true;
        m_EnterTime = Time.time;
        RotateTimeCursor();
    }

    public void OnGameStartMsgFinished()
    {
        Owner.m_BettingTimeSprite.gameObject.SetActive(false);
        Owner.m_BettingChipsDisable.gameObject.SetActive(true);

        Owner.m_ButtonBetBanker.SetActive(false);     
        Owner.m_ButtonBetPlayer.SetActive(false);
        Owner.m_ButtonBetTie.SetActive(false);

        // Finishing only after the game-start message ends keeps this state active while that
        // message plays.
        base.Finish();
    }

    private void RotateTimeCursor()
    {
        MyTweenRotation myTweenRotation = Owner.m_BettingTimeCursor.GetComponent<MyTweenRotation>();
        myTweenRotation.duration = m_fBettingTime;
        myTweenRotation.from.z = 0.0f;
        // Stops just short of a full turn, over the same 10 seconds as the fill sprite.
        myTweenRotation.to.z = -359.99f;
        myTweenRotation.enabled = true;
        myTweenRotation.ResetToBeginning();

        // Starts the stopwatch sound together with the cursor; it is stopped in OnExit or at the
        // start of the next BettingState call.
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_STOPWATCH, SoundLayer.Game, SoundTag.Baccarat, true);
    }
}
