/*
 * Shows a splash logo while the next scene loads in the background. Start begins the async load,
 * which is Tutorial when no "tutorial" file stream exists and Entry otherwise, and holds its
 * activation. A second coroutine fades the logo in over one second, then calls FadeScreen naming
 * switchScene, which releases the held activation, and fades the logo out.
 */
using UnityEngine;
using System.Collections;

public class RootSplash : RootBase
{
	UITexture texture_ci_fenvenix;

	AsyncOperation asyncOperation;
	// Use this for initialization
	void Awake () {
		texture_ci_fenvenix = transform.FindChild("texture_ci_fenvenix").GetComponent<UITexture>();
	}
	
	void Start () {
		
		Object.DontDestroyOnLoad(iTween.CameraFadeAdd());
		texture_ci_fenvenix.gameObject.SetActive(false);

		StartCoroutine("LoadScene");
		StartCoroutine("playShowCI");

		RootData.instance.DataInit();
	}

	void switchScene()
	{
		asyncOperation.allowSceneActivation = true;
	}

	IEnumerator LoadScene()
	{
		bool hasTutorial = RootData.instance.hasFileStream("tutorial");

		if(!hasTutorial)
		{
			asyncOperation = Application.LoadLevelAsync("Tutorial");
		}
		else
		{
			asyncOperation = Application.LoadLevelAsync("Entry");
		}

		
		// Holds the loaded scene back until switchScene sets this to true.
		asyncOperation.allowSceneActivation = false;
		yield return asyncOperation;
	}

	IEnumerator playShowCI()
	{
		float destTime = 1f;

		float time = 0f;

		yield return new WaitForSeconds(0.5f);

		texture_ci_fenvenix.alpha = 0f;

		texture_ci_fenvenix.gameObject.SetActive(true);

		time = 0f;
		while(time<destTime)
		{
			time += Time.deltaTime;
			// Alpha tracks elapsed time over one second, so 0.25 seconds in gives 0.25.
			texture_ci_fenvenix.alpha = time/destTime;

			yield return new WaitForEndOfFrame();
		}

		while(asyncOperation.progress > 0.9f)
		{
			yield return new WaitForEndOfFrame();
		}

		FadeScreen(false, 1f, this.gameObject, "switchScene");

		time = 0f;
		while(time<destTime)
		{
			time += Time.deltaTime;
			texture_ci_fenvenix.alpha = 1 - time/destTime;

			yield return new WaitForEndOfFrame();
		}
	}
}
