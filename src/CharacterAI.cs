using UnityEngine;

//The hero
public class CharacterAI : MonoBehaviour
{
	public bool isAlive = true;
	
	//Game manager object
	public GameObject manager;

	//Die on a raised spike
	void OnTriggerEnter(Collider other)
	{
		if (isAlive && other.tag == "spike")
		{
			isAlive = false;
			GetComponent<Collider>().enabled = false;
			manager.GetComponent<GameManager>().stopGame();
			manager.GetComponent<GameManager>().handleDeath();
		}
	}
}
