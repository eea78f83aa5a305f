// Stand-in for Unity's UnityEngine.Events, written from the project's calls. A persistent call is a listener that the
// inspector sets in a scene or prefab (target object, component type and method, no code line adds it): it is kept
// with the event, copied by Instantiate, and called before the listeners that code adds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class PersistentCall
	{
		public GameObject target;
		public string component;
		public string method;
	}

	public abstract class UnityEventBase
	{
		internal readonly List<UnityAction> calls = new List<UnityAction>();
		[SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void RemoveAllListeners()
		{
			calls.Clear();
		}

		protected void InvokeAll(object gArgument)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				Component target = call.target == null ? null : call.target.GetComponent(Cloner.FindType(call.component));
				MethodInfo method = target == null ? null : target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
					Debug.LogWarning("Missing persistent listener " + call.component + "." + call.method);
				else
					method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { gArgument }, null);
			}
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			InvokeAll(null);
		}
	}
}
