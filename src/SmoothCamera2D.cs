using UnityEngine;

//Camera that follows the hero
public class SmoothCamera2D : MonoBehaviour
{
	//Follow delay, 0 snaps
	public float dampTime = 0.25f;
	public Transform target;

	void Update()
	{
		//Follow in x and y, keep own z
		float step = 1f;
		if (dampTime > 0f)
		{
			step = Time.deltaTime / dampTime;
		}
		transform.position = new Vector3(
			Mathf.Lerp(transform.position.x, target.position.x, step), 
			Mathf.Lerp(transform.position.y, target.position.y, step), 
			transform.position.z);
	}
}
