/*
 * Base PlayMaker state action that records when its state was entered, looks up and caches the
 * owner's BaccaractTable on first use, and offers a coroutine that finishes the state after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;



[ActionCategory("welvabex/baccaract")]
public class BaccaractFSMBase : FsmStateAction
{
    protected float m_EnterTime;
    private BaccaractTable m_Table;
    public  BaccaractTable Owner
    {
        get
        {
			m_Table = m_Table?? Fsm.Owner.GetComponent<BaccaractTable>();
            return m_Table;
        }
    }

    
    public override void OnEnter()
    {
        base.OnEnter();
        m_EnterTime = Time.time;
    }

    protected IEnumerator FinishDelay(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        Finish();
    }
}
