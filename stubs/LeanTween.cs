//Stand-in for the LeanTween library, which no package registry serves: a small working replacement.
//Like LeanTween's own, a hidden object's Update runs the tweens each frame, from where the object
//is when the tween is made; onComplete runs when one ends, cancel drops them without it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeOutBack
}

public class LTDescr
{
	internal GameObject target;
	internal bool scales;
	internal Vector3 from;
	internal Vector3 to;
	internal float time;
	internal float passed;
	internal bool paused;
	internal LeanTweenType ease;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType type)
	{
		ease = type;
		return this;
	}

	public LTDescr setOnComplete(Action action)
	{
		onComplete = action;
		return this;
	}

	//Moves on by one frame; true when done
	internal bool update()
	{
		passed += Time.deltaTime;
		float done = time > 0f ? passed / time + 1e-4f : 1f;
		float t = Math.Min(done, 1f);
		if (ease == LeanTweenType.easeOutBack)
		{
			//Overshoots the end a little, then settles on it
			float s = 1.70158f;
			t = 1f + (s + 1f) * (float)Math.Pow(t - 1f, 3) + s * (float)Math.Pow(t - 1f, 2);
		}
		Vector3 value = from + (to - from) * t;
		if (scales)
		{
			target.transform.localScale = value;
		}
		else
		{
			target.transform.localPosition = value;
		}
		return done >= 1f;
	}
}

public class LeanTween : MonoBehaviour
{
	private static List<LTDescr> tweens = new List<LTDescr>();
	private static LeanTween runner;

	public static LTDescr moveLocal(GameObject obj, Vector3 to, float time)
	{
		return add(new LTDescr { target = obj, from = obj.transform.localPosition, to = to, time = time });
	}

	public static LTDescr scale(GameObject obj, Vector3 to, float time)
	{
		return add(new LTDescr { target = obj, scales = true, from = obj.transform.localScale, to = to, time = time });
	}

	public static void pause(GameObject obj)
	{
		tweens.FindAll(tween => tween.target == obj).ForEach(tween => tween.paused = true);
	}

	public static void resume(GameObject obj)
	{
		tweens.FindAll(tween => tween.target == obj).ForEach(tween => tween.paused = false);
	}

	public static void cancel(GameObject obj)
	{
		tweens.RemoveAll(tween => tween.target == obj);
	}

	static LTDescr add(LTDescr tween)
	{
		//A new scene has no runner yet
		if (runner == null || runner.gameObject.destroyed)
		{
			tweens.Clear();
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
		}
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.target.destroyed)
			{
				tweens.Remove(tween);
			}
			else if (tweens.Contains(tween) && !tween.paused && tween.update())
			{
				tweens.Remove(tween);
				tween.onComplete?.Invoke();
			}
		}
	}
}
