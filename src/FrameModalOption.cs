/*
 * Options modal. Each entry loads the BGM choice from PlayerPrefs into the toggle and shows the
 * version with locale info. It refills the language popup with ten languages, selects the current
 * one and writes three hit rates from the play log. Toggling BGM either saves the choice directly
 * or notifies the root, depending on whether the main game room frame is active. Choosing a
 * different language saves it and shows an alert whose OK quits the application.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using LitJson;

public class FrameModalOption : FrameBase
{
	#region UnityDelegate
	private void Awake()
    {
    }

	// Update is called once per frame
	void Update ()
	{
	    
	}
	#endregion

	#region implemented abstract members of FrameBase
	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalOption;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// The toggle is looked up on the first entry only and reused afterwards.
		if(m_BgmToggle == null)
		{
			m_BgmToggle = transform.FindChild ("Toggle_BGM").GetComponent<UIToggle>();
		}
		// A missing key counts as on, a stored 1 as on, and any other stored value as off.
		m_BgmToggle.value = PlayerprefsBGM();
		
		this.transform.Find("label_version").GetComponent<UILabel> ().text = RootData.instance.GetVersion() + RootData.instance.GetLocaleInfo();

        m_languageList = this.transform.FindChild("languageList").GetComponent<UIPopupList>();
		// The items are cleared first, so repeated entries do not duplicate the ten names.
		m_languageList.items.Clear();
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.ENGLISH));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.CHINESE_SIMPLIFIED));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.CHINESE_TRADITION));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.JAPANESE));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.GERMAN));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.FRENCH));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.SPANISH));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.KOREAN));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.INDONESIA));
		m_languageList.items.Add(Language.convertLanguageFormalName(Language.MALAYSIA));
		// The popup holds formal names while UserData keeps the ISO form, so values are converted
		// in both directions.
		m_languageList.value = Language.convertLanguageFormalName(UserData.instance.mSelectedLanguage);

		// onChangeLanguage reads UIPopupList.current, which NGUI sets while it runs onChange
		// callbacks.
		EventDelegate.Add(m_languageList.onChange, onChangeLanguage);

		// Three lines, in this order: win, quinella and trio rates, each followed by a percent
		// sign.
		transform.FindChild("label_score_value").GetComponent<UILabel>().text = 
			string.Format("{0}%\n{1}%\n{2}%",
						  PlayLogManager.instance.data.getHorseWinHitRateToString()
						  , PlayLogManager.instance.data.getHoreseQuinellaRateToString()
						  , PlayLogManager.instance.data.getHorseTrioRateToString());
	}

	public override void OnLeave()
	{
		base.OnLeave();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowMenu, MenuType.None);
	}
	#endregion

	#region private define
	public void OnClickClose()
	{
		m_Root.DetachFrame(m_Name);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
	}

	public void OnClickPush()
	{
	}

	public void OnClickBGM()
	{
        MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);
        FrameMainGameRoom mainGameRoom = (FrameMainGameRoom)RootBase.GetRoot.GetFrame(FRAME_NAME.MainGameRoom);

        // Without an active main game room frame the choice is written straight to prefs; otherwise
        // the room is notified to change the music. Stored values are 1 for on and 2 for off.
        if (mainGameRoom == null || !mainGameRoom.gameObject.activeSelf)
        {
            Debug.Log("NULL !!!!");
            if (m_BgmToggle.value)
            {
                // These are the same 1-on and 2-off values that PlayerprefsBGM reads on the next
                // entry.
                PlayerPrefs.SetInt(LOG_KEY.BgmOtion, 1);
                m_BgmToggle.transform.FindChild("Label").GetComponent<UILabel>().text = "ON";
            }
            else
            {
                PlayerPrefs.SetInt(LOG_KEY.BgmOtion, 2);
                m_BgmToggle.transform.FindChild("Label").GetComponent<UILabel>().text = "OFF";
            }
        }
        else
        { 
                if(m_BgmToggle.value)
                {
                    m_Root.Notify(NOTIFICATION_TYPE.BgmPlaySetting,1);
                    m_BgmToggle.transform.FindChild("Label").GetComponent<UILabel>().text = "ON";
                }
                else
                {
                    m_Root.Notify(NOTIFICATION_TYPE.BgmPlaySetting, 2);
                    m_BgmToggle.transform.FindChild("Label").GetComponent<UILabel>().text = "OFF";
                }
        }
    }

    private bool PlayerprefsBGM()
    {
        if (PlayerPrefs.HasKey(LOG_KEY.BgmOtion))
        {
            if (PlayerPrefs.GetInt(LOG_KEY.BgmOtion).Equals(1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

	private void onChangeLanguage() 
	{
		if( GameDebug.LOG)
			Debug.Log("onChangeLanguage: " + UserData.instance.mSelectedLanguage + "->"+ Language.convertLanguageISOName(UIPopupList.current.value));

		// The displayed formal name is turned back into the ISO form before it is compared and
		// stored.
		string convertedLanguage = Language.convertLanguageISOName(UIPopupList.current.value);

		// Choosing the language already in use saves nothing and shows no alert.
		if( !UserData.instance.mSelectedLanguage.Equals(convertedLanguage) ) {
			// The choice is saved before the alert, so it is already stored when OK quits the
			// application.
			PlayerPrefs.SetString(UserData.LOCAL_LANGUAGE, convertedLanguage);
			
			// alert
			Action action = () => {
				Application.Quit();
			};
			
			m_Root.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.switchedLanguage(convertedLanguage), AlertButtonType.OK, action );
		}
	}

	public void OnClickLanguage()
	{
		// Forwards a click to the popup list's own OnClick handler, which opens the list.
		transform.FindChild("languageList").GetComponent<UIPopupList>().SendMessage("OnClick");
	}

    public void OnClickHelp()
	{
		// The options modal is detached first, then the help modal is attached in its place.
		m_Root.DetachFrame(m_Name);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None);
		m_Root.AttachFrame(FRAME_NAME.ModalHelp);
    }

	public void OnClickNotice()
	{
    }

	public void OnClickFacebook()
	{
	}

	public void OnClickTerms()
	{
	}

	public void OnClickContactUs()
	{
        MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);
		StartCoroutine(WebView()); 
	}

	/// <summary>
	/// Waits for a WWW request to m_WebURL to finish, whatever its outcome, then opens the same
	/// address externally.
	/// </summary>
	IEnumerator WebView() 
	{ 
		string url = m_WebURL;

		WWW www = new WWW (url);
		yield return www;
		
		Application.OpenURL(url);
    }
	#endregion

	#region variable
	
	private UIPopupList m_languageList;
	private string m_WebURL = "http://www.naver.com";

	private UIToggle m_BgmToggle;

	#endregion
} // class : FrameModalOption
