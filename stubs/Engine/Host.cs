// Stands in for the Unity engine's player loop: scenes, frames, input and collisions, driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static TextWriter Log;
		public static bool QuitRequested;
		public static string LastURL;   // the last Application.OpenURL

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		const double Eps = 1e-5;   // float frame steps add up a little short
		internal static int hold;   // > 0: Awake/OnEnable of new objects wait (scene build, cloning)
		internal class Inv { public MonoBehaviour owner; public string name; public double due; }

		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static string pendingScene;
		static bool inFrame;

		public static IEnumerable<GameObject> Objects => objects.ToArray();
		public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name);

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		public static void ClearScenes() => scenes.Clear();
		internal static string SceneName(int index) => scenes[index].name;

		public static void LoadScene(string name)
		{
			if (inFrame) pendingScene = name;
			else DoLoad(name);
		}

		// Every object not kept by DontDestroyOnLoad goes; then the scene's build runs and its objects wake.
		static void DoLoad(string name)
		{
			pendingScene = null;
			int index = scenes.FindIndex(s => s.name == name);
			if (index < 0) throw new ArgumentException("No scene registered as " + name);
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && g.transform.parent == null && !g.keep) Kill(g);
			Application.loadedLevelName = name;
			hold++;
			try { scenes[index].build(); }
			finally { hold--; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Refresh(g);
		}

		// An object kept out of the scene, as a prefab asset: no life cycle, clones come out active.
		// Build it inside a scene build or while inactive, so that its own Awake does not run.
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) objects.Remove(g);
			go.transform.SetParentRaw(null);
			go.asset = true;
			go.active = true;
			return go;
		}

		public static void Reset()
		{
			pendingScene = null;
			inFrame = false;
			hold = 0;
			// A script that throws while everything goes (a manager already gone) is only logged, as the engine does.
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null)
					try { Kill(g); }
					catch (Exception e) { Debug.LogError(e); }
			objects.Clear();
			destroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			Time.Reset();
			Input.Reset();
			QuitRequested = false;
			LastURL = null;
			Application.loadedLevelName = "";
		}

		public static void Frame(float dt = 0.02f)
		{
			if (pendingScene != null) DoLoad(pendingScene);
			inFrame = true;
			try
			{
				Time.Advance(dt);
				foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) Refresh(g, false);
				List<MonoBehaviour> bs = Live();
				foreach (MonoBehaviour b in bs) if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
				foreach (MonoBehaviour b in bs) if (b.live && !b.dead) Call(b, "Update");
				// In Unity, FixedUpdate runs before Update within a frame. Here the fixed steps
				// come after Update and catch up on accumulated time. For example, with
				// fixedDeltaTime 0.02, a deltaTime of 0.05 runs two steps and carries 0.01 into
				// the next frame.
				for (Time.fixedAccum += Time.deltaTime; Time.fixedAccum >= Time.fixedDeltaTime - 1e-6; Time.fixedAccum -= Time.fixedDeltaTime)
				{
					Time.inFixed = true;
					try { foreach (MonoBehaviour b in Live()) if (b.live && b.started) Call(b, "FixedUpdate"); }
					finally { Time.inFixed = false; }
				}
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c)) { c.wait = null; Step(c); }
				foreach (Inv i in invokes.ToArray())
				{
					if (!invokes.Contains(i) || Time.timeD < i.due - Eps) continue;
					invokes.Remove(i);
					if (!i.owner.dead) Call(i.owner, i.name);
				}
				foreach (MonoBehaviour b in Live()) if (b.live && b.started) Call(b, "LateUpdate");
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && c.wait is WaitForEndOfFrame) { c.wait = null; Step(c); }
				for (int i = 0; i < destroys.Count;)
				{
					if (destroys[i].due > Time.timeD + Eps) { i++; continue; }
					Object o = destroys[i].obj;
					destroys.RemoveAt(i);
					Kill(o);
				}
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
			if (pendingScene != null) DoLoad(pendingScene);
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.comps) if (c is MonoBehaviour b && b.live) list.Add(b);
			return list;
		}

		public static void Pause(bool paused)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) Send(g, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (GameObject g in objects.ToArray()) Send(g, "OnApplicationQuit", null);
		}

		// Both need an enabled Collider and to be active; returns whether the messages went out.
		public static bool Collide(GameObject a, GameObject b)
		{
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			// Unity also needs a Rigidbody on at least one of the two objects before any collision
			// or trigger message goes out. This stub has no such check.
			if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return false;
			if (ca.isTrigger || cb.isTrigger)
			{
				Send(a, "OnTriggerEnter", cb);
				Send(b, "OnTriggerEnter", ca);
				return true;
			}
			// Unity sends either the 3D or the 2D message, depending on which physics system the
			// colliders belong to. Here both kinds go to both objects.
			Send(a, "OnCollisionEnter", new Collision(cb));
			Send(b, "OnCollisionEnter", new Collision(ca));
			Send(a, "OnCollisionEnter2D", new Collision2D(cb));
			Send(b, "OnCollisionEnter2D", new Collision2D(ca));
			return true;
		}

		static void Send(GameObject g, string method, object arg)
		{
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour) Call(c, method, arg);
		}

		public static void SetKey(KeyCode k, bool down) => Input.SetKey(k, down);
		public static void SetMouse(Vector3 screenPos) => Input.mousePosition = screenPos;
		public static void SetMouseButton(int b, bool down) => Input.SetMouseButton(b, down);
		public static void SetTouch(bool down) => Input.SetTouch(down);

		// ---- life cycle ----

		internal static List<GameObject> Tree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++) foreach (Transform c in list[i].transform) list.Add(c.gameObject);
			return list;
		}

		internal static void Refresh(GameObject go, bool deep = true)
		{
			foreach (GameObject g in deep ? Tree(go) : new List<GameObject> { go })
				foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) Refresh(b);
		}

		// Awake on first activation, then OnEnable/OnDisable as active-and-enabled changes.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.dead) return;
			if (!b.awoken)
			{
				if (hold > 0 || !b.gameObject.activeInHierarchy) return;
				b.awoken = true;
				Call(b, "Awake");
				if (b.dead) return;
			}
			bool act = b.gameObject.activeInHierarchy, want = act && b.enabled;
			if (want != b.live)
			{
				b.live = want;
				Call(b, want ? "OnEnable" : "OnDisable");
			}
			if (!act) StopCo(c => ReferenceEquals(c.owner, b));
		}

		internal static void Kill(Object o)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error for it.
			if (ReferenceEquals(o, null) || o.dead || o is Transform) return;
			if (o is Component comp)
			{
				KillComponent(comp);
				comp.gameObject.comps.Remove(comp);
				return;
			}
			if (!(o is GameObject go)) { o.dead = true; return; }
			List<GameObject> all = Tree(go);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all) Refresh(g, false);
			foreach (GameObject g in all) foreach (Component c in g.comps.ToArray()) KillComponent(c);
			foreach (GameObject g in all) { g.dead = true; objects.Remove(g); }
			go.transform.SetParentRaw(null);
		}

		static void KillComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				StopCo(x => ReferenceEquals(x.owner, b));
				invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
			}
			c.dead = true;
		}

		// ---- messages: methods of any access, base classes too ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
			return methods[(type, name, argc)] = m;
		}

		internal static object CallRaw(Component c, string name, object arg, out bool found)
		{
			int argc = arg == null ? 0 : 1;
			MethodInfo m = Method(c.GetType(), name, argc) ?? Method(c.GetType(), name, 1 - argc);
			found = m != null;
			if (m == null) return null;
			// DoNotWrapExceptions lets a script's exception pass straight out of Frame. Unity
			// instead logs the exception and carries on with the other scripts and the rest of the
			// frame.
			return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
		}

		// A method that returns IEnumerator runs as a coroutine (Start, messages).
		internal static bool Call(Component c, string name, object arg = null)
		{
			object r = CallRaw(c, name, arg, out bool found);
			if (r is IEnumerator e && c is MonoBehaviour b) StartCo(b, e, name);
			return found;
		}

		// ---- coroutines ----

		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, name = name };
			c.stack.Add(e);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCo(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.FindAll(match)) c.done = true;
			coroutines.RemoveAll(match);
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is Coroutine other) return other.done;
			if (c.frame >= Time.frameCount) return false;
			if (c.wait is WaitForSeconds) return Time.timeD >= c.until - Eps;
			if (c.wait is WWW w) return w.Wait();
			return true;
		}

		// Advances to the next yield; a yielded IEnumerator runs nested until it ends.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack[c.stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch { StopCo(x => x == c); throw; }
				if (c.done) return;
				if (!more)
				{
					c.stack.RemoveAt(c.stack.Count - 1);
					if (c.stack.Count == 0)
					{
						StopCo(x => x == c);
						foreach (Coroutine w in coroutines.FindAll(x => x.wait == c)) { w.wait = null; Step(w); }
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Add(nested); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds s) c.until = Time.timeD + s.seconds;
				return;
			}
		}
	}
}
