// Stand-in for Unity's UnityEngine.GameObject, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfField, template, dontDestroy;
		[NonSerialized] Transform transformField;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, true)
		{
		}

		internal GameObject(string gName, bool gTemplate, bool gActive)
		{
			name = gName;
			template = gTemplate;
			activeSelfField = gActive;
			transformField = (Transform)Cloner.New(typeof(Transform));
			Attach(transformField);
			if (!template)
				UnityPlayer.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => transformField;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => !template && ActiveChain;
		internal bool ActiveChain => activeSelfField && (transformField.parentField == null || transformField.parentField.gameObject.ActiveChain);

		public void SetActive(bool value)
		{
			if (activeSelfField == value)
				return;
			activeSelfField = value;
			UnityPlayer.Propagate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
				return ReplaceTransform(componentType);
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Cloner.New(componentType);
			Attach(c);
			(c as MonoBehaviour)?.Refresh();
			return c;
		}

		internal void Attach(Component gComponent)
		{
			gComponent.gameObjectField = this;
			components.Add(gComponent);
			if (!template && gComponent is MonoBehaviour mb)
				UnityPlayer.behaviours.Add(mb);
		}

		Transform ReplaceTransform(Type gType)
		{
			if (gType.IsInstanceOfType(transformField))
				return transformField;
			Transform old = transformField, t = (Transform)Cloner.New(gType);
			t.localPosition = old.localPosition;
			t.localRotation = old.localRotation;
			t.localScale = old.localScale;
			t.parentField = old.parentField;
			t.children = old.children;
			if (t.parentField != null)
				t.parentField.children[t.parentField.children.IndexOf(old)] = t;
			foreach (Transform child in t.children)
				child.parentField = t;
			t.gameObjectField = this;
			components[0] = transformField = t;
			old.destroyed = true;
			return t;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.Count > 0 ? found[0] : default;
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found, false);
			return found.ToArray();
		}

		void Collect<T>(List<T> gFound, bool gInactive)
		{
			if (!gInactive && !ActiveChain)
				return;
			foreach (Component c in components)
				if (c is T t)
					gFound.Add(t);
			foreach (Transform child in transformField.children)
				child.gameObject.Collect(gFound, gInactive);
		}

		internal T GetComponentInParent<T>()
		{
			// Parents are searched whether active or not, while Unity's GetComponentInParent skips
			// inactive objects by default.
			for (Transform t = transformField; t != null; t = t.parentField)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		public static GameObject Find(string name)
		{
			// This compares the whole name here; Unity also accepts a path with slashes.
			return Search(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws.
			return Search(go => go.tag == tag);
		}

		internal static GameObject Search(Predicate<GameObject> gMatch)
		{
			foreach (GameObject go in UnityPlayer.objects)
				if (!go.destroyed && go.activeInHierarchy && gMatch(go))
					return go;
			return null;
		}
	}
}
