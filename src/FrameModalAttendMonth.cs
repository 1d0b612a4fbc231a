/*
 * Shows the monthly attendance rewards from the AttendMonthTableData table and marks the ones
 * already reached. OnEnter fills one item_i child per table row. OnClickClose, which Escape also
 * calls, detaches the frame and then runs the callback set through setCloseCallback.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections.Generic;

public class FrameModalAttendMonth : FrameBase
{
	System.Action closeCallback = null;
	
	void Awake()
	{

	}
	
	public override void OnInit( RootBase root )
	{
		base.OnInit( root );
		m_Name = FRAME_NAME.ModalAttendMonth;
		m_Type = FRAME_TYPE.Modal;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive (true);
		
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		List<AttendMonthTableData> list = MgrTable.GetList<AttendMonthTableData>();
		for(int i = 0; i < list.Count; i++)
		{
			Transform tmp = transform.FindChild ("contents/items/item_"+i);
			// A row without a matching item_i child is skipped.
			if (tmp != null)
			{
				tmp.FindChild ("sprite_reward").GetComponent<UISprite> ().spriteName = list[i].spriteName;
				// N0 formats with group separators and no decimals, so 12345 shows as 12,345 under
				// a culture that uses commas.
				tmp.FindChild ("label_value").GetComponent<UILabel> ().text = list[i].rewardValue.ToString ("N0");
				// Checks every item up to and including attendMonthIndex, so an index of 2 marks
				// items 0, 1 and 2.
				tmp.FindChild ("sprite_check").gameObject.SetActive (i <= UserData.instance.attendMonthIndex);
			}
		}
	}
	
	public override void OnLeave()
	{
		base.OnLeave();
	}
	
	public override void Escape()
	{
		OnClickClose();
	}

	public void setCloseCallback( System.Action method )
	{
		closeCallback = method;
	}

	public void OnClickClose()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
		
		// The frame is detached before the close callback runs.
		m_Root.DetachFrame( m_Name );
		closeCallback();
	}

	void onAnimationEvent(int type)
	{
		if(type == 1)
		{
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
}
