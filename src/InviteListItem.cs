/*
 * A list row in a recycled scroll list that shows one Facebook friend and lets the user send an
 * app invite. The invite button is shown only when UserData allows inviting that name. Sending
 * opens a Facebook app request. A successful, not cancelled result is then sent to the game
 * server, and the server's callback grants any reward and records the invite time.
 */
using UnityEngine;


using Facebook.Unity;
using LitJson;

public class InviteListItem : RecycleListItem
{
	private UILabel LabelName;
	private UITexture TextureProfile;
	private UIButton ButtonInvite;
	
	public FacebookUserData m_userData;
	
	void Awake()
	{
		LabelName = transform.FindChild("label_name").GetComponent<UILabel>();
		TextureProfile = transform.FindChild("texture_profile").GetComponent<UITexture>();
	}
	
	public override void SetData(object data, int dataIndex)
	{
		base.SetData(data, dataIndex);
		
		m_userData = (FacebookUserData)data;
		
		LabelName.text = m_userData.name;
		
		SetButtonState();
	}
	
	public override void InScroll()
	{
		base.InScroll();
	}
	
	/// <summary>
	/// The profile texture is cleared when the row leaves view, so a recycled row does not show the
	/// previous friend's picture.
	/// </summary>
	public override void OutScroll()
	{
		base.OutScroll();
		SetTexture(null);
	}
	
	public void SetTexture(Texture texture)
	{
		TextureProfile.mainTexture = texture;
	}
	
	public void SetButtonState()
	{
		bool state = UserData.instance.CanInvite(m_userData.name);
		transform.FindChild("button_invite").gameObject.SetActive(state);
	}
	
	public void OnClickInvite()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None);
		
		RootData.instance.m_RootView.ShowLoading(true);
		
		// The message is filled in with the player's own Facebook name, and the request goes to
		// this one friend id.
		FB.AppRequest(
			string.Format(StringTable.ALERT_SEND_INVITE_MESSAGE, RootData.instance.m_myRankData.fb_name),
			new string[] { m_userData.id },
			null,
			null,
			null,
			"invite",
			"invite",
			appRequestCallback
		);
	}
	
	void appRequestCallback (IAppRequestResult result) 
	{
		JsonData dc = JsonMapper.ToObject(result.RawResult);
		
		// The dialog counts as cancelled only when the JSON has a "cancelled" key equal to true.
		bool cancelled = dc.Keys.Contains("cancelled") && dc["cancelled"].Equals(new JsonData(true));
		
		Debug.Log("appRequestCallback result text: " + result.RawResult);
		Debug.Log("appRequestCallback result error: " + result.Error);
		
		if (string.IsNullOrEmpty(result.Error) && !cancelled)
		{
			System.Action handler = delegate{
			
				
				// A ticket reward is granted and counted only while today's invite count is below
				// the daily maximum. Past that, the invite is still recorded.
				if (UserData.instance.dailyInviteCount < GameDefine.FACEBOOK_INVITE_DAILY_MAX_COUNT)
				{
					RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectCouponReward, GameDefine.FACEBOOK_INVITE_REWARD_TICKET);
					UserData.instance.dailyInviteCount++;
				}
				
				UserData.instance.SetInviteTime(m_userData.name, RootData.instance.ServerTime);
				
				RootData.instance.m_RootView.ShowLoading(false);
				
				// This adds one to daily mission 16's progress.
				UserData.instance.AddDailyMissionCount(16, 1);
				
				SetButtonState();
				
				Kochava.Tracker.SendEvent(KochavaEvent.FACEBOOK_INVITE_FRIEND.ToString());
			};
			
			UserData.instance.SendInvite(m_userData.id, handler);
		}
		else
		{
			RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_SEND_INVITE_FAILED, AlertButtonType.OK, null, null);
			RootData.instance.m_RootView.ShowLoading(false);
		}
	}
}
