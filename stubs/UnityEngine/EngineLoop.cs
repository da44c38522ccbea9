// Stand-in for Unity's engine player loop and Time: the scene's roots, the life cycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), Invoke, coroutines and
// destroys, driven one fixed frame at a time by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Time
	{
		public static float time { get { return (float)EngineLoop.now; } }
		public static float deltaTime { get { return EngineLoop.DeltaTime; } }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int lastStepFrame;
		internal bool done;

		internal bool Ready
		{
			get
			{
				if (waitFor is WWW) return ((WWW)waitFor).isDone;
				if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
				return true;
			}
		}

		internal void Step()
		{
			lastStepFrame = EngineLoop.frameCount;
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Messages.Report(e); done = true; return; }
				if (!moved) { stack.Pop(); continue; }
				object yielded = top.Current;
				if (yielded is IEnumerator) { stack.Push((IEnumerator)yielded); continue; }
				waitFor = yielded;
				return;
			}
			done = true;
		}
	}

	// Finds message methods by name (private and inherited too) and calls them, printing exceptions.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					if (m.GetParameters().All(p => p.IsOptional) && (found == null || m.GetParameters().Length == 0)) found = m;
				}
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name) != null; }

		internal static void Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			object result = null;
			try
			{
				object[] args = m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			if (name == "Start" && result is IEnumerator && mb.gameObject.activeInHierarchy)
			{
				EngineLoop.StartCoroutine(mb, (IEnumerator)result);
			}
		}

		// One line: the exception, where it was thrown, and its inner exceptions.
		internal static void Report(Exception e)
		{
			MethodBase where = new StackTrace(e).GetFrame(0)?.GetMethod();
			string line = "[exception] " + e.GetType().FullName + ": " + e.Message;
			if (where != null) line += " (at " + where.DeclaringType?.Name + "." + where.Name + ")";
			for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
			{
				line += " ---> " + inner.GetType().FullName + ": " + inner.Message;
			}
			Console.Out.WriteLine(line.Replace('\n', ' ').Replace('\r', ' '));
		}
	}

	public static class EngineLoop
	{
		/// <summary>
		/// Every frame lasts exactly one thirtieth of a second here, while Unity's deltaTime is
		/// measured and varies from frame to frame.
		/// </summary>
		public const float DeltaTime = 1f / 30f;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public double repeat;
			public long order;
		}

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static long invokeOrder;
		static bool inScene;
		internal static int frameCount;
		internal static double now;

		public static IReadOnlyList<GameObject> Roots { get { return roots.ToArray(); } }

		public static bool QuitRequested { get; internal set; }

		internal static bool InScene { get { return inScene; } }

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		// Between BeginScene and EndScene objects are built without Awake/OnEnable.
		public static void BeginScene() { inScene = true; }

		// Awake then OnEnable for every behaviour of every object active in the hierarchy: roots in
		// creation order, depth first, components in order.
		public static void EndScene()
		{
			inScene = false;
			foreach (GameObject root in roots.ToArray()) Activated(root);
		}

		// One frame: HTTP answers of the last frame's requests, input, pending Starts, Update, LateUpdate, OnGUI, due Invokes, coroutines,
		// end-of-frame destroys; then the clock moves on and one-frame input clears.
		public static void Frame()
		{
			frameCount++;
			WWW.WaitForPending();
			Input.BeginFrame();
			GUI.BeginFrame();

			for (int pass = 0; pass < 100; pass++)
			{
				List<MonoBehaviour> pending = Behaviours().Where(NeedsStart).ToList();
				if (pending.Count == 0) break;
				foreach (MonoBehaviour mb in pending)
				{
					if (!NeedsStart(mb)) continue;
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			}
			SendToRunning("Update");
			SendToRunning("LateUpdate");
			// OnGUI is sent once per frame here, while Unity may call it several times a frame,
			// once per GUI event such as layout and repaint.
			SendToRunning("OnGUI");
			RunInvokes();
			// Coroutines waiting on a yielded null resume here, after LateUpdate and OnGUI; Unity
			// resumes them after Update and before LateUpdate.
			RunCoroutines();
			for (int pass = 0; pass < 100 && pendingDestroys.Count > 0; pass++)
			{
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}

			now = frameCount * (double)DeltaTime;
			Input.EndFrame();
			GUI.EndFrame();
		}

		// Frames until that much simulated time has passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / (double)DeltaTime - 1e-6);
			for (int i = 0; i < frames; i++) Frame();
		}

		static bool NeedsStart(MonoBehaviour mb)
		{
			return !mb.started && mb.awoken && mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy;
		}

		static void SendToRunning(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().Where(b => Messages.Has(b, message)).ToList())
			{
				if (mb.started && mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message);
			}
		}

		// Behaviours of the objects active in the hierarchy, in hierarchy order.
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject root in roots) Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		// Life cycle

		internal static void AwakeAndEnable(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (mb.isDestroyed || !go.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.isDestroyed && go.activeInHierarchy)
			{
				mb.enableSent = true;
				Messages.Send(mb, "OnEnable");
			}
		}

		// The object became active in the hierarchy.
		internal static void Activated(GameObject go)
		{
			if (inScene || go.isDestroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour) AwakeAndEnable((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.children.ToArray()) Activated(child.gameObject);
		}

		// The object stopped being active in the hierarchy: OnDisable, its coroutines stop.
		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb);
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Messages.Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Deactivated(child.gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabled)
			{
				if (mb.awoken && !inScene) AwakeAndEnable(mb);
			}
			else if (mb.enableSent)
			{
				mb.enableSent = false;
				Messages.Send(mb, "OnDisable");
			}
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { target = mb, method = method, due = (double)Time.time + delay, repeat = repeat, order = invokeOrder++ });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			double time = Time.time;
			var due = invokes.Where(e => e.due <= time + 1e-6).OrderBy(e => e.due).ThenBy(e => e.order).ToList();
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Contains(e)) continue;
				if (e.target.isDestroyed) { invokes.Remove(e); continue; }
				if (e.repeat > 0) e.due += e.repeat;
				else invokes.Remove(e);
				Messages.Send(e.target, e.method);
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			co.Step();
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)mb) co.done = true;
			}
			coroutines.RemoveAll(co => co.done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastStepFrame >= frameCount || !co.Ready) continue;
				co.Step();
			}
			coroutines.RemoveAll(co => co.done);
		}

		// Destroy

		internal static void DestroyLater(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed || pendingDestroys.Contains(obj)) return;
			pendingDestroys.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed) return;
			pendingDestroys.Remove(obj);
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivated(go);
				DestroyTree(go);
				Transform parent = go.transform.parentT;
				if (parent != null) parent.children.Remove(go.transform);
				else roots.Remove(go);
				go.transform.parentT = null;
			}
			else if (component is Transform)
			{
				Console.Out.WriteLine("Can't destroy Transform component of '" + component.name + "'.");
			}
			else if (component != null)
			{
				DestroyComponent(component);
				if (component.gameObject != null) component.gameObject.components.Remove(component);
			}
			else
			{
				obj.isDestroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.isDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				CancelInvokes(mb, null);
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Messages.Send(mb, "OnDisable");
				}
				if (mb.awoken) Messages.Send(mb, "OnDestroy");
			}
			c.isDestroyed = true;
		}
	}
}
