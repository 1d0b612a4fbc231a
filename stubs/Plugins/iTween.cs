// A small replacement of the iTween plug-in, written from the game's calls (not the plug-in's source):
// the camera fade (an object "iTween Camera Fade" whose amount runs to the asked value over "time", then
// "oncomplete" is sent by SendMessage to "oncompletetarget"), and the plain MoveBy/PunchPosition of the
// sample scripts. Argument keys are matched case-insensitively; time is scaled game time, as in iTween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCirc, easeOutCirc }

	const string FadeName = "iTween Camera Fade";

	/// <summary>Cover of the camera fade: 0 clear, 1 dark.</summary>
	public float amount;

	string mType;
	Hashtable mArgs;
	float mTime, mDelay, mRun;
	Vector3 mStart, mBy;
	float mFrom, mTo;
	iTween mHolder;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Makes the full-screen fade object (clear) and returns it.</summary>
	public static GameObject CameraFadeAdd()
	{
		GameObject go = new GameObject(FadeName);
		go.AddComponent<iTween>();
		return go;
	}

	/// <summary>Runs the fade's amount to "amount" over "time"; needs CameraFadeAdd first.</summary>
	public static void CameraFadeTo(Hashtable args)
	{
		GameObject go = GameObject.Find(FadeName);
		iTween fade = go == null ? null : go.GetComponent<iTween>();
		if (fade == null) { Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before attempting to use camera fading."); return; }
		// A new fade replaces one still running on the object, as tweens of one kind conflict.
		foreach (iTween old in go.GetComponents<iTween>())
			if (old.mType == "fade") Destroy(old);
		iTween t = Launch(go, "fade", args);
		t.mHolder = fade;
		t.mFrom = fade.amount;
		t.mTo = Convert.ToSingle(Get(args, "amount", 0f));
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "punch", args); }

	static iTween Launch(GameObject go, string type, Hashtable args)
	{
		iTween t = go.AddComponent<iTween>();
		t.mType = type;
		t.mArgs = args;
		t.mTime = Convert.ToSingle(Get(args, "time", 1f));
		t.mDelay = Convert.ToSingle(Get(args, "delay", 0f));
		t.mStart = go.transform.localPosition;
		t.mBy = new Vector3(Convert.ToSingle(Get(args, "x", 0f)), Convert.ToSingle(Get(args, "y", 0f)), Convert.ToSingle(Get(args, "z", 0f)));
		return t;
	}

	static object Get(Hashtable args, string key, object fallback)
	{
		foreach (DictionaryEntry e in args)
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return fallback;
	}

	void Update()
	{
		if (mType == null) return;
		mRun += Time.deltaTime;
		if (mRun < mDelay) return;
		float p = mTime > 0f ? Mathf.Clamp01((mRun - mDelay) / mTime) : 1f;
		if (mType == "fade") mHolder.amount = Mathf.Lerp(mFrom, mTo, p);
		else if (mType == "move") transform.localPosition = mStart + mBy * p;
		else transform.localPosition = mStart + mBy * (Mathf.Sin(p * Mathf.PI * 3f) * (1f - p));
		if (p < 1f) return;
		mType = null;
		Destroy(this);
		string method = Get(mArgs, "oncomplete", null) as string;
		GameObject target = Get(mArgs, "oncompletetarget", null) as GameObject ?? gameObject;
		if (!string.IsNullOrEmpty(method) && target != null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}
