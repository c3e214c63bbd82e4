/*
 * Creates in code the objects a loaded Unity scene would hold, wires them into a GameManager, and
 * prints what is on screen for the host's screen command. build fills GameManager's public fields
 * by name through reflection: layout entries with no matching field are skipped, while the
 * shopChar and block numbers must each match a field. The manager object stays inactive until
 * every field is set. Each UI object goes into the shared ui list in creation order, which is the
 * order print writes them, while the hero is kept apart for a line of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

//Builds the scene that Unity would load: the objects GameManager's fields point to
public static class Scene
{
	//UI objects: name, parent, then T text, A animator, P pulsate (P P two of them),
	//G tagged "gameui" (a tap on it leaves the spikes), H hidden at start
	static readonly string[] layout = {
		"menu canvas", "help canvas H", "flashBg canvas H", "gameScore canvas T G", "gameover canvas H",
		"shopPopup canvas H", "helpPopup canvas H",
		"logo1 menu", "logo2 menu", "shop menu G", "noads menu G", "iap menu G", "ach menu G",
		"leaders menu G", "sound menu G", "helpBtn menu G", "tapTo menu T P",
		"tutorialText help T", "helpText helpPopup T",
		"scoreText gameover T", "bestScore gameover T", "diamondsText gameover T", "loseDiamond gameover P",
		"loseRestart gameover G P", "loseRate gameover G P", "loseHome gameover G P", "loseAds gameover G P",
		"loseLeaders gameover G P", "loseShare gameover G P", "loseTwitter gameover G P",
		"loseFacebook gameover G P", "loseShop gameover G P P", "loseVideo gameover G P P",
		"loseUnlock gameover G P P", "loseGift gameover G P P",
		"loseHolder gameover H", "loseChar loseHolder", "loseAnim loseHolder A",
		"loseGiftHolder gameover H", "loseGiftAnim loseGiftHolder A",
		"shopBalance shopPopup T", "scrollRect shopPopup", "content scrollRect"
	};

	//Size of the contact boxes of the hero, blocks and spikes, under one block step
	static readonly Vector3 contact = new Vector3(0.1f, 0.1f, 1f);

	static List<GameObject> ui = new List<GameObject>();
	static GameObject hero;

	public static GameManager build()
	{
		new GameObject("sound manager").AddComponent<SoundManager>();
		new GameObject("event system").AddComponent<EventSystem>();
		GameObject managerObject = new GameObject("manager");
		managerObject.SetActive(false);
		GameManager manager = managerObject.AddComponent<GameManager>();

		//Screen of 720 x 1280, UI positions from its centre
		Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		// Clearing gives a second build an empty list, so print does not also list the objects of
		// an earlier build.
		ui.Clear();
		GameObject canvas = uiObject("canvas", null, 360f, 640f, 720f, 1280f);
		manager.canvas = canvas.AddComponent<Canvas>();
		objects["canvas"] = canvas;
		foreach (string line in layout)
		{
			string[] words = line.Split(' ');
			// The parent is looked up among earlier entries, so each parent must come above its
			// children in layout or be the canvas; every entry starts at its parent's centre, 100
			// by 100.
			GameObject obj = uiObject(words[0], objects[words[1]].transform, 0f, 0f, 100f, 100f);
			objects[words[0]] = obj;
			ui.Add(obj);
			// Only a T after the name and parent counts; each object gets a Text or else an Image,
			// never both, which print relies on.
			if (System.Array.IndexOf(words, "T") > 1)
			{
				obj.AddComponent<Text>();
			}
			else
			{
				obj.AddComponent<Image>();
			}
			foreach (string flag in words[2..])
			{
				if (flag == "A")
				{
					obj.AddComponent<Animator>();
				}
				if (flag == "P")
				{
					obj.AddComponent<Pulsate>();
				}
				if (flag == "G")
				{
					obj.tag = "gameui";
				}
				if (flag == "H")
				{
					obj.SetActive(false);
				}
			}
			// GetField finds only public fields; a name without one gives null and is skipped, so
			// that object serves only print and as a parent.
			typeof(GameManager).GetField(words[0])?.SetValue(manager, obj);
		}
		// The score sits 540 above the centre, near the top of the 1280 high screen.
		objects["gameScore"].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 540f);
		objects["gameScore"].GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 120f);

		//Shop characters side by side in the scroll view
		ScrollRectSnap scroll = manager.scrollRect.AddComponent<ScrollRectSnap>();
		scroll.content = objects["content"].GetComponent<RectTransform>();
		for (int i = 1; i <= GameConstants.charactersCount; i++)
		{
			// With the default itemWidth, items are 200 apart: shopChar3 sits at 400, and
			// moveToPos(2) shifts content to -400 to bring it to the centre.
			GameObject item = uiObject("shopChar" + i, scroll.content, (i - 1) * scroll.itemWidth, 0f, 100f, 100f);
			item.AddComponent<Image>();
			ui.Add(item);
			// There is no null check here, so GameManager must have a public field for every
			// number from 1 up to charactersCount.
			typeof(GameManager).GetField("shopChar" + i).SetValue(manager, item);
		}

		//Hero on the first block, blocks step 0.5 across and 0.3 up
		manager.blockSizeX = 0.5f;
		manager.blockSizeY = 0.3f;
		manager.firstBlock = new Vector3(0f, 0f, 0f);
		// One block step across and up from firstBlock: 0 + 0.5 and 0 + 0.3.
		manager.heroPos = new Vector3(0.5f, 0.3f, 0f);
		manager.cameraPos = new Vector3(0.5f, 0.3f, -10f);
		hero = new GameObject("hero");
		hero.AddComponent<SpriteRenderer>();
		hero.AddComponent<Collider>().size = contact;
		// CharacterAI reaches the GameManager through this object when the hero dies.
		hero.AddComponent<CharacterAI>().manager = managerObject;
		manager.hero = hero;
		manager.heroShadow = new GameObject("heroShadow");
		manager.heroShadow.transform.parent = hero.transform;
		hero.SetActive(false);

		GameObject camera = new GameObject("camera");
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.transform.position = manager.cameraPos;
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothCamera2D>().target = hero.transform;

		//Prefabs stay hidden, the pool spawns active clones
		for (int i = 1; i <= 5; i++)
		{
			GameObject block = prefab("block" + i, null);
			block.AddComponent<Collider>().size = contact;
			BlockModel model = block.AddComponent<BlockModel>();
			model.spike = prefab("spike", block.transform);
			// CharacterAI dies only on this tag, and BlockModel checks this collider to tell
			// whether the spike is raised.
			model.spike.tag = "spike";
			model.spike.AddComponent<Collider>().size = contact;
			model.spike.AddComponent<SpikeModel>();
			model.diamond = prefab("diamond", block.transform);
			typeof(GameManager).GetField("block" + i).SetValue(manager, block.transform);
		}
		manager.testShadow = prefab("shadow", null).transform;

		// Switched on last, once every field above is set.
		managerObject.SetActive(true);
		return manager;
	}

	static GameObject uiObject(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject obj = new GameObject(name);
		RectTransform rect = obj.AddComponent<RectTransform>();
		rect.parent = parent;
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return obj;
	}

	static GameObject prefab(string name, Transform parent)
	{
		GameObject obj = new GameObject(name);
		// Made inactive before parenting, so the spike and diamond children start with activeSelf
		// false, which BlockModel reads as no raised spike and no diamond to take.
		obj.SetActive(false);
		obj.transform.parent = parent;
		return obj;
	}

	//Active UI objects with their text or picture, and the hero
	public static void print()
	{
		foreach (GameObject obj in ui)
		{
			// activeInHierarchy also leaves out children of a hidden holder, so loseChar is not
			// listed while loseHolder is off, even when loseChar itself is active.
			if (obj.activeInHierarchy)
			{
				string line = "[screen] " + obj.name;
				if (obj.GetComponent<Text>() != null)
				{
					line += " \"" + obj.GetComponent<Text>().text + "\"";
				}
				else if (obj.GetComponent<Image>().sprite != null)
				{
					line += " " + obj.GetComponent<Image>().sprite.name;
				}
				// Scale is printed only when it is not 1, such as 1.2 for the active shop
				// character or a Pulsate mid-pulse; the 0.## format gives 1.2 and 1.15.
				if (obj.transform.localScale.x != 1f)
				{
					line += " scale " + obj.transform.localScale.x.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
				}
				System.Console.WriteLine(line);
			}
		}
		// This line needs a sprite on the hero's SpriteRenderer; the position prints with two
		// decimals, as (0.50, 0.30, 0.00).
		if (hero.activeSelf)
		{
			System.Console.WriteLine("[screen] hero at " + hero.transform.position + " " + hero.GetComponent<SpriteRenderer>().sprite.name);
		}
	}
}
