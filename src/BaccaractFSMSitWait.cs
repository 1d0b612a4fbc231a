/*
 * Puts the baccarat table into its idle state. Every child of Owner is hidden except the sit and
 * deal buttons, and the history graph is cleared and shown. Each time m_fLogGameTime passes,
 * OnUpdate adds an empty history entry and re-arms the timer. Once the log is full, it disables
 * the sit button instead.
 */
using UnityEngine;
using System;

public class BaccaractFSMSitWait : BaccaractFSMBase {

	public BaccaractFSMSitWait(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        for (int i = 0; i < Owner.transform.childCount; i++)
        {
            Owner.transform.GetChild(i).gameObject.SetActive(false);
        }

        UIButton sitbutton = Owner.transform.FindChild("button_ui_sit").GetComponent<UIButton>();
        sitbutton.gameObject.SetActive(true);
        sitbutton.enabled = true;
        sitbutton.SetState(UIButtonColor.State.Normal, false);

        UIButton dealbutton = Owner.transform.FindChild("button_deal").GetComponent<UIButton>();
        dealbutton.gameObject.SetActive(true);
        dealbutton.enabled = true;
        dealbutton.SetState(UIButtonColor.State.Normal, false);

        Owner.m_HistoryGraph.ResetHistoryInfo();
        Owner.m_HistoryGraph.DownUpHistory(true);

        // The first entry is due after a random 1 to BACARRACT_LOG_GAME_TIME seconds; later
        // entries come after the full interval.
        Owner.m_fLogGameTime = Time.time + (UnityEngine.Random.Range(1f, GameDefine.BACARRACT_LOG_GAME_TIME));
        Owner.m_IsNBetted = false;

        Owner.m_BettingTimeSprite.fillAmount = 0.0f;
    }

    public override void OnExit()
    {
        base.OnExit();
    }


    public override void OnUpdate()
    {
        base.OnUpdate();

        // Zero marks the timer as stopped, so no entries are added once the log is full.
        if (Owner.m_fLogGameTime != 0 && Time.time > Owner.m_fLogGameTime)
        {
            Owner.m_HistoryGraph.AddHistoryData(string.Empty);

            if (Owner.m_HistoryGraph.IsLogOver()) {
                //완료 시 게임 시작하기 버튼을 비활성화한다.
                Owner.m_fLogGameTime = 0;
                UIButton sitbutton = Owner.transform.FindChild("button_ui_sit").GetComponent<UIButton>();
                sitbutton.enabled = false;
                sitbutton.SetState(UIButtonColor.State.Disabled, false);
            } else {
                Owner.m_fLogGameTime = Time.time + GameDefine.BACARRACT_LOG_GAME_TIME;
            }
        }
    }
}
