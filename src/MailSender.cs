/*
 * Opens the device mail client with a prefilled support message. EmailUs plays a click sound,
 * escapes the subject and body with MyEscapeURL, and hands the finished mailto URL to
 * Application.OpenURL.
 */
using UnityEngine;

public class MailSender : MonoBehaviour
{
	public void EmailUs()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup, SoundTag.None, false, 1f);
		string email = GameDebug.CONTACT_EMAIL;
		string subject = MyEscapeURL("Customer Service Contact");
		// The body opens with blank lines, then a divider followed by server time, guest and
		// Facebook ids, version, locale and device details.
		string body = MyEscapeURL("\n\n\n\n\n______________________________" + 
									"\n\nPlease Do Not Modify This\n\n" + 
									RootData.instance.ServerTime + "\n\n" + UserData.instance.GuestId + "/" + UserData.instance.FacebookId + 
									"\n\n" + RootData.instance.GetVersion() + 
									RootData.instance.GetLocaleInfo() + 
									"\n\n(" + GameDebug.CLIENT_VERSION_TEST_NUM + ")" +
									"\n\nIP_VERSION: " + GameDebug.CLIENT_IP_VERSION  + 
									"\n\nModel: " + SystemInfo.deviceModel + 
									"\n\nOS: " + SystemInfo.operatingSystem + 
									"\n\n______________________________\n\n\n");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
