/*
 * Shows a join-wait panel with an animated effect until Owner.m_fLogGameTime passes, then records
 * an empty history entry and finishes the state after half a second.
 */
using UnityEngine;

public class BaccaractFSMJoinWait : BaccaractFSMBase
{
    bool m_bFinish = false;
    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.transform.FindChild("button_ui_sit").gameObject.SetActive(false);
        Owner.transform.FindChild("JoinWait").gameObject.SetActive(true);
        // Started by name so that OnExit can stop it by the same name.
        Owner.StartCoroutine("JoiningEffect");

        m_bFinish = false;

        Debug.Log("JoinTime: " + (Owner.m_fLogGameTime - Time.time).ToString());
    }

    public override void OnExit()
    {
        base.OnExit();

        Owner.StopCoroutine("JoiningEffect");
        Owner.transform.FindChild("JoinWait").gameObject.SetActive(false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // m_bFinish keeps this from running again on the frames before the delayed finish takes
        // effect.
        if ( Time.time > Owner.m_fLogGameTime && !m_bFinish)
        {
            m_bFinish = true;
            Owner.m_HistoryGraph.AddHistoryData(string.Empty);
            Owner.StartCoroutine(FinishDelay(0.5f));
        }
    }
}
