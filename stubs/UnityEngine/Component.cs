// Stand-in for Unity's engine Component, Behaviour and MonoBehaviour (enabled, Invoke, coroutines).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name
		{
			get { return owner == null ? null : owner.name; }
			set { if (owner != null) owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		// This object first, then its parents.
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		// For a MonoBehaviour, enabling sends OnEnable and disabling OnDisable while its object is
		// active in the hierarchy.
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) EngineLoop.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableSent;

		// Calls the method (by name, no parameters) after that many seconds of Time.time.
		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.CancelInvokes(this, methodName);
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}

		// Runs at once up to its first yield; a yielded null resumes next frame, a yielded WWW once it
		// is done, a yielded IEnumerator runs nested. Stops when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				System.Console.Out.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}
	}
}
