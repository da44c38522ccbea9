// Stand-in for Unity's engine GameObject: name, layer, active flag, components, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool asRoot)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (asRoot) EngineLoop.AddRoot(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public Transform transform { get { return ownTransform; } }

		/// <summary>
		/// This stub keeps any int; Unity accepts only layers 0 to 31 and reports an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!activeFlag || isDestroyed) return false;
				Transform parent = ownTransform.parentT;
				return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || isDestroyed) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (!was && now) EngineLoop.Activated(this);
			else if (was && !now) EngineLoop.Deactivated(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		// Searches this object and its children depth first, on active objects only.
		public T GetComponentInChildren<T>()
		{
			if (activeInHierarchy)
			{
				T own = GetComponent<T>();
				if (own != null) return own;
			}
			foreach (Transform child in ownTransform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// A MonoBehaviour added to an object active in the hierarchy gets Awake and OnEnable at once.
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return ownTransform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is BoxCollider)
			{
				SpriteRenderer renderer = GetComponent<SpriteRenderer>();
				if (renderer != null && renderer.sprite != null) ((BoxCollider)c).size = renderer.sprite.bounds.size;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy && !EngineLoop.InScene) EngineLoop.AwakeAndEnable(mb);
			return c;
		}

		// Calls the method of that name (private or inherited too) on every behaviour of this object;
		// no receiver: nothing happens.
		public void SendMessage(string methodName)
		{
			// With no receiver this stub stays silent, unlike Unity, whose default SendMessage
			// logs an error when no behaviour has the method.
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed) Messages.Send(mb, methodName);
			}
		}
	}
}
