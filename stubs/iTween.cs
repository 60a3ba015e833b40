// Stands in for the iTween tweening library: a small replacement written for this project.
// Only MoveTo of a local y with easeOutQuart and an oncomplete message, as the scripts call it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuart }

	float startY, endY, time, elapsed;
	string oncomplete;
	GameObject oncompletetarget;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
			tween = target.AddComponent<iTween>();
		tween.startY = target.transform.localPosition.y;
		tween.endY = Convert.ToSingle(args["y"]);
		tween.time = Convert.ToSingle(args["time"]);
		tween.elapsed = 0f;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject;
		tween.enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed < time ? elapsed / time : 1f;
		float ease = 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, startY + (endY - startY) * ease, p.z);
		if (t < 1f)
			return;
		enabled = false;
		if (oncomplete != null && oncompletetarget != null)
			oncompletetarget.SendMessage(oncomplete);
	}
}
