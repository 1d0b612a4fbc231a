/*
 * Image notice modal. SetData must run before close: it takes a NoticeData and a System.Action,
 * shows the notice texture and unchecks the visibility toggle. On close, a checked toggle stores
 * the server time in PlayerPrefs, keyed by the notice's imageUrl. The callback then runs.
 */
using UnityEngine;

public class FrameModalNotice : FrameBase
{
	#region variable
	NoticeData m_data;
	System.Action m_callback;
	#endregion

	#region public
    #endregion

	#region UnityDelegate
	private void Awake()
	{
	}
	#endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalNotice;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		gameObject.SetActive(true);
        MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

	public override void OnLeave()
	{
		base.OnLeave();
		gameObject.SetActive(false);
	}

	public override void SetData(object data1, object data2)
	{
		base.SetData(data1, data2);
		// data1 must be a NoticeData and data2 a System.Action, or these casts throw.
		m_data = (NoticeData)data1;
		m_callback = (System.Action)data2;
		this.transform.FindChild("Texture").GetComponent <UITexture>().mainTexture = m_data.texture;

		UIToggle visibleToggle = this.transform.FindChild("BtnToggleVisible").GetComponent<UIToggle>();
        visibleToggle.value = false;
	}
	#endregion

	#region private define
	public void OnClickClose()
	{
		m_Root.DetachFrame(m_Name);

		UIToggle visibleToggle = this.transform.FindChild("BtnToggleVisible").GetComponent<UIToggle>();
		if(visibleToggle.value)
		{
			// The notice image URL serves as the PlayerPrefs key, so each notice keeps its own
			// hidden-at timestamp.
			PlayerPrefs.SetString(m_data.imageUrl, RootData.instance.ServerTime.ToString());
		}
        // Unchecked again, so the next open also starts with the toggle off.
        visibleToggle.value = false;

		m_callback();
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
	}

	public void OnClickVisible()
	{
	}
	#endregion

} // class : FrameModalNotice
