/*
 * Invite modal: every entry copies the user's invite data into an ArrayList and passes it to a
 * RecycleScrollView, so the list shows the data as it was at open time.
 */
using UnityEngine;
using System.Collections;

public class FrameModalInvite : FrameBase
{
    #region UnityDelegate
    #endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalInvite;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive(true);
		SetInviteList();

        MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

	public override void OnLeave()
	{
		base.OnLeave();
		gameObject.SetActive(false);
	}

	#endregion

	private void SetInviteList()
	{
		RecycleScrollView scrollView = this.transform.FindChild("scrollList").GetComponent<RecycleScrollView>();
		// A fresh copy is built on each open, so later changes to the user's list do not alter the
		// one already shown.
		ArrayList dataList = new ArrayList();

		foreach(FacebookUserData data in UserData.instance.m_listInviteDatas)
		{
			dataList.Add(data);
		}

		scrollView.Init(dataList, 0);
	}

} // class : FrameModalInvite
