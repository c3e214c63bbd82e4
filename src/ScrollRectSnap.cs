using UnityEngine;

//Scroll view of the shop characters
public class ScrollRectSnap : MonoBehaviour
{
	//Holder of the character items and the distance between them
	public RectTransform content;
	public float itemWidth = 200f;

	//Mark the active character larger
	public void checkActive()
	{
		int activeChar = PlayerPrefs.GetInt("activeChar", 1);
		for (int i = 0; i < content.childCount; i++)
		{
			float scale = 1f;
			if (i == activeChar - 1)
			{
				scale = 1.2f;
			}
			content.GetChild(i).localScale = new Vector3(scale, scale, 1f);
		}
	}

	//Scroll so that the item is in the centre
	public void moveToPos(int index)
	{
		content.anchoredPosition = new Vector2(-index * itemWidth, content.anchoredPosition.y);
	}
}
