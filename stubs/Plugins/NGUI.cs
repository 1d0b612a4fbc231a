// A small replacement of the NGUI plug-in's widgets and UI events, written from the game's calls (not
// the plug-in's source). Nothing is drawn: widgets, panels, buttons, lists and bars keep their state;
// clicks arrive as the "OnClick" message (UICamera's), e.g. from the console's send. The tweens and
// EventDelegate are in NGUITweens.cs; the AnimationOrTween enums are the project's src/AnimationOrTween.
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's clock: the engine's real time, not scaled by Time.timeScale.</summary>
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}

public static class NGUITools
{
	/// <summary>Instantiates prefab under parent with a reset local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

/// <summary>Anything with an alpha: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, TopRight, Center }

	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Sizes the widget to its content; sprites have no art here, so they keep their size.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public int fontSize = 20;
	string mText = "";

	/// <summary>Setting the text sizes the label to it (half the font size a character, a line a row).</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; MakePixelPerfect(); }
	}

	public override void MakePixelPerfect()
	{
		string[] lines = mText.Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
		width = Mathf.Max(2, longest * fontSize / 2);
		height = lines.Length * fontSize;
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	public Flip flip = Flip.Nothing;
	float mFill = 1f;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Clip centre (x, y) and size (z, w) in the panel's space.</summary>
	public Vector4 baseClipRegion;
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>Whether the widget's rectangle overlaps the clip region (always, without clipping).</summary>
	public bool IsVisible(UIWidget w)
	{
		if (clipping == UIDrawCall.Clipping.None || w == null) return true;
		Vector3 p = transform.InverseTransformPoint(w.transform.position);
		return Mathf.Abs(p.x - baseClipRegion.x) * 2f < baseClipRegion.z + w.width
			&& Mathf.Abs(p.y - baseClipRegion.y) * 2f < baseClipRegion.w + w.height;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	/// <summary>Drag momentum; it stays zero, as nothing drags here.</summary>
	public Vector3 currentMomentum = Vector3.zero;
	Vector2 mDragAmount;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
		currentMomentum = Vector3.zero;
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }
}

/// <summary>Lays its active children out in cells, on the Update after repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect { Momentum, MomentumAndSpring }

	public Transform target;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public float momentumAmount = 35f;
	public Vector3 dragMovement = Vector3.one;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick() { if (enabled) value = !value; }
}

/// <summary>A list to pick from; picking a new value runs onChange with current set to the list.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}

/// <summary>Per-object event callbacks, reached by the "OnClick" message.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}

	void OnClick() { if (onClick != null) onClick(gameObject); }
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual void SetState(State state, bool instant) { mState = state; }
}

/// <summary>A button: while enabled, the "OnClick" message runs onClick with current set to it. The
/// sprite of the same object shows the sprite named for the state.</summary>
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormal, mHover, mPressed, mDisabled;

	public string normalSprite { get { return mNormal; } set { mNormal = value; ShowSprite(); } }
	public string hoverSprite { get { return mHover; } set { mHover = value; ShowSprite(); } }
	public string pressedSprite { get { return mPressed; } set { mPressed = value; ShowSprite(); } }
	public string disabledSprite { get { return mDisabled; } set { mDisabled = value; ShowSprite(); } }

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		ShowSprite();
	}

	void ShowSprite()
	{
		State s = state;
		string name = s == State.Hover ? mHover : s == State.Pressed ? mPressed : s == State.Disabled ? mDisabled : mNormal;
		UISprite sprite = GetComponent<UIRect>() as UISprite;
		if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	void OnClick()
	{
		if (!enabled || current != null) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>Shows a sprite animation for a time: frames at framesPerSecond, then stops unless it loops.
/// With no atlas here, frames stands in for the count of the atlas's sprites of the animation.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public int frames = 10;
	/// <summary>The prefab data that would say whether it loops is absent: it plays once unless set.</summary>
	public bool loop;
	bool mActive = true;
	int mIndex;
	float mDelta;

	public bool isPlaying { get { return mActive; } }

	void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= frames)
			{
				mIndex = 0;
				mActive = loop;
			}
		}
	}

	/// <summary>Plays again from the first frame.</summary>
	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
	}
}
