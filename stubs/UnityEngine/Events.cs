// Stand-in for Unity's UnityEngine.Events, written from the project's calls. A persistent call is a listener that the
// inspector sets in a scene or prefab (target object, component type, method and, where the method takes one, a fixed
// argument; no code line adds it): it is kept with the event, copied by Instantiate, and called before the listeners
// that code adds.
using System;
using System.Collections.Generic;
using System.Globalization;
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
		public string argument;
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
				MethodInfo method = target == null ? null : Method(target.GetType(), call);
				if (method == null)
					Debug.LogWarning("Missing persistent listener " + call.component + "." + call.method);
				else
					method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, Arguments(method, call, gArgument), null);
			}
			foreach (UnityAction call in calls.ToArray())
				call();
		}

		/// <summary>
		/// The method a call names: with an argument the overload taking one parameter, else the one taking none or,
		/// failing that, the one that takes the event's own argument.
		/// </summary>
		static MethodInfo Method(Type gType, PersistentCall gCall)
		{
			MethodInfo[] methods = Array.FindAll(gType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == gCall.method);
			return Array.Find(methods, m => m.GetParameters().Length == (gCall.argument == null ? 0 : 1)) ?? Array.Find(methods, m => m.GetParameters().Length == 1);
		}

		static object[] Arguments(MethodInfo gMethod, PersistentCall gCall, object gArgument)
		{
			ParameterInfo[] parameters = gMethod.GetParameters();
			if (parameters.Length == 0)
				return null;
			return new[] { gCall.argument == null ? gArgument : Convert.ChangeType(gCall.argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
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

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokeAll(arg0);
		}
	}
}
