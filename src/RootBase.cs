/*
 * Acts as the scene's UI root: it finds or loads frames by name, keeps one instance per name in a
 * dictionary, and drives their enter and leave calls according to each frame's type. Main frames
 * replace one another, with the previous one left first. Modal frames are moved forward in z and
 * switch the popup sound layer on, and that layer is switched off when the last active modal is
 * detached. The class also runs delayed alerts, a background texture, a loading overlay, camera
 * fades through iTween and an async scene load that holds activation until a fade-out calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RootBase : MonoBehaviour{
    /// <summary>
    /// Cache of frames by name; AttachFrame adds entries, and only DetachAllFrame removes them by
    /// clearing everything.
    /// </summary>
    private Dictionary<FRAME_NAME, FrameBase> m_listFrame = new Dictionary<FRAME_NAME, FrameBase>();
    /// <summary>
    /// Main frame currently shown, replaced whenever another main frame is attached.
    /// </summary>
    private FrameBase m_ActiveMainFrame = null;

    private UITexture m_BackgroundTexture = null;
    /// <summary>
    /// Name of the last loaded background, so calling SetBackground again with the same name skips
    /// Resources.Load.
    /// </summary>
    private string m_TextureName = string.Empty;

    /// <summary>
    /// Searches the scene on every access and returns the first RootBase found, or logs an error
    /// and returns null when there is none.
    /// </summary>
    public static RootBase GetRoot
    {
        get
        {
            RootBase root = GameObject.FindObjectOfType(typeof(RootBase)) as RootBase;
            if (root == null)
            {
                Debug.LogError("\ud558\ub098 \uc774\uc0c1\uc758 RootBase  \uac1d\uccb4\uac00 \uc788\uc5b4\uc57c \ud569\ub2c8\ub2e4. ");
            }
            return root;
        }
    }
    //**************************************************
    // Frame 관련
    public FrameBase AttachFrame(FRAME_NAME frameName)
    {
        FrameBase frame = null;
        // Cache hit skips all loading; only on a miss is a child object or prefab looked up.
        m_listFrame.TryGetValue(frameName, out frame);
        if (frame == null)
        {
            GameObject obj = null;
            // An existing child is reused before a prefab is instantiated, e.g.
            // FRAME_NAME.ModalAlert looks for child "FrameModalAlert", then
            // "Prefabs/FrameModalAlert".
            Transform trFrame = transform.FindChild("Frame" + frameName.ToString());
            if (trFrame == null)
            {
                obj = GameObject.Instantiate(Resources.Load("Prefabs/Frame" + frameName.ToString())) as GameObject;
                if (obj == null)
                {
                    Debug.LogError("AttachFrame: No Prefabs !!!!" + frameName.ToString());
                    return null;
                }
                // The prefab's world position is read before parenting and reapplied as the local
                // position, so it becomes an offset under the root with scale reset to 1.
                Vector3 pos = obj.transform.position;
                obj.transform.parent = this.transform;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.transform.localPosition = pos;


                UIAnchor anchor = obj.GetComponent<UIAnchor>();
                if (anchor != null)
                {
                    // Anchors are bound to the object named "2DCamera" so they position against
                    // the UI camera.
                    anchor.uiCamera = GameObject.Find("2DCamera").GetComponent<Camera>();
                }
            }
            else 
            {
                obj = trFrame.gameObject;
            }

            frame = obj.GetComponent<FrameBase>();
            if (frame == null)
            {
                Debug.LogError("AttachFrame: No Component !!!!" + frameName.ToString());
                return null;
            }
            // OnInit runs once per frame instance, before caching; an object without a FrameBase
            // is never cached.
            frame.OnInit(this);
            m_listFrame.Add(frameName, frame);
        }
        // Attaching a main frame calls OnLeave on the current main one, even when it is the same
        // frame being attached again.
        if(frame.GetType() == FRAME_TYPE.Main)
        {
            if (m_ActiveMainFrame != null)
            {
                m_ActiveMainFrame.OnLeave();
            }
            m_ActiveMainFrame = frame;
        }
        else if(frame.GetType() == FRAME_TYPE.Sub)
        {
        }
        else if(frame.GetType() == FRAME_TYPE.Modal)
        {
            UIPanel panel = frame.transform.GetComponent<UIPanel>();
            FrameBase topModalFrame = GetMostTopModal();
            // Modals keep their x and y but are pushed to z -800 in local space.
            frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, -800f);

            // Every modal attach switches the popup sound layer on; DetachFrame switches it off.
            BaseSingleton<MgrSound>.Instance.SetLayerState(SoundLayer.Popup, true);
        }
        else
        {
            // An unknown type returns null, but the frame stays in the cache from above.
            Debug.LogError("AttachFrame: InvaildType !!!!" + frameName.ToString());
            return null;
        }

        // OnEnter runs only for inactive frames, so attaching an already open sub or modal does
        // not enter it twice.
        if (frame.IsActive() == false)
        {
            frame.OnEnter();
        }

        return frame;
    }
    /// <summary>
    /// Returns the frame that was left, or null when it is not cached, not active, or a main frame;
    /// the frame stays cached either way.
    /// </summary>
    public FrameBase DetachFrame(FRAME_NAME frameName)
    {
        FrameBase frame = null;
        m_listFrame.TryGetValue(frameName, out frame);

        if (frame != null && frame.GetType() == FRAME_TYPE.Modal)
        {
            // Counted before OnLeave, so the count includes this frame; 1 or less means no other
            // modal remains active.
            int modalActiveCount = GetModalActiveCount();
            if (modalActiveCount <= 1)
            {
                BaseSingleton<MgrSound>.Instance.SetLayerState(SoundLayer.Popup, false);
            }
        }

        if (frame != null && frame.IsActive())
        {
            if (frame.GetType() == FRAME_TYPE.Main)
            {
                Debug.LogError("DetachFrame: MainType Frame Cannot Detach, Must Use AttachFrame !!!!" + frameName.ToString());
                return null;
            }
            frame.OnLeave();

            return frame;
        }
        return null;
    }
    /// <summary>
    /// Leaves every active non-main frame, then empties the whole cache, main frame included, while
    /// m_ActiveMainFrame keeps its reference.
    /// </summary>
    public void DetachAllFrame()
    {
        foreach (KeyValuePair<FRAME_NAME, FrameBase> frame in m_listFrame)
        {
            if (frame.Value.IsActive() && frame.Value.GetType() != FRAME_TYPE.Main)
            {
                Debug.Log("DetachAllFrame: " + frame.Value.GetName());
                frame.Value.OnLeave();
            }
        }
        m_listFrame.Clear();
    }
    public void DetachAllModalFrame()
    {
        foreach (KeyValuePair<FRAME_NAME, FrameBase> frame in m_listFrame)
        {
            if (frame.Value.IsActive() && frame.Value.GetType() == FRAME_TYPE.Modal)
            {
                // DetachFrame does not change the dictionary, so calling it during this loop is
                // allowed.
                DetachFrame(frame.Value.GetName());
                Debug.Log("DetachAllModalFrame: " + frame.Value.GetName());
            }
        }
    }
    public FrameBase GetActiveMainFrame()
    {
        return m_ActiveMainFrame;
    }
    public FrameBase GetFrame(FRAME_NAME frameName)
    {
        FrameBase frame = null;
        m_listFrame.TryGetValue(frameName, out frame);
        return frame;
    }


    // 풀스크린백그라운드 테크스처 변경
    public void SetBackground(string textureName)
    {
        if (m_BackgroundTexture == null)
        {
            return;
        }

        // An empty name hides the background object; any other name shows it and loads the texture
        // only when the name changed.
        if (textureName.Length == 0)
        {
            m_BackgroundTexture.gameObject.SetActive(false);
        }
        else
        {
            m_BackgroundTexture.gameObject.SetActive(true);
            if (m_TextureName != textureName)
            {
                m_TextureName = textureName;
                m_BackgroundTexture.mainTexture = Resources.Load(textureName) as Texture;
            }
        }
    }
    /// <summary>
    /// Empty hook that derived roots override to receive notifications.
    /// </summary>
    public virtual void Notify(NOTIFICATION_TYPE type, object value1 = null, object value2 = null)
    {
    }
    public void ShowAlert(string title, string message, AlertButtonType buttonType, System.Action confirm = null, System.Action cancel = null)
    {
        StartCoroutine(delayShowAlert(title, message, buttonType, confirm, cancel));
    }
    IEnumerator delayShowAlert(string title, string message, AlertButtonType buttonType, System.Action confirm, System.Action cancel)
    {
        // The alert is attached a tenth of a second after the request, not in the calling frame.
        yield return new WaitForSeconds(0.1f);
        // The cast relies on the ModalAlert frame carrying a FrameModalAlert component.
        FrameModalAlert alert = AttachFrame(FRAME_NAME.ModalAlert) as FrameModalAlert;
        alert.SetData(title, message, buttonType);
        alert.SetMethod(confirm, cancel);
    }
    public void ShowAlertReward(string title, string message, Dictionary<RewardType, int> reward, System.Action confirm = null, System.Action cancel = null)
    {
        StartCoroutine(delayShowAlertReward(title, message, reward, confirm, cancel));
    }
    IEnumerator delayShowAlertReward(string title, string message, Dictionary<RewardType, int> reward, System.Action confirm, System.Action cancel)
    {
        yield return new WaitForSeconds(0.1f);
        FrameModalAlert alert = AttachFrame(FRAME_NAME.ModalAlert) as FrameModalAlert;
        alert.SetReward(title, message, reward);
        alert.SetMethod(confirm, cancel);

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup);
        // The reward sound is queued 0.1 seconds after the popup sound, on the same layer.
        BaseSingleton<MgrSound>.Instance.PlaySoundDelay(CommonSound.COMMON_GET_REWARD, SoundLayer.Popup, SoundTag.None, false, 0.1f);
    }

    /// <summary>
    /// Returns one more than the highest modal panel depth, with a floor of 2; e.g. modal depths 3
    /// and 5 give 6, no modals give 2. Inactive modals count too.
    /// </summary>
    private int GetMostTopDepth()
    {
        int depth = 2;
        foreach (KeyValuePair<FRAME_NAME, FrameBase> frame in m_listFrame)
        {
            if (frame.Value.GetType() == FRAME_TYPE.Modal)
            {
                UIPanel panel = frame.Value.transform.GetComponent<UIPanel>();
                if (panel.depth >= depth)
                {
                    depth = panel.depth + 1;
                }
            }
        }
        return depth;
    }
    private int GetModalActiveCount()
    {
        int count = 0;
        foreach (KeyValuePair<FRAME_NAME, FrameBase> frame in m_listFrame)
        {
            if (frame.Value.GetType() == FRAME_TYPE.Modal && frame.Value.IsActive())
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Only a strictly greater depth replaces the current pick, so on equal depths the first in
    /// dictionary order wins.
    /// </summary>
    public FrameBase GetMostTopModal()
    {
        FrameBase frameMostTop = null;
        foreach (KeyValuePair<FRAME_NAME, FrameBase> frame in m_listFrame)
        {
            if (frame.Value.GetType() == FRAME_TYPE.Modal && frame.Value.IsActive())
            {
                if (frameMostTop == null)
                {
                    frameMostTop = frame.Value;
                }
                else
                {
                    UIPanel panel = frame.Value.transform.GetComponent<UIPanel>();
                    UIPanel panelTop = frameMostTop.transform.GetComponent<UIPanel>();
                    if (panel.depth > panelTop.depth)
                    {
                        frameMostTop = frame.Value;
                    }
                }
            }
        }
        return frameMostTop;
    }


    GameObject m_Loading = null;
    /// <summary>
    /// Registering an overlay hides it at once.
    /// </summary>
    public void SetLoading(GameObject loading)
    {
        m_Loading = loading;
        ShowLoading(false);
    }
    public void ShowLoading(bool flag, bool transparency = false)
    {
        if (m_Loading != null)
        {
            m_Loading.SetActive(flag);
            if (flag)
            {
                UIPanel panel = m_Loading.GetComponent<UIPanel>();
                // With transparency the UIPanel component is disabled while the object itself
                // stays active.
                panel.enabled = !transparency;
            }
        }
    }
    public bool IsLoadingActive()
    {
        return m_Loading.activeSelf;
    }


    /// <summary>
    /// Amount 0 fades to clear and 1 fades to black; the callback is passed only when both a target
    /// and a non-empty method name are given.
    /// </summary>
    public void FadeScreen(bool isFadeIn, float time = 0.5f, GameObject target = null, string callback = "")
    {
        if (isFadeIn)
        {
            if (target != null && callback.Equals(string.Empty) == false)
            {
                iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", time, "easeType", iTween.EaseType.easeOutCirc, "onComplete", callback, "onCompleteTarget", target));
            }
            else
            {
                iTween.CameraFadeTo(iTween.Hash("amount", 0, "time", time, "easeType", iTween.EaseType.easeOutCirc));
            }
        }
        else
        {
            if (target != null && callback.Equals(string.Empty) == false)
            {
                iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", time, "easeType", iTween.EaseType.easeInCirc, "onComplete", callback, "onCompleteTarget", target));
            }
            else
            {
                iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", time, "easeType", iTween.EaseType.easeInCirc));
            }
        }
    }
    public void AsyncLoadScene(string scene)
    {
        // Started by name so the coroutine can stop itself by name.
        StartCoroutine("DelayAsyncLoadScene", scene);
    }
    /// <summary>
    /// Called by name as the fade-out's onComplete, this lets the waiting scene activate and clears
    /// the shared handle.
    /// </summary>
    public void AsyncLoadSceneComplete()
    {
        RootData.instance.m_AsyncOperation.allowSceneActivation = true;
        RootData.instance.m_AsyncOperation = null;
    }
    IEnumerator DelayAsyncLoadScene(string scene)
    {
        RootData.instance.m_AsyncOperation = Application.LoadLevelAsync(scene);
        // With activation held, Unity stops progress at 0.9 and isDone stays false until
        // allowSceneActivation is set true.
        RootData.instance.m_AsyncOperation.allowSceneActivation = false;
        while (RootData.instance.m_AsyncOperation.isDone == false)
        {
            if(RootData.instance.m_AsyncOperation.progress >= 0.9f)
            {
                FadeScreen(false, 1f, this.gameObject, "AsyncLoadSceneComplete");
                // Stopping here starts the fade only once; each yield waits one frame between
                // checks.
                StopCoroutine("DelayAsyncLoadScene");
            }
            yield return true;
        }
    }

}
