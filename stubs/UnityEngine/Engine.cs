// Part of the plain stand-in for the Unity engine, which is not rebuilt here. Engine is the host's
// part: it keeps the objects, sends the messages frame by frame, runs coroutines and invokes, and
// gives the example program and the tests a small API (reset, create, press keys or GUI buttons,
// step frames or seconds). Nothing in src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static float fixedAccumulator;

		/// <summary>Length of one frame that Step advances (game time).</summary>
		public static float frameTime = 1f / 60f;
		/// <summary>The levels asked for with Application.LoadLevel, in order.</summary>
		public static readonly List<string> levelsLoaded = new List<string>();
		/// <summary>Exceptions thrown by scripts; as in Unity they are reported and the game goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		class Routine
		{
			public MonoBehaviour owner;
			public Coroutine handle;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int resumeFrame;
			public float resumeTime = -1f;
			public Coroutine waitFor;
			public bool waitFixed;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time, repeat;
		}

		// ---- the host API ----

		/// <summary>Clears every object and the engine's state, and starts in the named scene.</summary>
		public static void Reset(string levelName = "")
		{
			foreach (GameObject go in all) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			all.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); levelsLoaded.Clear(); errors.Clear();
			Time.time = Time.fixedTime = Time.levelLoadTime = 0f;
			Time.frameCount = 0; Time.inFixedStep = false; Time.frameDelta = frameTime; fixedAccumulator = 0f;
			Input.Reset(); Screen.Reset(); Physics.Reset(); GUI.Reset(); AudioSource.Reset(); Resources.registered.Clear();
			Application.loadedLevelName = levelName; Application.pendingLevel = null; Application.isQuitting = false;
		}

		/// <summary>Registers an asset (a prefab, a clip) under a Resources path; a GameObject leaves the scene.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) go.isAsset = true;
			Resources.registered[path] = asset;
		}

		public static void Press(KeyCode key) { Input.Press(key); }
		public static void Release(KeyCode key) { Input.Release(key); }
		/// <summary>Presses a key for one frame.</summary>
		public static void Tap(KeyCode key) { Press(key); Step(); Release(key); }
		/// <summary>The next GUI.Button drawn with this text answers true.</summary>
		public static void PressGUIButton(string text) { GUI.pressed = text; }
		public static IReadOnlyList<GUIEntry> guiDrawn { get { return GUI.lastPass; } }

		public static void Step(int frames = 1) { for (int i = 0; i < frames && !Application.isQuitting; i++) Frame(); }
		public static void StepSeconds(float seconds)
		{
			float end = Time.time + seconds - frameTime * 0.5f;
			while (Time.time < end && !Application.isQuitting) Frame();
		}
		/// <summary>Steps until the condition holds or the game time runs out; tells which.</summary>
		public static bool StepUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end || Application.isQuitting) return false;
				Frame();
			}
			return true;
		}

		// ---- the frame ----

		static void Frame()
		{
			Time.frameCount++;
			Time.frameDelta = frameTime;
			Time.time += frameTime;
			RunStarts();
			fixedAccumulator += frameTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Simulate();
				ResumeRoutines(true);
				Time.inFixedStep = false;
			}
			RunStarts();
			Broadcast("Update");
			ResumeRoutines(false);
			RunInvokes();
			Broadcast("LateUpdate");
			GUI.BeginPass();
			// OnGUI is sent once per frame here; Unity calls it several times a frame, at least
			// once for layout and once for repaint.
			Broadcast("OnGUI");
			Input.EndFrame();
			Screen.Apply();
			RunDestroys();
			if (Application.pendingLevel != null) LoadPendingLevel();
		}

		internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => g.inScene).ToArray(); }

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					if (b.enabled && !b.destroyed && b.gameObject == go) yield return b;
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in LiveBehaviours().ToArray())
			{
				if (b.started || !b.awoken || b.destroyed || !b.isActiveAndEnabled) continue;
				b.started = true;
				Send(b, "Start", null, true);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in LiveBehaviours().ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message, null, true);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		// Calls a message by name, private too; a coroutine method runs as a coroutine. Tells whether
		// the behaviour has it.
		internal static bool Send(MonoBehaviour b, string message, object value, bool engineMessage)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator e) StartRoutine(b, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}

		static void Report(Exception ex)
		{
			errors.Add(ex);
			Console.Error.WriteLine("Exception in a script: " + ex);
		}

		// ---- life cycle ----

		internal static void Added(Component c)
		{
			if (c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour b)
			{
				Send(b, "Awake", null, true);
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable", null, true);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			foreach (GameObject g in Tree(go).ToArray())
			{
				if (nowActive != g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (nowActive)
					{
						if (!c.awoken) Wake(c);
						else if (c is MonoBehaviour b && b.enabled) Send(b, "OnEnable", null, true);
					}
					else if (c is MonoBehaviour b && c.awoken)
					{
						if (b.enabled) Send(b, "OnDisable", null, true);
						StopRoutines(b, null);
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			var due = toDestroy.Where(p => p.Value <= Time.time + 1e-5f).ToList();
			toDestroy.RemoveAll(p => due.Contains(p));
			foreach (var p in due) DestroyNow(p.Key);
		}

		/// <summary>
		/// Destroying a Transform on its own does nothing here and reports nothing; Unity also
		/// keeps it but logs an error.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go).Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
					all.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Transform) { }
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b && c.awoken && c.gameObject.inScene)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable", null, true);
				Send(b, "OnDestroy", null, true);
				StopRoutines(b, null);
				CancelInvokes(b, null);
			}
			c.destroyed = true;
		}

		static void LoadPendingLevel()
		{
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
			// Only the old objects are removed, and the new scene's own objects are never created.
			// After a load, the scene holds just the objects kept across loads and whatever
			// scripts make.
			Application.loadedLevelName = name;
			levelsLoaded.Add(name);
			Time.levelLoadTime = Time.time;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything other than a GameObject or component, such as a material, comes back as the
			// same object here; Unity returns a new copy.
			if (source == null) return original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.localPosition = position.Value;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			foreach (var pair in map.ToArray()) if (pair.Value is Component c) FixReferences(c, map);
			if (copy.activeInHierarchy) foreach (GameObject g in Tree(copy)) foreach (Component c in g.components.ToArray()) Wake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			map[source] = copy; map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = CloneComponent(c);
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in st.children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(ct);
			return copy;
		}

		// A script gets a fresh instance with its serialized fields copied (public, or [SerializeField]),
		// as Unity does; the engine's own components are copied whole.
		static Component CloneComponent(Component c)
		{
			if (!(c is MonoBehaviour))
			{
				Component copy = c.Copy();
				copy.awoken = false;
				return copy;
			}
			var clone = (MonoBehaviour)Activator.CreateInstance(c.GetType(), true);
			clone.SetEnabledQuietly(((Behaviour)c).enabled);
			foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(clone, CopyValue(f.GetValue(c)));
			return clone;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// A struct counts only if it is a UnityEngine type, so a user struct marked
			// [Serializable] stays at its default in the copy; Unity copies it.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsSerializable && t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && t.Namespace != "System.Collections");
		}

		/// <summary>
		/// Arrays are cloned shallowly and lists are rebuilt from the same elements, so the
		/// original and the copy share any instance of a serializable class; Unity gives the copy
		/// its own instances.
		/// </summary>
		static object CopyValue(object value)
		{
			if (value is Array a) return a.Clone();
			if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
			return value;
		}

		// References that point inside the copied tree point at the copies.
		static void FixReferences(Component c, Dictionary<Object, Object> map)
		{
			// Only a field holding one Object or an Object array is remapped, so a List of objects
			// still points into the original tree; Unity remaps lists too.
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
				else if (v is Object[] arr)
					for (int i = 0; i < arr.Length; i++) if (arr[i] != null && map.ContainsKey(arr[i])) arr[i] = map[arr[i]];
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner, handle = new Coroutine { source = e, owner = owner } };
			r.stack.Push(e);
			// An inactive owner gets a handle that is already done, and the routine never runs,
			// without any message; Unity logs an error in this case.
			if (!owner.gameObject.activeInHierarchy) { r.handle.done = true; return r.handle; }
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			r.waitFor = null; r.resumeTime = -1f; r.waitFixed = false;
			while (true)
			{
				if (r.handle.done) return;
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Report(ex); Finish(r); return; }
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { Finish(r); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (y is Coroutine c) { if (c.done) continue; r.waitFor = c; return; }
				if (y is WaitForSeconds w) { r.resumeTime = Time.time + w.seconds; r.resumeFrame = Time.frameCount + 1; return; }
				if (y is WaitForFixedUpdate) { r.waitFixed = true; return; }
				// Yielding null, WaitForEndOfFrame or any other value resumes after the next
				// frame's Update; Unity resumes WaitForEndOfFrame at the end of the same frame,
				// after OnGUI.
				r.resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static void Finish(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		static void ResumeRoutines(bool fixedStep)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done || !routines.Contains(r)) continue;
				bool ready;
				if (fixedStep) ready = r.waitFixed;
				else if (r.waitFixed) ready = false;
				else if (r.waitFor != null) ready = r.waitFor.done;
				else ready = Time.frameCount >= r.resumeFrame && (r.resumeTime < 0f || Time.time >= r.resumeTime - 1e-5f);
				if (ready) Advance(r);
			}
		}

		internal static void StopRoutines(MonoBehaviour owner, object which)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner != owner) continue;
				if (which == null || which == r.handle || which == r.handle.source
					|| (which is string s && r.handle.source.GetType().Name.StartsWith("<" + s + ">")))
					Finish(r);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(x => Time.time >= x.time - 1e-5f).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (i.owner && i.owner.isActiveAndEnabled) Send(i.owner, i.method, null, false);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
