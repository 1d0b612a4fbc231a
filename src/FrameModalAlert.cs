/*
 * Shows a modal alert with a title, a message and one of four button layouts, optionally with up
 * to three reward rows. Awake caches the child widgets once. A caller then fills the popup through
 * SetData or SetReward and registers callbacks through SetMethod. SetReward falls back to SetData
 * when the reward dictionary is empty, and both choose button positions through setButton.
 * OnConfirm and OnCancel play a click sound, run their stored callback, clear it and detach the
 * frame through the root.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections.Generic;

public class FrameModalAlert : FrameBase
{
	UILabel label_title = null;
	UILabel label_message = null;
	GameObject button_confirm = null;
	GameObject button_cancel = null;
	GameObject button_help = null;
	List<Transform> rewardItems = null;
	
	/// <summary>
	/// Set by SetMethod. OnConfirm runs m_confirm, while both OnCancel and OnHelp run m_cancel.
	/// </summary>
	System.Action m_confirm = null;
	System.Action m_cancel = null;
	AlertType m_type = AlertType.None;
	AlertButtonType m_buttonType = AlertButtonType.OK;

	void Awake()
	{
		// Caches the child widgets by path once, so SetData, SetReward and setButton reuse these
		// references instead of searching the hierarchy each time.
		label_message = transform.FindChild ("contents/label_message").GetComponent<UILabel> ();
		label_title = transform.FindChild ("contents/label_title").GetComponent<UILabel>();
		button_confirm = transform.FindChild ("contents/button_confirm").gameObject;
		button_cancel = transform.FindChild ("contents/button_cancel").gameObject;
		button_help = transform.FindChild ("contents/button_help").gameObject;
		rewardItems = new List<Transform>();
		// Collects slots item_0 to item_2 in order, so rewardItems holds three entries whose index
		// matches the child's suffix.
		for(int i = 0; i < 3; i++)
			rewardItems.Add (transform.FindChild ("contents/reward/item_"+i));
	}
	
	public override void OnInit( RootBase root )
	{
		base.OnInit( root );
		m_Name = FRAME_NAME.ModalAlert;
		m_Type = FRAME_TYPE.Modal;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive (true);
	}
	
	public override void SetData( object data1 , object data2 )
	{
		base.SetData( data1 , data2 );
	}
	
	/// <summary>
	/// Escape does nothing, so only the buttons close the alert.
	/// </summary>
	public override void Escape()
	{

	}

	public void SetData(string title,string message,AlertButtonType buttonType)
	{
		label_title.text = title;
		setButton (buttonType);
		label_message.text = message;
		// Without rewards the message sits at y 15. SetReward raises it to 45 to leave room for
		// the reward rows.
		label_message.transform.localPosition = new Vector3 (0, 15, 0);
		// Hides the reward group in case an earlier SetReward call left it visible.
		transform.FindChild ("contents/reward").gameObject.SetActive (false);
	}

	public void SetReward(string title,string message,Dictionary<RewardType,int> reward)
	{
		// An empty dictionary shows a plain OK alert instead of an empty reward panel.
		if (reward.Count > 0)
		{
			label_title.text = title;
			label_message.text = message;
			label_message.transform.localPosition = new Vector3 (0, 45, 0);
			transform.FindChild ("contents/reward").gameObject.SetActive (true);
			
			setButton (AlertButtonType.REWARD);

			// Only the first reward.Count slots are shown. The rest are hidden so rows from an
			// earlier, longer reward don't linger.
			for(int i=0 ; i<rewardItems.Count ; i++)
			{
				bool show = i<reward.Count;
				rewardItems[i].gameObject.SetActive(show);

				if(show)
				{
					float height = 45;
					// Centres the visible rows on zero, 45 apart. With three rewards, i = 0, 1, 2
					// gives y = -45, 0, 45. With two it gives -22.5 and 22.5, and with one it
					// gives 0.
					float tmp = (height/2f*(reward.Count-1)*-1f)+(height*i);
					rewardItems[i].transform.localPosition = new Vector3 (30, tmp);
				}

			}
			
			// Dictionary enumeration order decides which slot each reward fills, and count
			// advances in step with it.
			int count = 0;
			foreach(KeyValuePair<RewardType, int> pair in reward)
			{
				// A reward type other than GEM, GOLD or TICKET keeps whatever sprite name the slot
				// already had.
				if(pair.Key == RewardType.GEM)
				{
					rewardItems[count].FindChild ("sprite").GetComponent<UISprite> ().spriteName = "[DV]popup-06_reward-icon_2-diamond";
				}
				else if (pair.Key == RewardType.GOLD)
				{
					rewardItems[count].FindChild ("sprite").GetComponent<UISprite> ().spriteName = "[DV]popup-06_reward-icon_1-coin";
				}
				else if (pair.Key == RewardType.TICKET)
				{
					rewardItems[count].FindChild ("sprite").GetComponent<UISprite> ().spriteName = "[DV]popup-06_reward-icon_3-ticket";
				}
				
				rewardItems[count].FindChild ("label_message").GetComponent<UILabel> ().text = UtilString.CommaFormat (pair.Value.ToString ());
				// Places the icon left of the amount according to the label's width. A 100-wide
				// label puts the icon at x = -(100/2) - 40 = -90.
				rewardItems[count].FindChild ("sprite").transform.localPosition = new Vector3(-(rewardItems[count].FindChild ("label_message").GetComponent<UILabel>().width/2)-40,0,0);

				count++;
			}
		}
		else
		{
			SetData (title,message,AlertButtonType.OK);
		}
	}
	
	/// <summary>
	/// Positions and shows the buttons for a layout. A type other than the four handled here leaves
	/// the buttons as they were.
	/// </summary>
	void setButton(AlertButtonType type)
	{
		if (type == AlertButtonType.OK)
		{
			button_confirm.transform.localPosition = new Vector3 (0, -170);
			button_confirm.SetActive (true);
			button_cancel.SetActive (false);
			button_help.SetActive (false);
		}
		else if (type == AlertButtonType.OK_CANCEL)
		{
			// Two-button layouts put confirm on the left at x -170 and the second button mirrored
			// at x 170.
			button_confirm.transform.localPosition = new Vector3 (-170, -170);
			button_cancel.transform.localPosition = new Vector3 (170, -170);
			button_confirm.SetActive (true);
			button_cancel.SetActive (true);
			button_help.SetActive (false);
		}
		else if (type == AlertButtonType.REWARD)
		{
			// The reward layout drops the single confirm button to y -195, below the reward rows.
			button_confirm.transform.localPosition = new Vector3 (0, -195);
			button_confirm.SetActive (true);
			button_cancel.SetActive (false);
			button_help.SetActive (false);
		}
		else if (type == AlertButtonType.HELP)
		{
			button_confirm.transform.localPosition = new Vector3 (-170, -170);
			button_help.transform.localPosition = new Vector3 (170, -170);
			button_confirm.SetActive (true);
			button_cancel.SetActive (false);
			button_help.SetActive (true);
		}
	}

	/// <summary>
	/// Each call replaces both callbacks, and an omitted argument clears that callback.
	/// </summary>
	public void SetMethod( System.Action confirm = null , System.Action cancel = null )
	{
		m_confirm = confirm;
		m_cancel = cancel;
	}

	public void OnConfirm()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_2);
		
		if( m_confirm != null ) m_confirm();
		// Cleared after running so that a callback from one showing does not fire again on a later
		// one.
		m_confirm = null;
		m_Root.DetachFrame( m_Name );
	}

	public void OnCancel()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_2);
		
		if( m_cancel != null ) m_cancel();
		m_cancel = null;
		m_Root.DetachFrame( m_Name );
	}

	/// <summary>
	/// Runs the cancel callback but neither clears it nor detaches the frame, so the popup stays
	/// open after the help button.
	/// </summary>
	public void OnHelp()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_2);
		
		if( m_cancel != null ) m_cancel();
	}
	
	/// <summary>
	/// Animation event handler: type 1 sets the contents scale to 1.001 on every axis, and other
	/// types do nothing.
	/// </summary>
	void onAnimationEvent(int type)
	{
		if(type == 1)
		{
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
}
