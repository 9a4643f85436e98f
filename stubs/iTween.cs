// Stand-in for iTween, the Unity tween asset (not on NuGet): the calls the game makes, doing the
// real tweening. Each tween is an iTween component on its object, run by the engine's updates.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeInSine }

	Hashtable args;
	Func<Action<float>> begin;
	Action<float> apply;
	float elapsed;
	bool back;

	// Keys are case-blind.
	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable args = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < pairs.Length; i += 2) args[pairs[i]] = pairs[i + 1];
		return args;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		bool local = args["islocal"] is bool b && b;
		Run(target, args, () =>
		{
			Vector3 from = local ? t.localPosition : t.position;
			Vector3 to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
			return p =>
			{
				if (local) t.localPosition = Vector3.Lerp(from, to, p);
				else t.position = Vector3.Lerp(from, to, p);
			};
		});
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Run(target, args, () =>
		{
			Vector3 from = t.eulerAngles;
			Vector3 to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
			return p => t.rotation = Quaternion.Euler(Mathf.LerpAngle(from.x, to.x, p), Mathf.LerpAngle(from.y, to.y, p), Mathf.LerpAngle(from.z, to.z, p));
		});
	}

	// The scale swells by the punch and comes back.
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Run(target, args, () =>
		{
			Vector3 rest = t.localScale;
			Vector3 punch = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
			return p => t.localScale = rest + punch * MathF.Sin(p * MathF.PI);
		});
	}

	// Sends the value to the object's "onupdate" method each frame.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Run(target, args, () => p => target.SendMessage((string)args["onupdate"], Mathf.Lerp(Number(args, "from", 0), Number(args, "to", 0), p)));
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		AudioSource source = (AudioSource)args["audiosource"];
		Run(target, args, () =>
		{
			float from = source.volume, to = Number(args, "volume", from);
			return p => source.volume = Mathf.Lerp(from, to, p);
		});
	}

	static void Run(GameObject target, Hashtable args, Func<Action<float>> begin)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.begin = begin;
	}

	static float Number(Hashtable args, string key, float value) { return args.Contains(key) ? Convert.ToSingle(args[key]) : value; }

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Number(args, "delay", 0), time = Number(args, "time", 1);
		if (elapsed < delay) return;
		if (apply == null) apply = begin();
		float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		// With no easetype this stub eases linearly, and an easetype given as a string also falls
		// back to linear; iTween itself defaults to easeOutExpo and parses string ease names. Only
		// three ease curves exist here.
		EaseType ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		p = back ? 1 - p : p;
		apply(ease == EaseType.easeInCubic ? p * p * p : ease == EaseType.easeInSine ? 1 - MathF.Cos(p * MathF.PI / 2) : p);
		if (elapsed - delay < time) return;
		if ((string)args["looptype"] == "pingpong")
		{
			back = !back;
			elapsed = delay;
			return;
		}
		Destroy(this);
		if (args["oncomplete"] is string done) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(done);
	}
}
