/*
 * Base behaviour for UI screens. A root calls OnInit once, and subclasses then set their own name
 * and type. OnEnter and OnLeave switch the GameObject on and off and keep the active and slide
 * flags in step. SlideInOut moves the screen sideways with a position tween and holds a busy flag
 * until shortly after the tween ends.
 */
using UnityEngine;
using System.Collections;

public class FrameBase : MonoBehaviour {
	protected RootBase 		m_Root = null;
	protected FRAME_NAME 	m_Name = FRAME_NAME.None;
	protected FRAME_TYPE 	m_Type = FRAME_TYPE.None;
	protected bool 			m_Active = false;
	protected bool			m_SlideIn = false;
	protected bool 			m_SlideActing = false;
	
	void Start () 
	{
	}

	void Update () 
	{
	
	}
	
	public virtual void OnInit(RootBase root)
	{
		m_Root = root;
		m_Active = false;
		m_SlideIn = false;
	}
	
	public virtual void OnEnter()
	{
		m_Active = true;
		gameObject.SetActive(true);
	}
	
	public virtual void OnLeave()
	{
		m_Active = false;
		m_SlideIn = false;
		gameObject.SetActive(false);
	}

	public virtual void SetData(object data)
	{
		
	}
	
	public virtual void SetData(object data1, object data2)
	{
		
	}

	/// <summary>
	/// Only Modal frames detach themselves on escape; Main and other types ignore it.
	/// </summary>
	public virtual void Escape()
	{
		if(m_Type == FRAME_TYPE.Modal)
		{
			m_Root.DetachFrame(m_Name);
		}
	}
	
	public FRAME_NAME GetName()
	{
		return m_Name;
	}
	
	public FRAME_TYPE GetType()
	{
		return m_Type;
	}
	
	public bool IsActive()
	{
		return m_Active;
	}
	
	public bool IsSlideIn()
	{
		return m_SlideIn;
	}
	
	/// <summary>
	/// Calling with the current slide state does nothing, so repeated calls don't restart the
	/// tween. Sliding in tweens x from -3000 to 0 over 0.2s; sliding out tweens from wherever it is
	/// to x=3000.
	/// </summary>
	public virtual void SlideInOut(bool In)
	{
		if(m_SlideIn == In)
			return;
		
		m_SlideIn = In;
		if(In)
		{
			TweenPosition.Begin(gameObject, 0.2f, new Vector3(0,0,0)).from = new Vector3(-3000,0,0);
			m_SlideActing = true;
		}
		else
		{
			TweenPosition.Begin(gameObject, 0.2f, new Vector3(3000,0,0));
			m_SlideActing = true;
		}

		gameObject.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(OnTweenPosFinished));
	}
	
	public bool IsSlideActing()
	{
		return m_SlideActing;
	}
	
	void OnTweenPosFinished()
	{
		gameObject.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(OnTweenPosFinished));
		// m_SlideActing stays true for 0.4s after the tween finishes, so IsSlideActing covers
		// about 0.6s in total.
		StartCoroutine(SetSlideActingFalse());
	}
	
	IEnumerator SetSlideActingFalse()
	{
		yield return new WaitForSeconds(0.4f);
		m_SlideActing = false;
	}
}
