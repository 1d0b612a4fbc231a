/*
 * Player info modal with an entry sound and close handling. Leaving deactivates the GameObject,
 * but OnEnter does not activate it, unlike the other modals here.
 */
using UnityEngine;

public class FrameModalPlayerInfo : FrameBase
{   
	private UITexture TextureProfile;

    #region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalPlayerInfo;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
	}

    public override void OnLeave()
	{
		base.OnLeave();
		gameObject.SetActive(false);
	}

    #endregion

	// close button
	public void OnClose()
	{
		// Detaches by the constant name instead of m_Name; after OnInit both refer to
		// ModalPlayerInfo.
		m_Root.DetachFrame(FRAME_NAME.ModalPlayerInfo);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
	}

} // class : FrameModalPlayerInfo
