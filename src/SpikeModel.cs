using UnityEngine;
using System.Collections;

//Spike on a block, kills the hero only while up
public class SpikeModel : MonoBehaviour
{
	//Spike position when up
	private Vector3 upPos;

	void Awake()
	{
		upPos = transform.localPosition;
	}

	//Retract the spike
	public void hideSpike()
	{
		StopAllCoroutines();
		LeanTween.cancel(gameObject);
		GetComponent<Collider>().enabled = false;
		LeanTween.moveLocal(gameObject, new Vector3(upPos.x, upPos.y - 0.2f, upPos.z), 0.1f);
		StartCoroutine(showSpike());
	}

	//Raise the spike after the tap lockout, a new tap while it rises retracts it again
	IEnumerator showSpike()
	{
		yield return new WaitForSeconds(0.45f);
		LeanTween.moveLocal(gameObject, upPos, 0.1f).setOnComplete(spikeUp);
	}

	void spikeUp()
	{
		GetComponent<Collider>().enabled = true;
	}
}
