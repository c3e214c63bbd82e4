using UnityEngine;
using System.Collections;

//Pulse animation of a button
public class Pulsate : MonoBehaviour
{
	//Pulse size, pulse time and pause between delayed pulses
	public float size = 1.15f;
	public float time = 0.2f;
	public float delay = 1.5f;

	//Play one pulse
	public void playAnim()
	{
		LeanTween.scale(gameObject, new Vector3(size, size, 1f), time / 2f).setOnComplete(scaleBack);
	}

	//Return to normal size
	void scaleBack()
	{
		LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), time / 2f);
	}

	//Pulse until stopped
	public void playAnimEndless()
	{
		StartCoroutine(pulse(0f));
	}

	//Pulse after a pause again and again until stopped
	public void playWithDelay()
	{
		StartCoroutine(pulse(delay));
	}

	IEnumerator pulse(float pause)
	{
		while (true)
		{
			yield return new WaitForSeconds(pause);
			playAnim();
			yield return new WaitForSeconds(time);
		}
	}
}
