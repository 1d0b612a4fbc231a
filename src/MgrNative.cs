/*
 * Bridges to the Android activity for a native progress dialog and for opening a browser. Awake
 * fetches the current activity through UnityPlayer only on an Android device build. Every method
 * repeats the same check, so in the editor and on other platforms each call does nothing.
 */
using UnityEngine;

/// <summary>
/// 안드로이드 네이티브 연동 (로딩 표시, 브라우저 실행)
/// </summary>
public class MgrNative : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake only on Android devices; the methods below call Java methods on it by name.
	/// </summary>
	private AndroidJavaObject m_activity;

	private static MgrNative s_Instance;

	public static MgrNative instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrNative)) as MgrNative;
			}

			if(s_Instance == null)
			{
				GameObject mgrNative = new GameObject( "MgrNative");
				s_Instance = mgrNative.AddComponent(typeof( MgrNative ) )as MgrNative;
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// Empty; calling it through instance just makes sure the manager exists.
	/// </summary>
	public void Init()
	{
	}

	void Awake()
	{
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	void Start()
	{
		DontDestroyOnLoad( this);
	}

	void Update()
	{
	}

	/// <summary>
	/// 로딩 표시
	/// </summary>
	/// <param name="message"></param>
	public void ShowLoading(string message)
	{
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android)
		{
			// Java method names go over exactly as written and have to match the activity's own
			// method names.
			m_activity.Call("showProgressDialog", message);
		}
	}

	/// <summary>
	/// 로딩 숨김
	/// </summary>
	public void HideLoading()
	{
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("hideProgressDialg");
		}
	}

	/// <summary>
	/// 브라우저 실행
	/// </summary>
	/// <param name="url"></param>
	public void StartBrowser(string url)
	{
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android)
		{
			m_activity.Call("startBrowser", url);
		}
	}
}
