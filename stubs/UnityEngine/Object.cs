// Stand-in for Unity's engine base class UnityEngine.Object: names, "== null" once destroyed, Destroy,
// FindObjectOfType and Instantiate (a deep copy of an object tree, see Instantiate below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool isDestroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the current frame.
		public static void Destroy(Object obj) { EngineLoop.DestroyLater(obj); }

		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) { }

		// The first component of that type on an object active in the hierarchy, in hierarchy order.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject root in EngineLoop.Roots)
			{
				Object found = FindIn(root, type);
				if (found != null) return found;
			}
			return null;
		}

		static Object FindIn(GameObject go, Type type)
		{
			if (!go.activeInHierarchy) return null;
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Object found = FindIn(child.gameObject, type);
				if (found != null) return found;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// A GameObject (or a component's GameObject) is copied with its children and components: new
		// instances of the same types whose fields (public, private, inherited) get the original's
		// values; references to objects inside the copied tree point to the copies, lists and arrays
		// are copied element by element, other references are kept. The copy is a new root and gets
		// Awake/OnEnable at once when active.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (original is Component) source = ((Component)original).gameObject;
			if (source == null)
			{
				Object clone = (Object)original.MemberwiseClone();
				clone.name = original.name + "(Clone)";
				return clone;
			}

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			if (copy.activeInHierarchy) EngineLoop.Activated(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, parent == null);
			copy.layer = source.layer;
			copy.activeFlag = source.activeFlag;
			Transform st = source.transform, ct = copy.transform;
			ct.CopyLocal(st);
			if (parent != null)
			{
				ct.parentT = parent;
				parent.children.Add(ct);
			}
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, ct, map, pairs);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(copy, CopyValue(f.GetValue(source), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string || value is Delegate) return value;
			if (value is Array && type.GetArrayRank() == 1)
			{
				Array a = (Array)value;
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) nl.Add(CopyValue(item, map));
				return nl;
			}
			return value;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}
