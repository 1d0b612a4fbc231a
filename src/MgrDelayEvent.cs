/*
 * Runs delayed actions as coroutines on one persistent manager. DelaySendMessage calls a method by
 * name on a GameObject after a delay, and DelayActiveobj sets a GameObject active or inactive
 * after a delay. The getter finds or creates the manager, and Start marks it to survive scene
 * loads, so pending delays keep running across scenes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 딜레이 이벤트
/// </summary>
public class MgrDelayEvent : MonoBehaviour 
{
	static MgrDelayEvent s_Instance = null;
	public static MgrDelayEvent instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrDelayEvent)) as MgrDelayEvent;
			}

			if(s_Instance == null)
			{
				GameObject mgrDelayEvent = new GameObject( "MgrDelayEvent");
				s_Instance = mgrDelayEvent.AddComponent(typeof( MgrDelayEvent ) )as MgrDelayEvent;
			}

			return s_Instance;
		}	
	}

	
	/// <summary>
	/// 딜레이를 주고 스샌드 메시지
	/// </summary>
	/// <param name="go"></param>
	/// <param name="strMessage"></param>
	/// <param name="obj"></param>
	/// <param name="delayTime"></param>
	public void DelaySendMessage(GameObject go, string strMessage, Object obj, float delayTime)
	{
		StartCoroutine(IEDelaySendMessage(go, strMessage, obj, delayTime));
	}

	IEnumerator IEDelaySendMessage(GameObject go, string strMessage, Object obj, float delayTime)
	{
		// WaitForSeconds counts scaled time, so a timeScale of zero holds the action back.
		yield return new WaitForSeconds(delayTime);

		// A target destroyed during the wait compares equal to null and is skipped.
		if(go != null)
		{
			// A null obj sends the message with no argument.
			if(obj == null)
				go.SendMessage(strMessage);
			else
				go.SendMessage(strMessage, obj);		
		}
	}

	/// <summary>
	/// 딜레이 엑티브
	/// </summary>
	/// <param name="go"></param>
	/// <param name="delaytime"></param>
	/// <param name="bActive"></param>
	public void DelayActiveobj(GameObject go, float delaytime, bool bActive)
	{
		StartCoroutine(IEDDelaySetActiveobj(go, delaytime, bActive));
	}

	IEnumerator IEDDelaySetActiveobj(GameObject go, float delaytime, bool bActive)
	{
		yield return new WaitForSeconds(delaytime);

		// Same null check as the message path: a destroyed target is skipped.
		if(go != null)
		{
			go.SetActive(bActive);
		}
	}

	#region Mono ----------------------------------------------------------------------------------------------
	void Start () 
	{
		DontDestroyOnLoad( this);
	}

	void OnApplicationQuit()
	{
		// Drops the cached reference when the application quits.
		s_Instance = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	#endregion
}
