// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour, written from the project's calls.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;

		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool disabled;

		public bool enabled
		{
			get { return !disabled; }
			set
			{
				if (disabled != value)
					return;
				// Only a MonoBehaviour gets OnEnable or OnDisable here. For any other Behaviour
				// the flag alone changes, whereas in Unity a built-in behaviour such as Camera or
				// Animator stops its work when disabled.
				disabled = !value;
				(this as MonoBehaviour)?.Refresh();
			}
		}

		public bool isActiveAndEnabled => !disabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnabled;
		[NonSerialized] Messages messages;

		internal Messages Messages => messages ??= Messages.For(GetType());

		internal void Refresh()
		{
			if (destroyed || dying)
				return;
			if (gameObject.activeInHierarchy && !awoken)
			{
				awoken = true;
				UnityPlayer.Call(this, Messages.awake);
			}
			bool on = awoken && isActiveAndEnabled && !destroyed && !dying;
			if (on && !onEnabled)
			{
				onEnabled = true;
				UnityPlayer.Call(this, Messages.onEnable);
			}
			else if (!on && onEnabled)
			{
				onEnabled = false;
				UnityPlayer.Call(this, Messages.onDisable);
			}
			if (!gameObject.activeInHierarchy)
				StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return UnityPlayer.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return UnityPlayer.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			UnityPlayer.StopCoroutines(this, c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			UnityPlayer.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			UnityPlayer.StopCoroutines(this, c => c.method == methodName);
		}

		public void StopAllCoroutines()
		{
			UnityPlayer.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			if (method == null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				UnityPlayer.invokes.Add(new UnityPlayer.Invocation { owner = this, method = method, due = UnityPlayer.time + time });
		}

		public void CancelInvoke()
		{
			foreach (UnityPlayer.Invocation i in UnityPlayer.invokes)
				if (ReferenceEquals(i.owner, this))
					i.done = true;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
