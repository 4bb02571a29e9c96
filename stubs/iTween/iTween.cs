// A small stand-in replacement for the iTween tween library, written only from how the game's
// scripts call it: MoveTo, MoveAdd, RotateTo, Stop, Pause, Resume, Init and Hash. Each tween is a
// component on the moved GameObject that advances by Time.deltaTime in its Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInCubic, easeInQuart, easeOutQuart }

	public enum LoopType { none, loop, pingPong }

	// Every tween that has not been stopped or finished, so Stop() can reach them all.
	static readonly List<iTween> running = new List<iTween>();

	enum Kind { Move, Rotate }

	Kind kind;
	Hashtable args;
	bool begun, stopped, paused, reversed, addMode;
	float delay, duration, elapsed;
	EaseType easeType = EaseType.linear;
	LoopType loopType = LoopType.none;
	Vector3[] points;		// move: start, then each point in turn; rotate: start and end euler
	float[] lengths;		// cumulative length at each point, for moves
	Vector3 finalValue;
	Vector3 lastSet;		// an added move: where it last put the object, so only its own step is added

	// --- static API ---

	/// Pairs of key and value into a Hashtable, keys lowercased.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] != null)
				table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	/// Nothing needs preparing here; kept so callers can warm up as with the real library.
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, false);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, true);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate, false);
	}

	/// Stops every tween on every object.
	public static void Stop()
	{
		foreach (iTween tween in running.ToArray())
			tween.Kill();
		running.Clear();
	}

	/// Stops the tweens on this object only (not its children).
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in On(target))
			tween.Kill();
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in On(target))
			tween.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in On(target))
			tween.paused = false;
	}

	// --- setup ---

	static List<iTween> On(GameObject target)
	{
		List<iTween> found = new List<iTween>();
		if (target == null)
			return found;
		foreach (iTween tween in running.ToArray())
		{
			if (tween == null || tween.stopped || tween.gameObject == null)
				Forget(tween);
			else if (tween.gameObject == target)
				found.Add(tween);
		}
		return found;
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool addMode)
	{
		if (target == null)
			return;
		Hashtable lowered = new Hashtable();
		if (args != null)
		{
			foreach (DictionaryEntry entry in args)
				lowered[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}

		// A new tween of the same kind replaces the one already running on the object; one with the
		// very same arguments is dropped instead, as iTween does for calls repeated every frame.
		foreach (iTween old in On(target))
		{
			if (old.kind == kind && old.addMode == addMode && Same(old.args, lowered))
				return;
		}
		foreach (iTween old in On(target))
		{
			if (old.kind == kind)
				old.Kill();
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.addMode = addMode;
		tween.args = lowered;
		tween.delay = lowered.ContainsKey("delay") ? ToFloat(lowered["delay"]) : 0f;
		tween.easeType = lowered["easetype"] is EaseType ? (EaseType)lowered["easetype"] : EaseType.linear;
		tween.loopType = lowered["looptype"] is LoopType ? (LoopType)lowered["looptype"] : LoopType.none;
		running.Add(tween);
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry entry in b)
		{
			// A Transform target may have moved since, so it never counts as the same move.
			if (entry.Value is Transform || !a.ContainsKey(entry.Key) || !Equals(a[entry.Key], entry.Value))
				return false;
		}
		return true;
	}

	static float ToFloat(object value)
	{
		try { return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture); }
		catch { return 0f; }
	}

	// --- running ---

	void Update()
	{
		if (args == null)
		{
			Kill();		// a copy made by Instantiate carries no tween
			return;
		}
		if (stopped || paused)
			return;
		float dt = Time.deltaTime;
		if (!begun)
		{
			if (delay > 0f)
			{
				delay -= dt;
				if (delay > 0f)
					return;
				dt = -delay;
			}
			Begin();
		}

		elapsed += dt;
		if (elapsed < duration)
		{
			float t = Ease(easeType, elapsed / duration);
			Apply(reversed ? 1f - t : t);
			return;
		}
		Finish();
	}

	/// A Vector3 as it is, or where a Transform stands (its angles, for a rotation).
	Vector3 Target(object value, Vector3 start)
	{
		Transform point = value as Transform;
		if (value is Vector3)
			return (Vector3)value;
		if (point == null)
			return start;
		return kind == Kind.Rotate ? point.eulerAngles : point.position;
	}

	/// Reads where the tween starts from and where it ends, once the delay is over.
	void Begin()
	{
		begun = true;
		Vector3 start = Current();
		lastSet = start;
		List<Vector3> list = new List<Vector3>();
		list.Add(start);

		if (kind == Kind.Rotate)
		{
			Vector3 target = Axes(Target(args["rotation"], start));
			finalValue = target;
			// Turn the short way round on each axis.
			list.Add(new Vector3(start.x + Turn(start.x, target.x),
				start.y + Turn(start.y, target.y),
				start.z + Turn(start.z, target.z)));
		}
		else if (addMode)
		{
			// The amount is in the object's own space, so a crab turned round moves the way it faces.
			list.Add(start + transform.rotation * Axes(Vector3.zero));
		}
		else if (args["path"] is Transform[])
		{
			foreach (Transform point in (Transform[])args["path"])
			{
				if (point != null)
					list.Add(point.position);
			}
		}
		else
		{
			list.Add(Axes(Target(args["position"], start)));
		}

		points = list.ToArray();
		lengths = new float[points.Length];
		for (int i = 1; i < points.Length; i++)
			lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		if (kind == Kind.Move)
			finalValue = points[points.Length - 1];

		if (args.ContainsKey("speed"))
		{
			float speed = ToFloat(args["speed"]);
			duration = speed > 0f ? lengths[lengths.Length - 1] / speed : 0f;
		}
		else if (args.ContainsKey("time"))
			duration = ToFloat(args["time"]);
		else
			duration = 1f;
		elapsed = 0f;
	}

	/// A single x, y or z key overrides that axis of the target.
	Vector3 Axes(Vector3 target)
	{
		if (args.ContainsKey("x")) target.x = ToFloat(args["x"]);
		if (args.ContainsKey("y")) target.y = ToFloat(args["y"]);
		if (args.ContainsKey("z")) target.z = ToFloat(args["z"]);
		return target;
	}

	Vector3 Current()
	{
		return kind == Kind.Rotate ? transform.eulerAngles : transform.position;
	}

	void Set(Vector3 value)
	{
		if (kind == Kind.Rotate)
			transform.eulerAngles = value;
		else
		{
			// MoveAdd translates by each step, as iTween does: a jump or fall made meanwhile is kept.
			if (addMode)
			{
				Vector3 step = value - lastSet;
				lastSet = value;
				value = Current() + step;
			}
			transform.position = value;
		}
	}

	/// Puts the object at fraction t of the whole way (0 start, 1 end), by distance along the points.
	void Apply(float t)
	{
		float total = lengths[lengths.Length - 1];
		if (total <= 0f)
		{
			Set(t < 1f ? points[0] : points[points.Length - 1]);
			return;
		}
		float along = t * total;
		int i = 1;
		while (i < points.Length - 1 && lengths[i] < along)
			i++;
		float part = lengths[i] - lengths[i - 1];
		float u = part > 0f ? (along - lengths[i - 1]) / part : 1f;
		Set(points[i - 1] + (points[i] - points[i - 1]) * u);
	}

	void Finish()
	{
		Set(reversed ? points[0] : finalValue);
		// A finished one-shot tween is gone before its callback, so the callback may start the same move again.
		if (loopType == LoopType.none)
			Kill();

		if (args["oncomplete"] != null)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject;
			if (receiver == null)
				receiver = gameObject;
			if (receiver != null)
				receiver.SendMessage(args["oncomplete"].ToString(), args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		if (stopped)
			return;		// the callback stopped or replaced this tween

		if (loopType == LoopType.loop)
		{
			elapsed = 0f;
			Set(points[0]);
		}
		else if (loopType == LoopType.pingPong)
		{
			elapsed = 0f;
			reversed = !reversed;
		}
	}

	void Kill()
	{
		if (stopped)
			return;
		stopped = true;
		Forget(this);
		if (this != null && gameObject != null)
			Destroy(this);
	}

	void OnDestroy()
	{
		stopped = true;
		Forget(this);
	}

	// By reference: a destroyed component compares equal to every other destroyed one.
	static void Forget(iTween tween)
	{
		running.RemoveAll(t => ReferenceEquals(t, tween));
	}

	static float Ease(EaseType type, float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		switch (type)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: return 1f - MathF.Pow(1f - t, 4f);
			default: return t;
		}
	}

	/// The signed turn from one angle to another the short way round, in -180..180.
	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}
}
