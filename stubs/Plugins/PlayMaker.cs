// A small replacement of the PlayMaker plug-in, written from the game's calls (not the plug-in's source).
// A PlayMakerFSM component holds an Fsm: states of FsmStateActions joined by transitions named by event.
// The graph, which PlayMaker keeps in scene data, is declared by code:
//   fsm.Fsm.AddState("SitWait", () => new BaccaractFSMSitWait()).AddTransition("Sit", "JoinWait");
//   fsm.Fsm.AddGlobalTransition("ChangeTable", "SitWait"); fsm.Fsm.StartState = "SitWait";
// The Fsm starts in the component's Start: each action gets Reset then Awake once, then the start state is
// entered (OnEnter of its actions); OnUpdate runs every frame for the actions not finished; when all the
// actions of the state have called Finish(), the "FINISHED" transition is taken; Fsm.Event(name) takes the
// named transition of the active state, else a global one. Leaving a state runs OnExit of its actions.
// Disabling the component stops the Fsm and enabling it again restarts it from the start state.
using System;
using System.Collections.Generic;
using UnityEngine;

// The game names this namespace in a using only; a namespace exists in the assembly through a type.
namespace HutongGames.PlayMaker.Actions { internal static class Placeholder { } }

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; internal set; }

		public virtual void Reset() { }
		public virtual void Awake() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }

		/// <summary>Marks the action finished; once all the state's actions are, FINISHED is taken.</summary>
		public void Finish() { Finished = true; }
	}

	public class FsmState
	{
		public string Name { get; private set; }
		internal readonly Func<FsmStateAction>[] factories;
		internal FsmStateAction[] actions;
		internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

		internal FsmState(string name, Func<FsmStateAction>[] factories)
		{
			Name = name;
			this.factories = factories;
		}

		/// <summary>Declares that event eventName in this state goes to state toState.</summary>
		public FsmState AddTransition(string eventName, string toState)
		{
			transitions[eventName] = toState;
			return this;
		}
	}

	public class Fsm
	{
		public const string FINISHED = "FINISHED";

		readonly List<FsmState> states = new List<FsmState>();
		readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
		bool initialized;
		int switches;

		internal Fsm(MonoBehaviour owner) { Owner = owner; }

		/// <summary>The PlayMakerFSM that runs this Fsm.</summary>
		public MonoBehaviour Owner { get; private set; }
		/// <summary>The state entered when the Fsm starts; the first declared state if unset.</summary>
		public string StartState { get; set; }
		public FsmState ActiveState { get; private set; }
		public FsmState PreviousActiveState { get; private set; }
		public string ActiveStateName { get { return ActiveState == null ? null : ActiveState.Name; } }

		/// <summary>Declares a state whose actions are made by the factories (once for each Fsm copy).</summary>
		public FsmState AddState(string name, params Func<FsmStateAction>[] actions)
		{
			FsmState s = new FsmState(name, actions);
			states.Add(s);
			return s;
		}

		/// <summary>Declares that event eventName goes to toState from any state.</summary>
		public void AddGlobalTransition(string eventName, string toState) { globalTransitions[eventName] = toState; }

		public FsmState GetState(string name) { return states.Find(s => s.Name == name); }

		/// <summary>Takes the transition named eventName of the active state, or else the global one.</summary>
		public void Event(string eventName)
		{
			if (ActiveState == null || eventName == null) return;
			string to;
			if (ActiveState.transitions.TryGetValue(eventName, out to) || globalTransitions.TryGetValue(eventName, out to))
				SwitchState(GetState(to));
		}

		internal Fsm CopyFor(MonoBehaviour owner)
		{
			Fsm copy = new Fsm(owner) { StartState = StartState };
			foreach (FsmState s in states)
			{
				FsmState c = copy.AddState(s.Name, s.factories);
				foreach (KeyValuePair<string, string> t in s.transitions) c.AddTransition(t.Key, t.Value);
			}
			foreach (KeyValuePair<string, string> t in globalTransitions) copy.globalTransitions[t.Key] = t.Value;
			return copy;
		}

		internal void Start()
		{
			if (states.Count == 0) return;
			if (!initialized)
			{
				initialized = true;
				foreach (FsmState s in states)
				{
					s.actions = Array.ConvertAll(s.factories, f => f());
					foreach (FsmStateAction a in s.actions) { a.Fsm = this; a.Reset(); }
				}
				foreach (FsmState s in states)
					foreach (FsmStateAction a in s.actions) a.Awake();
			}
			PreviousActiveState = null;
			SwitchState(GetState(StartState) ?? states[0]);
		}

		internal void Stop()
		{
			FsmState s = ActiveState;
			ActiveState = null;
			switches++;
			if (s != null) foreach (FsmStateAction a in s.actions) a.OnExit();
		}

		void SwitchState(FsmState next)
		{
			if (next == null) return;
			int mine = ++switches;
			if (ActiveState != null)
			{
				foreach (FsmStateAction a in ActiveState.actions) a.OnExit();
				if (mine != switches) return;
				PreviousActiveState = ActiveState;
			}
			ActiveState = next;
			foreach (FsmStateAction a in next.actions)
			{
				a.Finished = false;
				a.OnEnter();
				if (mine != switches) return;
			}
			CheckFinished();
		}

		internal void Update()
		{
			FsmState s = ActiveState;
			if (s == null) return;
			int mine = switches;
			foreach (FsmStateAction a in s.actions)
			{
				if (a.Finished) continue;
				a.OnUpdate();
				if (mine != switches) return;
			}
			CheckFinished();
		}

		void CheckFinished()
		{
			if (ActiveState != null && Array.TrueForAll(ActiveState.actions, a => a.Finished)) Event(FINISHED);
		}
	}
}

/// <summary>The component that runs an Fsm on its GameObject.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	HutongGames.PlayMaker.Fsm fsm;
	bool started;

	public HutongGames.PlayMaker.Fsm Fsm { get { return fsm ?? (fsm = new HutongGames.PlayMaker.Fsm(this)); } }

	/// <summary>A copy made by Instantiate runs its own Fsm of the same graph, with fresh actions.</summary>
	internal override void OnCloned(Component original)
	{
		fsm = ((PlayMakerFSM)original).Fsm.CopyFor(this);
		started = false;
	}

	void Start()
	{
		started = true;
		Fsm.Start();
	}

	void OnEnable() { if (started) Fsm.Start(); }

	void OnDisable() { if (started) Fsm.Stop(); }

	void Update() { Fsm.Update(); }
}
