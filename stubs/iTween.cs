// Replacement for the iTween tweening plug-in, written from its callers: MoveTo (x/y/z of the
// position), FadeTo/FadeFrom (alpha of the renderers' material colour), ValueTo (from/to, onupdate
// each frame), with time, delay, easetype and oncomplete/oncompletetarget/oncompleteparams.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string method;
	Hashtable args;
	float elapsed;
	bool begun;
	bool done;
	Vector3 fromPosition;
	Renderer[] renderers;
	float[] fromAlpha;
	float[] toAlpha;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "MoveTo", args);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, "FadeTo", args);
	}

	/// <summary>Sets the alpha given at once and fades back to the alpha the renderers had.</summary>
	public static void FadeFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "FadeFrom", args);
		tween.toAlpha = tween.Alphas();
		tween.fromAlpha = new float[tween.renderers.Length];
		for (int i = 0; i < tween.renderers.Length; i++) {
			tween.fromAlpha[i] = tween.Number("alpha", 0f);
			SetAlpha(tween.renderers[i], tween.fromAlpha[i]);
		}
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "ValueTo", args);
	}

	static iTween Launch(GameObject target, string method, Hashtable args)
	{
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args)
			lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = lower;
		return tween;
	}

	float Number(string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	float[] Alphas()
	{
		renderers = Renderers(gameObject);
		float[] alphas = new float[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
			alphas[i] = renderers[i].material.color.a;
		return alphas;
	}

	static Renderer[] Renderers(GameObject go)
	{
		System.Collections.Generic.List<Renderer> list = new System.Collections.Generic.List<Renderer>();
		if (go.renderer != null)
			list.Add(go.renderer);
		foreach (Transform child in go.transform.children)
			list.AddRange(Renderers(child.gameObject));
		return list.ToArray();
	}

	static void SetAlpha(Renderer r, float alpha)
	{
		Color c = r.material.color;
		c.a = alpha;
		r.material.color = c;
	}

	/// <summary>A newer tween of the same kind on the object replaces the older one; values run side by side.</summary>
	void Start()
	{
		if (method == "ValueTo")
			return;
		foreach (Component c in gameObject.components.ToArray())
			if (c != this && c is iTween && ((iTween)c).method == method && ((iTween)c).started)
				((iTween)c).Stop();
	}

	void Stop()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0f);
		if (elapsed < delay)
			return;
		if (!begun) {
			begun = true;
			fromPosition = transform.position;
			if (method == "FadeTo") {
				fromAlpha = Alphas();
				toAlpha = new float[renderers.Length];
				for (int i = 0; i < renderers.Length; i++)
					toAlpha[i] = Number("alpha", 0f);
			}
		}
		// Only time sets the duration; the plug-in's speed and looptype keys are not read, so
		// every tween runs exactly once.
		float time = Number("time", 1f);
		float t = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
		Apply(t >= 1f ? 1f : Ease(t));
		if (t >= 1f)
			Complete();
	}

	float Ease(float t)
	{
		// Only easeInOutBack and the default easeOutExpo are modelled; any other ease type, such
		// as linear, falls back to easeOutExpo, unlike the plug-in.
		string type = args.ContainsKey("easetype") ? args["easetype"].ToString().ToLowerInvariant() : "easeoutexpo";
		if (type == "easeinoutback") {
			float s = 1.70158f * 1.525f;
			t *= 2f;
			if (t < 1f)
				return 0.5f * (t * t * ((s + 1f) * t - s));
			t -= 2f;
			return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
		}
		return 1f - (float)Math.Pow(2, -10 * t);
	}

	void Apply(float k)
	{
		if (method == "MoveTo") {
			Vector3 p = transform.position;
			p.x = fromPosition.x + (Number("x", fromPosition.x) - fromPosition.x) * k;
			p.y = fromPosition.y + (Number("y", fromPosition.y) - fromPosition.y) * k;
			p.z = fromPosition.z + (Number("z", fromPosition.z) - fromPosition.z) * k;
			transform.position = p;
		} else if (method == "ValueTo") {
			// The update message always goes to the tweened object; the plug-in's onupdatetarget
			// key is not read.
			gameObject.SendMessage((string)args["onupdate"], Between(args["from"], args["to"], k));
		} else {
			for (int i = 0; i < renderers.Length; i++)
				SetAlpha(renderers[i], fromAlpha[i] + (toAlpha[i] - fromAlpha[i]) * k);
		}
	}

	static object Between(object from, object to, float k)
	{
		if (from is Rect) {
			Rect a = (Rect)from, b = (Rect)to;
			return new Rect(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.width + (b.width - a.width) * k, a.height + (b.height - a.height) * k);
		}
		float f = Convert.ToSingle(from);
		return f + (Convert.ToSingle(to) - f) * k;
	}

	void Complete()
	{
		Stop();
		if (!args.ContainsKey("oncomplete"))
			return;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}
}
