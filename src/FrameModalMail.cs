/*
 * Mail inbox modal. Every entry destroys and rebuilds the item list from the user's mail data,
 * then refreshes each item. It also clears the new-mail count and tells the root view to update
 * menu info. Items call AcceptMailItem, which removes both the mail data and the item, so the user
 * mail list and m_listItem stay in step.
 */
using System.Collections.Generic;
using UnityEngine;


public class FrameModalMail : FrameBase
{
	#region UnityDelegate
	private void Awake()
    {
		m_grid = this.transform.FindChild("scrollView/grid").GetComponent<UIGrid>();
    }
	#endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalMail;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		gameObject.SetActive(true);
		SetListItem();
        Refresh();

        UserData.instance.newMailCount = 0;
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);        
    }

	public override void OnLeave()
	{
		base.OnLeave();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowMenu, MenuType.None);
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp);
		
	}
	#endregion

	#region public define
	public GameObject PrefabItem;
	#endregion

	#region private define 

	private void SetListItem()  {
		foreach (MailListItem item in m_listItem) {
			// Destroy is deferred until after the current frame, but the item references are
			// dropped from m_listItem right away.
			DestroyObject(item.gameObject);
		}
		m_listItem.Clear();
		foreach (MailData data in UserData.instance.m_listMailData) {
			GameObject go = NGUITools.AddChild(m_grid.gameObject, PrefabItem);
			MailListItem item = go.GetComponent<MailListItem>();
			item.SetData(data, this);
			m_listItem.Add(item);
		}
	}

	public void Refresh()
	{
		foreach (MailListItem item in m_listItem) {
			item.Refresh();
		}		
		m_grid.repositionNow = true;
    }

    public void OnClickClose()
    {
		m_Root.DetachFrame(m_Name);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
	}

	public void AcceptMailItem(MailListItem item, MailData data) {
		// The data is removed first, so a later rebuild on entry does not recreate the accepted
		// mail.
		UserData.instance.m_listMailData.Remove(data);
		m_listItem.Remove(item);
		DestroyObject(item.gameObject);
		m_grid.repositionNow = true;
	}

	#endregion

	#region variable
	private UIGrid m_grid;
	private List<MailListItem> m_listItem = new List<MailListItem>();
	#endregion

} // class : FrameModalMail
