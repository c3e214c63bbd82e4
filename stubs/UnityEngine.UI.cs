//Stand-in for the Unity engine: its UI, event system and social platform interfaces.
//A UI object's rect is its position (the parent's plus its anchored one) and its size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Font font;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void Awake()
		{
			current = this;
		}

		//Active UI objects whose rect holds the point
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (GameObject obj in Engine.objects)
			{
				if (obj.transform is RectTransform rect && obj.activeInHierarchy &&
					Math.Abs(eventData.position.x - rect.position.x) <= rect.sizeDelta.x / 2f &&
					Math.Abs(eventData.position.y - rect.position.y) <= rect.sizeDelta.y / 2f)
				{
					raycastResults.Add(new RaycastResult { gameObject = obj });
				}
			}
		}
	}

	public class PointerEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem)
		{
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ShowAchievementsUI();

		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	//Imported by the game; nothing of it is used
	public class GameCenterPlatform
	{
	}
}
