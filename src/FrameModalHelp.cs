/*
 * Help modal: entering activates it, plays a sound and scrolls the help content back to its start.
 * Leaving sends ADUIState to the root.
 */
using UnityEngine;

public class FrameModalHelp : FrameBase
{
	#region UnityDelegate
	#endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalHelp;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		gameObject.SetActive(true);

		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);

		// The scroll position is reset on each entry, so a reopened help screen never keeps the
		// old scroll offset.
		transform.FindChild("contents/scrollView").GetComponent<UIScrollView>().ResetPosition();
	}

	public override void OnLeave()
	{
		base.OnLeave();
		// ADUIState is sent only after the base leave logic has run.
		m_Root.Notify(NOTIFICATION_TYPE.ADUIState);
	}

	private void onAnimationEvent(int type)
	{
		if(type == 1) { // 각 action 이 끝난후 튕기는 setting
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
	#endregion

	#region private define
	public void OnClickClose()
	{
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
		m_Root.DetachFrame(m_Name);
	}
	#endregion

} // class : FrameModalHelp
