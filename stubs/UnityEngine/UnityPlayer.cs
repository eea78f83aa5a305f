// The host-facing frame loop of the Unity stand-in (Unity's player loop), written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		internal const float FRAME_TIME = 1f / 60f;
		internal const double EPSILON = 1e-5;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static readonly List<IPlayable> playing = new List<IPlayable>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static double time, unscaledTime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
		internal static int frameCount;
		static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static event Action Resetting;
		public static event Action EarlyUpdate;
		public static event Action LateTick;

		public static bool QuitRequested { get; internal set; }

		public static string ResourcesPath
		{
			get { return resourcesPath; }
			set { resourcesPath = value; Resources.Clear(); }
		}

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal double due;
			internal bool done;
		}

		public static void RunFrame()
		{
			frameCount++;
			// Every frame counts as exactly 1/60 of a second, so time advances by frames run
			// rather than by the real clock Unity uses.
			unscaledDeltaTime = FRAME_TIME;
			deltaTime = FRAME_TIME * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
			Input.NextFrame();
			for (int i = 0, n = operations.Count; i < n; i++)
				operations[i].Tick();
			operations.RemoveAll(o => o.isDone);
			Raise(EarlyUpdate);
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.started && mb.onEnabled && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, mb.Messages.start);
				}
			}
			Send(m => m.update);
			StepCoroutines(false);
			for (int i = 0, n = invokes.Count; i < n; i++)
			{
				Invocation inv = invokes[i];
				if (!inv.done && (inv.owner.destroyed || time + EPSILON >= inv.due))
				{
					inv.done = true;
					if (!inv.owner.destroyed)
						Call(inv.owner, inv.method);
				}
			}
			Send(m => m.lateUpdate);
			playing.RemoveAll(p => !p.Advance(unscaledDeltaTime));
			Raise(LateTick);
			StepCoroutines(true);
			for (int i = 0; i < destroyQueue.Count; i++)
				DestroyNow(destroyQueue[i]);
			destroyQueue.Clear();
			if (QuitRequested)
				UnloadScene(true);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.done);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			operations.Clear();
			playing.Clear();
			destroyQueue.Clear();
			time = unscaledTime = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
			frameCount = 0;
			QuitRequested = false;
			Resources.Clear();
			Input.Clear();
			Screen.Clear();
			Random.Clear();
			EventSystem.Clear();
			SceneManager.Clear();
			Raise(Resetting);
		}

		public static void SetApplicationFocus(bool focus)
		{
			SendToActive(m => m.onApplicationFocus, focus);
		}

		static void Raise(Action gHooks)
		{
			if (gHooks == null)
				return;
			foreach (Action hook in gHooks.GetInvocationList())
			{
				try
				{
					hook();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void Send(Func<Messages, MethodInfo> gPick)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started && mb.onEnabled && !mb.destroyed)
					Call(mb, gPick(mb.Messages));
			}
		}

		internal static void SendToActive(Func<Messages, MethodInfo> gPick, object gArgument)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, gPick(mb.Messages), gArgument);
			}
		}

		internal static void Call(MonoBehaviour gBehaviour, MethodInfo gMethod, params object[] gArguments)
		{
			if (gMethod == null)
				return;
			try
			{
				if (gMethod.Invoke(gBehaviour, gArguments) is IEnumerator routine)
					gBehaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Propagate(GameObject gObject)
		{
			foreach (Component c in gObject.components.ToArray())
				(c as MonoBehaviour)?.Refresh();
			foreach (Transform child in gObject.transform.children.ToArray())
				Propagate(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour gOwner, IEnumerator gRoutine, string gMethod)
		{
			if (!gOwner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + gOwner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(gOwner, gRoutine, gMethod);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour gOwner, Predicate<Coroutine> gMatch)
		{
			foreach (Coroutine co in coroutines)
				if (!co.done && ReferenceEquals(co.owner, gOwner) && gMatch(co))
					co.done = true;
		}

		static void StepCoroutines(bool gEndOfFrame)
		{
			for (int i = 0, n = coroutines.Count; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.Ready(gEndOfFrame))
					co.Step();
			}
		}

		internal static void Play(IPlayable gPlayable)
		{
			if (!playing.Contains(gPlayable))
				playing.Add(gPlayable);
		}

		internal static void QueueDestroy(Object gObject)
		{
			if (!Object.IsNull(gObject))
				destroyQueue.Add(gObject);
		}

		internal static void DestroyNow(Object gObject)
		{
			if (Object.IsNull(gObject) || gObject.dying)
				return;
			if (gObject is GameObject go)
			{
				DestroyTree(go);
				go.transform.parentField?.children.Remove(go.transform);
				go.transform.parentField = null;
			}
			else if (gObject is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
			else if (gObject is Component c)
			{
				Retire(c);
				c.gameObject.components.Remove(c);
			}
			else
				gObject.destroyed = true;
		}

		static void DestroyTree(GameObject gObject)
		{
			gObject.dying = true;
			foreach (Component c in gObject.components.ToArray())
				Retire(c);
			foreach (Transform child in gObject.transform.children.ToArray())
				DestroyTree(child.gameObject);
			gObject.destroyed = true;
		}

		static void Retire(Component gComponent)
		{
			gComponent.dying = true;
			if (gComponent is MonoBehaviour mb)
			{
				if (mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, mb.Messages.onDisable);
				}
				if (mb.awoken)
					Call(mb, mb.Messages.onDestroy);
			}
			gComponent.destroyed = true;
		}

		// On quit (after the frame that asked for it, as Unity does) every object goes, the kept ones too.
		internal static void UnloadScene(bool gQuit = false)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentField == null && (gQuit || !go.dontDestroy))
					DestroyNow(go);
		}
	}

	internal interface IPlayable
	{
		bool Advance(float gSeconds);
	}

	internal sealed class Messages
	{
		static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
		/// <summary>
		/// No FixedUpdate or other physics messages are looked up, so such methods never run here,
		/// unlike in Unity.
		/// </summary>
		internal MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy, onLevelWasLoaded, onApplicationFocus;

		internal static Messages For(Type gType)
		{
			if (!cache.TryGetValue(gType, out Messages m))
				cache[gType] = m = new Messages
				{
					awake = Find(gType, "Awake"),
					onEnable = Find(gType, "OnEnable"),
					start = Find(gType, "Start"),
					update = Find(gType, "Update"),
					lateUpdate = Find(gType, "LateUpdate"),
					onDisable = Find(gType, "OnDisable"),
					onDestroy = Find(gType, "OnDestroy"),
					onLevelWasLoaded = Find(gType, "OnLevelWasLoaded", typeof(int)),
					onApplicationFocus = Find(gType, "OnApplicationFocus", typeof(bool))
				};
			return m;
		}

		internal static MethodInfo Find(Type gType, string gName, params Type[] gParameters)
		{
			for (Type t = gType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(gName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, gParameters, null);
				if (m != null)
					return m;
			}
			return null;
		}
	}
}
