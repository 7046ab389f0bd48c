// A small working replacement of the iTween tween library, written from the scripts' calls: each
// tween is a component on its target that runs on game time after its delay, then removes itself.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring }
	public enum LoopType { none, pingPong }

	string kind;
	Hashtable args;
	bool ready;
	float begin, time;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>().ToList()) Destroy(tween);
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void MoveFrom(GameObject target, Hashtable args) { Add(target, "move", args).StartFrom(); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Add(target, "scale", args).StartFrom(); }

	// Calls the onupdate method of the target by name with the current value.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, "value", args);
		tween.from.x = Number(args, "from", 0);
		tween.to.x = Number(args, "to", 0);
		tween.ready = true;
	}

	static iTween Add(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number(args, "time", 1);
		tween.begin = Time.time + Number(args, "delay", 0);
		return tween;
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	// A From tween puts the object on the given values at once and goes back to where it was.
	void StartFrom()
	{
		to = Get();
		from = Given(to);
		Set(from);
		ready = true;
	}

	Vector3 Given(Vector3 v)
	{
		return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
	}

	bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	Vector3 Get()
	{
		return kind == "scale" ? transform.localScale : Local ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (kind == "value") gameObject.SendMessage((string)args["onupdate"], v.x);
		else if (kind == "scale") transform.localScale = v;
		else if (Local) transform.localPosition = v;
		else transform.position = v;
	}

	void Update()
	{
		float t = (Time.time - begin) / time;
		if (t < 0) return;
		if (!ready)
		{
			from = Get();
			to = Given(from);
			ready = true;
		}
		bool pingPong = args["looptype"] is LoopType loop && loop == LoopType.pingPong;
		bool done = !pingPong && t >= 1;
		if (pingPong)
		{
			t %= 2;
			if (t > 1) t = 2 - t;
		}
		if (args["easetype"] is EaseType ease && ease == EaseType.spring)
		{
			// Overshoots, then settles on the end value.
			t = 1 - MathF.Cos(t * 3 * MathF.PI) * MathF.Pow(1 - t, 3);
		}
		Set(done ? to : from + (to - from) * t);
		if (done) Destroy(this);
	}
}
