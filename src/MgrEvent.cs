/*
 * Event bus for IEvent values, each a tag string plus any data. Listeners register once with
 * AddListener. TriggerEvent hands an event at once to every listener in registration order.
 * QueueEvent instead holds it until this component's next Update, which drains the queue. With
 * LimitQueueProcessing set, Update can stop partway and leave the rest for later frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class IEvent
{
    public string m_String;
    public System.Object m_Data;

	public object GetData()
	{
		return m_Data;
	}
}

/// <summary>
/// 이벤트 매니저
/// </summary>
public class MgrEvent : MonoBehaviour 
{
//Member Variables---------------------------------------------------------------------------------------------
	#region singleton
	private static MgrEvent s_Instance = null;
	
	public static MgrEvent instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrEvent)) as MgrEvent;
			}
			
			if(s_Instance == null)
			{
				GameObject MgrEvent = new GameObject( "MgrEvent");
				s_Instance = MgrEvent.AddComponent(typeof( MgrEvent ) )as MgrEvent;
			}
							
			return s_Instance;
		}
	}
	#endregion

	/// <summary>
	/// When true, Update limits how many queued events it handles in one frame, using
	/// QueueProcessTime.
	/// </summary>
	public bool LimitQueueProcessing = false; 	
	public float QueueProcessTime = 0.0f;	
	
	private List<IEventListener> m_ListenerList = new List<IEventListener>();
	private Queue m_eventQueue = new Queue();

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		float fTimer = 0.0f;
		// fTimer grows by this frame's deltaTime per event, not by measured time: with deltaTime
		// 0.016 and QueueProcessTime 0.05, four events run (0.064 > 0.05) and the rest wait for
		// the next frame.
		while(m_eventQueue.Count > 0)
		{
			if( LimitQueueProcessing && fTimer > QueueProcessTime )
			{
				return;
			}
			
			IEvent evt = m_eventQueue.Dequeue() as IEvent;
			TriggerEvent(evt);
			
			if( LimitQueueProcessing)
			{
				fTimer += Time.deltaTime;
			}
		}
	} 
	
	public void AddListener(IEventListener listener)
	{
		// Duplicate registration is ignored, so each listener receives an event once.
		if(!m_ListenerList.Contains(listener)) 
		{
			m_ListenerList.Add (listener);
		}
	}
	
	public void DetachListener(IEventListener listener)
	{
		if(m_ListenerList.Contains(listener))
		{
			m_ListenerList.Remove(listener);
		}
	}
	
	public void TriggerEvent(IEvent evt)
	{
		// Listeners must not add or detach listeners inside HandleEvent, because changing a List
		// during foreach throws InvalidOperationException.
		foreach(IEventListener listener in m_ListenerList) 
		{
			listener.HandleEvent(evt);
		}
	}
	
	public void QueueEvent(IEvent evt) 
	{
		// Delivered on this component's next Update, which runs only while it is active and
		// enabled.
		m_eventQueue.Enqueue(evt);
	}
	
	public void ClearEvent()
	{
		// Pending events are discarded without being delivered.
		m_eventQueue.Clear();
	}
}
