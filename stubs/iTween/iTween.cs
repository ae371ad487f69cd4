// Stand-in for iTween (tweening library): ScaleFrom, FadeTo, ShakeRotation move their value over time, then send onstart/oncomplete.
using System;
using System.Collections;
using UnityEngine;

// Each call adds an iTween component that moves its value to the end over "time" (after "delay") with the easing,
// and sends "onstart" and "oncomplete" by SendMessage to their "...target" (or its own GameObject) with their "...params".
public class iTween : MonoBehaviour
{
	// easeOutExpo is iTween's default.
	public enum EaseType { easeOutExpo, easeOutCubic, easeOutBounce }

	enum Kind { Scale, Fade, Shake }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	bool started;
	Vector3 from, to; // Scale: the scales; Shake: the start angles and the amount
	float alpha;
	Renderer[] renderers;
	float[] startAlphas;

	// Sets the scale to args["scale"] at once and tweens back to the current scale.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Scale, args);
		t.to = target.transform.localScale;
		t.from = (Vector3)args["scale"];
		target.transform.localScale = t.from;
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Hashtable args = new Hashtable();
		args["alpha"] = alpha;
		args["time"] = time;
		FadeTo(target, args);
	}

	// Fades the material colour alpha of the renderers of target and its children to args["alpha"].
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Fade, args).alpha = Float(args, "alpha", 0f);
	}

	// Shakes the rotation by up to amount degrees per axis, fading out, and puts it back at the end.
	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		Launch(target, Kind.Shake, args).to = amount;
	}

	static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = Float(args, "time", 1f);
		t.delay = Float(args, "delay", 0f);
		t.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		return t;
	}

	static float Float(Hashtable args, string key, float byDefault)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : byDefault;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started) {
			started = true;
			Begin();
			Send("onstart");
		}
		float p = time > 0f ? (elapsed - Math.Max(delay, 0f)) / time : 1f;
		if (p < 1f) {
			Apply(p);
			return;
		}
		Apply(1f);
		Send("oncomplete");
		Destroy(this);
	}

	// The values a tween starts from are read when it starts, after its delay.
	void Begin()
	{
		if (kind == Kind.Shake)
			from = transform.localEulerAngles;
		if (kind != Kind.Fade)
			return;
		renderers = GetComponentsInChildren<Renderer>();
		startAlphas = new float[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
			startAlphas[i] = renderers[i].material.color.a;
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		switch (kind) {
		case Kind.Scale:
			transform.localScale = from + (to - from) * e;
			break;
		case Kind.Fade:
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] == null)
					continue;
				Color c = renderers[i].material.color;
				c.a = startAlphas[i] + (alpha - startAlphas[i]) * e;
				renderers[i].material.color = c;
			}
			break;
		case Kind.Shake:
			float left = 1f - p;
			transform.localEulerAngles = p >= 1f ? from : from + new Vector3(
				UnityEngine.Random.Range(-to.x, to.x) * left,
				UnityEngine.Random.Range(-to.y, to.y) * left,
				UnityEngine.Random.Range(-to.z, to.z) * left);
			break;
		}
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease) {
		case EaseType.easeOutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case EaseType.easeOutBounce:
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f) {
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f) {
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default:
			return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}

	void Send(string key)
	{
		string method = args[key] as string;
		if (method == null)
			return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null)
			target = gameObject;
		object param = args[key + "params"];
		if (param == null)
			target.SendMessage(method);
		else
			target.SendMessage(method, param);
	}
}
