// Stand-in for Unity's UnityEngine.Object and ScriptableObject, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceID;
		[NonSerialized] internal bool destroyed, dying;
		[NonSerialized] int instanceID;
		[NonSerialized] string objectName;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		public int GetInstanceID()
		{
			// Ids are numbered from 1 in order of the first call here; Unity fixes them when the
			// object is made.
			return instanceID != 0 ? instanceID : (instanceID = ++lastInstanceID);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsNull(Object gObject)
		{
			return (object)gObject == null || gObject.destroyed || (gObject is Component c && c.gameObjectField == null);
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y))
				return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static void Destroy(Object obj)
		{
			UnityPlayer.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			UnityPlayer.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.dontDestroy = true;
		}

		static IEnumerable<Component> LiveComponents()
		{
			foreach (GameObject go in UnityPlayer.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						yield return c;
		}

		public static Object FindObjectOfType(Type type)
		{
			// Only components are searched, so a GameObject or ScriptableObject type gives null
			// here, unlike Unity.
			return LiveComponents().FirstOrDefault(type.IsInstanceOfType);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return LiveComponents().OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T asset = (T)Cloner.New(typeof(T));
			asset.name = "";
			return asset;
		}
	}
}
