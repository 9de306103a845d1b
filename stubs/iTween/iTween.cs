// Stand-in for iTween, written for this project: Hash and MoveTo, run by a component on the moved object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutCirc }

	Vector3 from, to;
	float time, elapsed;
	EaseType easeType;
	string onComplete;
	object onCompleteParams;
	bool running;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Vector3)args["position"];
		tween.time = args["time"] == null ? 1f : Convert.ToSingle(args["time"]);
		// An absent easetype means linear here, where iTween defaults to easeOutExpo.
		tween.easeType = args["easetype"] == null ? EaseType.linear : (EaseType)args["easetype"];
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteParams = args["oncompleteparams"];
	}

	void Update() {
		if (!running) {
			running = true;
			from = transform.position;
		}
		elapsed += Time.deltaTime;
		float k = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		if (k < 1f) {
			if (easeType == EaseType.easeOutCirc) k = MathF.Sqrt(1f - (k - 1f) * (k - 1f));
			transform.position = from + (to - from) * k;
			return;
		}
		transform.position = to;
		Destroy(this);
		if (onComplete == null) return;
		if (onCompleteParams == null) gameObject.SendMessage(onComplete);
		else gameObject.SendMessage(onComplete, onCompleteParams);
	}
}
