/*
 * Loading screen that starts an asynchronous load of the Entry scene on Start and animates a
 * spinner sprite while the load runs.
 */
using UnityEngine;
using System.Collections;

public class EnterLoadPage : MonoBehaviour {
    public UISprite m_Sprite;
    AsyncOperation async;


    int num;


    public IEnumerator StartLoad(string strSceneName)
    {
        // mIsLoadGame stops a second load from starting.
        if (!mIsLoadGame)
        {
            mIsLoadGame = true;
            AsyncOperation async = Application.LoadLevelAsync(strSceneName);
            while (!async.isDone)
            {
                // Starts a new CallSpriteChange coroutine every frame until the load finishes;
                // each one waits 0.05 s and then advances the sprite frame.
                StartCoroutine("CallSpriteChange");                
                yield return true;
            }
        }
    }

	void Start () {
        StartCoroutine("StartLoad", "Entry");
        Debug.Log("Start In__________________");
	}
	
	// Update is called once per frame
	void Update () {
	}

    IEnumerator CallSpriteChange()
    {

       yield return new WaitForSeconds(0.05f);
        SpriteChange2();
    }

    void SpriteChange2()
    {
        // Cycles num through 0 to 10, so sprite names run from _common_loading_0 to
        // _common_loading_10.
        if (num == 10) {
            num = 0;
        }
        else
        {
            num++;
        }

        Debug.Log("Num ===== " + num.ToString());

        m_Sprite.spriteName = "_common_loading_" + num;
    }

    bool mIsLoadGame;
}
