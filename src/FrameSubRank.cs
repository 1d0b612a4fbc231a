/*
 * Shows a friend ranking list only while the Facebook session is logged in, and only the login
 * button otherwise. Every entry calls UpdateView, which destroys the rank items tracked so far and
 * then gives the scroll view a fresh copy of RootData's friend rank list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
public class FrameSubRank : FrameBase {
	private RankScrollView ScrollView;
	FriendRankData m_currentRankInfoData;

	List<RankListItem> m_listRankItem = new List<RankListItem>();
	
	public FrameSubRank() {}
	
	void	Awake	()
	{
		ScrollView					= transform.FindChild("contents_list/scrollList").GetComponent<RankScrollView>();
	}
	
	public override void	OnInit	(RootBase root)
	{
		base.OnInit(root);
		
		m_Name						= FRAME_NAME.SubRank;
		m_Type						= FRAME_TYPE.Sub;
	}
	
	public override void	OnEnter	() {
		base.OnEnter();
		UpdateView();
	}

	public override void OnLeave() {
		base.OnLeave();
	}

	public void OnClickFacebookLogin() {
		if(GameDebug.SKIP_FACEBOOK == false && FB.IsLoggedIn == false)
		{
			
		}
	}

	public void OnClickFacebookHome() {
		if(m_currentRankInfoData != null) {
			Application.OpenURL("https://www.facebook.com/app_scoped_user_id/" + m_currentRankInfoData.fb_id);
		}
	}

	public void OnClickInvite() {
		m_Root.AttachFrame(FRAME_NAME.ModalInvite);
	}
	
	/// <summary>
	/// The info panel is hidden on every refresh. The list and the invite button follow the login
	/// state, and the login button takes the opposite, so exactly one of login or invite is
	/// visible.
	/// </summary>
	public void UpdateView() {
		transform.FindChild("contents_info").gameObject.SetActive(false);
		transform.FindChild("contents_list").gameObject.SetActive(FB.IsLoggedIn);
		transform.FindChild("button_facebookInvite").gameObject.SetActive(FB.IsLoggedIn);
		transform.FindChild("button_facebookLogin").gameObject.SetActive(!FB.IsLoggedIn);

		if(FB.IsLoggedIn == true) {
			foreach(RankListItem c in m_listRankItem) {
				DestroyObject(c.gameObject);
			}
			m_listRankItem.Clear();

			// ScrollView.Init takes a non-generic ArrayList, so the typed list is copied into one
			// item by item.
			ArrayList array = new ArrayList();
			foreach(FriendRankData data in RootData.instance.m_listFriendRankData) {
				array.Add(data);
			}
			ScrollView.Init(array);
		}
	}	
}
