// Stand-in for Unity's serialization: Instantiate's deep copy and the plain JSON prefab/asset format of DESIGN.md,
// written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static object New(Type gType)
		{
			ConstructorInfo ctor = gType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(gType);
		}

		static bool IsBuiltIn(Type gType)
		{
			return gType.Assembly == typeof(Object).Assembly && gType.Namespace != null && gType.Namespace.StartsWith("UnityEngine");
		}

		static bool IsSerializable(Type gType)
		{
			if (gType.IsArray)
				return gType.GetArrayRank() == 1 && IsElement(gType.GetElementType());
			if (gType.IsGenericType && gType.GetGenericTypeDefinition() == typeof(List<>))
				return IsElement(gType.GetGenericArguments()[0]);
			return IsElement(gType);
		}

		static bool IsElement(Type gType)
		{
			return gType.IsPrimitive || gType.IsEnum || gType == typeof(string) || typeof(Object).IsAssignableFrom(gType) || (gType.IsValueType && IsBuiltIn(gType))
				|| (gType.IsDefined(typeof(SerializableAttribute), false) && !gType.IsAbstract && !gType.IsGenericType && !gType.IsArray && gType.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(gType));
		}

		internal static FieldInfo[] Fields(Type gType)
		{
			if (fieldCache.TryGetValue(gType, out FieldInfo[] fields))
				return fields;
			var list = new List<FieldInfo>();
			for (Type t = gType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (IsBuiltIn(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))))
						list.Add(f);
			return fieldCache[gType] = list.ToArray();
		}

		static object Copy(object gValue, Dictionary<Object, Object> gMap, int gDepth)
		{
			if (gValue == null || gValue is string || gValue.GetType().IsPrimitive || gValue.GetType().IsEnum || gDepth > 10)
				return gValue;
			if (gValue is Object o)
				return gMap.TryGetValue(o, out Object copy) ? copy : o;
			Type type = gValue.GetType();
			if (gValue is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(Copy(array.GetValue(i), gMap, gDepth + 1), i);
				return result;
			}
			if (gValue is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var result = (IList)New(type);
				foreach (object item in list)
					result.Add(Copy(item, gMap, gDepth + 1));
				return result;
			}
			if (!type.IsValueType && !IsElement(type))
				return gValue;
			object clone = type.IsValueType ? gValue : New(type);
			CopyFields(gValue, clone, gMap, gDepth + 1);
			return clone;
		}

		static void CopyFields(object gFrom, object gTo, Dictionary<Object, Object> gMap, int gDepth)
		{
			foreach (FieldInfo f in Fields(gFrom.GetType()))
				f.SetValue(gTo, Copy(f.GetValue(gFrom), gMap, gDepth));
		}

		internal static Object Clone(Object gOriginal, bool gPlace, Vector3 gPosition, Quaternion gRotation)
		{
			if ((object)gOriginal == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject source = gOriginal as GameObject ?? (gOriginal as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)New(gOriginal.GetType());
				CopyFields(gOriginal, copy, map, 0);
				copy.name = gOriginal.name + "(Clone)";
				return copy;
			}
			var sources = new List<Component>();
			var active = new List<(GameObject, bool)>();
			GameObject root = CloneTree(source, null, map, sources, active);
			foreach (Component c in sources)
				CopyFields(c, map[c], map, 0);
			root.name = source.name + "(Clone)";
			if (gPlace)
			{
				root.transform.position = gPosition;
				root.transform.rotation = gRotation;
			}
			foreach ((GameObject go, bool isActive) in active)
				go.activeSelfField = isActive;
			UnityPlayer.Propagate(root);
			return map[gOriginal];
		}

		static GameObject CloneTree(GameObject gSource, Transform gParent, Dictionary<Object, Object> gMap, List<Component> gSources, List<(GameObject, bool)> gActive)
		{
			var go = new GameObject(gSource.name, false, false) { tag = gSource.tag, layer = gSource.layer };
			gActive.Add((go, gSource.activeSelf));
			go.AddComponent(gSource.transform.GetType());
			gMap[gSource] = go;
			foreach (Component c in gSource.components)
			{
				Component copy = c is Transform ? go.transform : (Component)New(c.GetType());
				if (!(c is Transform))
					go.Attach(copy);
				gMap[c] = copy;
				gSources.Add(c);
			}
			if (gParent != null)
			{
				go.transform.parentField = gParent;
				gParent.children.Add(go.transform);
			}
			foreach (Transform child in gSource.transform.children)
				CloneTree(child.gameObject, go.transform, gMap, gSources, gActive);
			return go;
		}

		static JsonElement Parse(string gJson)
		{
			using (JsonDocument doc = JsonDocument.Parse(gJson, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				return doc.RootElement.Clone();
		}

		internal static GameObject ReadPrefab(string gJson, string gName)
		{
			var pending = new List<(object, JsonElement)>();
			GameObject root = ReadObject(Parse(gJson), null, gName, pending);
			foreach ((object target, JsonElement fields) in pending)
				SetFields(target, fields, root);
			return root;
		}

		internal static Object ReadAsset(string gJson, string gName)
		{
			JsonElement data = Parse(gJson);
			var asset = (Object)New(FindType(data.GetProperty("type").GetString()));
			asset.name = gName;
			if (data.TryGetProperty("fields", out JsonElement fields))
				SetFields(asset, fields, null);
			return asset;
		}

		static GameObject ReadObject(JsonElement gData, Transform gParent, string gName, List<(object, JsonElement)> gPending)
		{
			string name = gData.TryGetProperty("name", out JsonElement n) ? n.GetString() : gName;
			var go = new GameObject(name, true, !gData.TryGetProperty("active", out JsonElement active) || active.GetBoolean());
			if (gData.TryGetProperty("tag", out JsonElement tag))
				go.tag = tag.GetString();
			if (gParent != null)
			{
				go.transform.parentField = gParent;
				gParent.children.Add(go.transform);
			}
			if (gData.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement c in components.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("type").GetString());
					Component component = go.AddComponent(type);
					if (c.TryGetProperty("fields", out JsonElement fields))
						gPending.Add((component, fields));
				}
			if (gData.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray())
					ReadObject(child, go.transform, "GameObject", gPending);
			return go;
		}

		internal static Type FindType(string gName)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(gName);
				if (type != null)
					return type;
			}
			// The read stops with this exception. Unity instead keeps loading a prefab whose
			// script type is gone and leaves a missing-script component in its place.
			throw new TypeLoadException("No loaded type " + gName);
		}

		static void SetFields(object gTarget, JsonElement gFields, GameObject gRoot)
		{
			Type type = gTarget.GetType();
			foreach (JsonProperty p in gFields.EnumerateObject())
			{
				FieldInfo field = Array.Find(Fields(type), f => f.Name == p.Name);
				// When no serialized field has the name, a public writable property takes the
				// value. Unity's serializer never does this; it writes fields only.
				PropertyInfo property = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (field != null)
					field.SetValue(gTarget, Read(p.Value, field.FieldType, gRoot));
				else if (property != null && property.CanWrite)
					property.SetValue(gTarget, Read(p.Value, property.PropertyType, gRoot));
				else
					Debug.LogWarning("No serialized field " + p.Name + " on " + type.FullName);
			}
		}

		static object Read(JsonElement gValue, Type gType, GameObject gRoot)
		{
			if (gValue.ValueKind == JsonValueKind.Null)
				return gType.IsValueType ? New(gType) : null;
			if (gType == typeof(string))
				return gValue.GetString();
			if (gType == typeof(bool))
				return gValue.GetBoolean();
			if (gType.IsEnum)
				return gValue.ValueKind == JsonValueKind.String ? Enum.Parse(gType, gValue.GetString()) : Enum.ToObject(gType, gValue.GetInt64());
			if (gType.IsPrimitive)
				return Convert.ChangeType(gValue.GetDouble(), gType, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(gType))
			{
				string path = gValue.GetString();
				if (path.StartsWith("Resources:"))
					return Resources.Load(path.Substring(10), gType);
				GameObject go = path == "" ? gRoot : gRoot?.transform.Find(path)?.gameObject;
				return gType == typeof(GameObject) || go == null ? go : go.GetComponent(gType);
			}
			bool isList = gType.IsGenericType && gType.GetGenericTypeDefinition() == typeof(List<>);
			if (gType.IsArray || isList)
			{
				Type element = gType.IsArray ? gType.GetElementType() : gType.GetGenericArguments()[0];
				var items = new List<object>();
				foreach (JsonElement item in gValue.EnumerateArray())
					items.Add(Read(item, element, gRoot));
				IList result = gType.IsArray ? Array.CreateInstance(element, items.Count) : (IList)New(gType);
				for (int i = 0; i < items.Count; i++)
					if (gType.IsArray)
						result[i] = items[i];
					else
						result.Add(items[i]);
				return result;
			}
			object value = New(gType);
			SetFields(value, gValue, gRoot);
			return value;
		}
	}
}
