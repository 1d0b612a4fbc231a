// A small replacement of the HOTween plug-in, written from the game's calls (not the plug-in's source):
// HOTween.To moves a named property or field of the target (by reflection) from its value when the tween
// starts to the end value over the duration, and a Sequence plays its appended tweens one after another.
// A hidden runner object updates them every frame in scaled game time.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The game names these namespaces in usings only; a namespace exists in the assembly through a type.
namespace Holoville.HOTween.Path { internal static class Placeholder { } }
namespace Holoville.HOTween.Core { internal static class Placeholder { } }

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutCirc }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutCirc;

		public TweenParms Prop(string propName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}
	}

	public class SequenceParms { }

	/// <summary>Something that runs over time; Step advances it and says whether it is done.</summary>
	public abstract class ABSTweenComponent
	{
		internal abstract bool Step(float delta);
	}

	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		float elapsed;
		object[] starts;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		internal override bool Step(float delta)
		{
			if (target is Object o && o == null) return true;
			if (starts == null)
			{
				starts = new object[parms.props.Count];
				for (int i = 0; i < starts.Length; i++) starts[i] = Access(parms.props[i].Key, null);
			}
			elapsed += delta;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			if (parms.ease == EaseType.EaseOutCirc) t = Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			for (int i = 0; i < starts.Length; i++)
			{
				object a = starts[i], b = parms.props[i].Value;
				Access(parms.props[i].Key, a is Vector3 va ? va + ((Vector3)b - va) * t : (object)Mathf.LerpUnclamped((float)a, System.Convert.ToSingle(b), t));
			}
			return elapsed >= duration;
		}

		/// <summary>Reads the member, or writes it when value is given.</summary>
		object Access(string name, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo p = target.GetType().GetProperty(name, flags);
			if (p != null) { if (value == null) return p.GetValue(target); p.SetValue(target, value); return value; }
			FieldInfo f = target.GetType().GetField(name, flags);
			if (value == null) return f.GetValue(target);
			f.SetValue(target, value);
			return value;
		}
	}

	public class Sequence : ABSTweenComponent
	{
		readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();

		public Sequence(SequenceParms parms) { }

		/// <summary>Takes the tween out of the independent ones and runs it after the ones before it.</summary>
		public float Append(ABSTweenComponent tween)
		{
			HOTween.running.Remove(tween);
			items.Add(tween);
			return 0f;
		}

		public void Play() { HOTween.Run(this); }

		internal override bool Step(float delta)
		{
			while (items.Count > 0 && items[0].Step(delta)) { items.RemoveAt(0); delta = 0f; }
			return items.Count == 0;
		}
	}

	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		static Runner runner;

		/// <summary>Starts a tween of target's properties named in parms to their end values.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			Run(t);
			return t;
		}

		internal static void Run(ABSTweenComponent t)
		{
			if (runner == null)
			{
				running.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			if (!running.Contains(t)) running.Add(t);
		}

		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (ABSTweenComponent t in running.ToArray())
					if (running.Contains(t) && t.Step(Time.deltaTime)) running.Remove(t);
			}
		}
	}
}
