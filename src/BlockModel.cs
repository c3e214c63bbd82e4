using UnityEngine;

//Block of the path
public class BlockModel : MonoBehaviour
{
	//Block place in the path and its settings
	public int position;
	public int direction;
	public bool shouldJump;
	
	//Game manager object
	public GameObject manager;
	
	//Spike and diamond on the block
	public GameObject spike;
	public GameObject diamond;

	void Start()
	{
		//Hide until the hero comes close
		if (position > GameData.blocksOffset + manager.GetComponent<GameManager>().myPos)
		{
			gameObject.SetActive(false);
		}
	}

	//Show hidden block
	public void showBlock()
	{
		gameObject.SetActive(true);
	}

	//Hero lands on the block
	void OnTriggerEnter(Collider other)
	{
		CharacterAI hero = other.GetComponent<CharacterAI>();
		
		//The hero starts on the first block, a raised spike gives nothing
		if (hero == null || !hero.isAlive || position == 0 || 
		    (spike.activeSelf && spike.GetComponent<Collider>().enabled))
		{
			return;
		}
		manager.GetComponent<GameManager>().increaseScore();
		
		//Take diamond
		if (diamond.activeSelf)
		{
			diamond.SetActive(false);
			manager.GetComponent<GameManager>().increaseDiamonds();
		}
	}
}
