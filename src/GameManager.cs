using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using EZ_Pooling;
using Heyzap;
using Soomla.Store;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GooglePlayGames;
using Ketchapp.XPromo;



public class GameManager : MonoBehaviour
{
	//Block objects
	public Transform block1;
	public Transform block2;
	public Transform block3;
	public Transform block4;
	public Transform block5;
	
	
	//Start position of hero
	public Vector3 heroPos;
	
	//Camera position
	public Vector3 cameraPos;

	//Prev block position
	public Vector3 prevBlock;
	
	//First block position
	public Vector3 firstBlock;
	
	
	//Block X size
	public float blockSizeX;
	
	//Block X size when direction
	public float blockSizeXTurn;
	
	//Block Y size
	public float blockSizeY;
	
	//Block Y size when direction
	public float blockSizeYTurn;

	//Hero object
	public GameObject hero;

	//Game or menu status indicators
	private bool inGame = true;
	private bool canControl = true;
	
	//Field generation helpers
	private int direction;
	private int nextSpawn;
	private List<int> positions = new List<int>();
	private List<bool> jumps = new List<bool>();
	private List<bool> spikes = new List<bool>();
	private List<bool> diamonds = new List<bool>();
	public List<Transform> chunks = new List<Transform>();
	public int currentTheme = -1;
	private int numOfChunks = 40;
	public int myPos;
	private int position;

	//References to menu objects
	public GameObject menu;
	public GameObject help;
	public GameObject flashBg;
	public Canvas canvas;
	public GameObject logo1;
	public GameObject logo2;
	public GameObject shop;
	public GameObject noads;
	public GameObject ach;
	public GameObject iap;
	public GameObject leaders;
	public GameObject sound;
	public GameObject tapTo;
	public GameObject tutorialText;

	//References to lose game objects
	public GameObject loseRestart;
	public GameObject loseRate;
	public GameObject loseVideo;
	public GameObject loseHome;
	public GameObject loseShop;
	public GameObject loseAds;
	public GameObject loseLeaders;
	public GameObject loseShare;
	public GameObject loseTwitter;
	public GameObject loseDiamond;
	public GameObject loseUnlock;
	public GameObject loseChar;
	public GameObject loseHolder;
	public GameObject loseAnim;
	public GameObject loseGift;
	public GameObject loseGiftHolder;
	public GameObject loseGiftAnim;

	//Other references
	public GameObject gameScore;
	public GameObject gameover;
	public GameObject bestScore;
	public GameObject scoreText;
	public GameObject diamondsText;

	//References to shop objects
	public GameObject shopPopup;
	public GameObject shopChar1;
	public GameObject shopChar2;
	public GameObject shopChar3;
	public GameObject shopChar4;
	public GameObject shopChar5;
	public GameObject shopChar6;
	public GameObject shopChar7;
	public GameObject shopChar8;
	public GameObject shopChar9;
	public GameObject shopChar10;
	public GameObject shopChar11;
	public GameObject shopChar12;
	public GameObject shopChar13;
	public GameObject shopChar14;
	public GameObject shopChar15;
	public GameObject shopChar16;
	public GameObject shopChar17;
	public GameObject shopChar18;
	public GameObject shopChar19;
	public GameObject shopBalance;

	//References to social icons
	public GameObject loseFacebook;
	
	//References to help popup
	public GameObject helpPopup;
	public GameObject helpText;
	
	
	//References to help button
	public GameObject helpBtn;

	public GameObject heroShadow;

	public GameObject scrollRect;
	
	//Running and jumping speed
	public float runSpeed = 0.35f;
	public float jumpSpeed = 0.2f;

	private int myScore;
	private int myDiamonds;
	
	//Options for lose screen
	private bool showVideo;
	
	//Help mode
	private bool helpMode;
	private bool helpRequired;
	private MoveAction lastAction;
	public List<MoveAction> actions = new List<MoveAction>();
	private int cAction;
	private int lastSpike;

	//Can hide
	private bool canHide = true;

	//References to items for testing
	public Transform testShadow;
	
	private void Awake()
	{
		//Set device settings
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
		
		if (PlayerPrefs.GetInt("noAds", 0) == 0) 
		{
			KetchappPromo.RequestKetchappPromo();
		}
	}

	// Use this for initialization
	void Start () 
	{
		//Set custom fonts
		if (Localization.converSystemLangToCode(Application.systemLanguage) == "ru")
		{
			tapTo.GetComponent<Text>().font = Resources.Load<Font>("Fonts/Calibri Bold");
			tutorialText.GetComponent<Text>().font = Resources.Load<Font>("Fonts/Calibri Bold");
			bestScore.GetComponent<Text>().font = Resources.Load<Font>("Fonts/Calibri Bold");
			helpText.GetComponent<Text>().font = Resources.Load<Font>("Fonts/Calibri Bold");
		}
		else if (Localization.converSystemLangToCode(Application.systemLanguage) == "zh" ||
			Localization.converSystemLangToCode(Application.systemLanguage) == "jp" ||
			Localization.converSystemLangToCode(Application.systemLanguage) == "ar")
		{
			tapTo.GetComponent<Text>().font = Resources.Load<Font>("Fonts/ARIALUNI");
			tutorialText.GetComponent<Text>().font = Resources.Load<Font>("Fonts/ARIALUNI");
			bestScore.GetComponent<Text>().font = Resources.Load<Font>("Fonts/ARIALUNI");
			helpText.GetComponent<Text>().font = Resources.Load<Font>("Fonts/ARIALUNI");
		}
		tapTo.GetComponent<Text>().text = Localization.getLocalizedString("tap");
		tutorialText.GetComponent<Text>().text = Localization.getLocalizedString("help");
		helpText.GetComponent<Text>().text = Localization.getLocalizedString("help");
		
		//Initialize SOOMLA store
		if (!SoomlaStore.Initialized)
		{
			SoomlaStore.Initialize(new ShopAssets());
		}

		//Registering for IAP events
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

		//Set sound and music volume
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.setMusicVolume(1f);
			SoundManager.instance.setSoundVolume(1f);
			sound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/b_sound_on");
		}
		else
		{
			SoundManager.instance.setMusicVolume(0f);
			SoundManager.instance.setSoundVolume(0f);
			sound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/b_sound_off");
		}
		
		//Hard set init return to false
		inGame = false;
		
		//Start HeyZap initialization and video fetch
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		
		//Display ads
		StartCoroutine(updatePos());
		//Prepare menu
		prepareMenu();
		//Generate first 40 world elements
		generateStart();
		//Start menu animation coroutine
		StartCoroutine(menuAnimation());
		
		showBanner();
	}

	//Update skin on coroutine
	public void redrawCharacter(string type)
	{
		//Get active skins from storage
		int activeSkin = PlayerPrefs.GetInt("activeChar", 1);
		
		//Run redraw coroutine
		StartCoroutine(updateImage(hero, "Characters/cube_0" + activeSkin + type));
	}

	IEnumerator updateImage(GameObject obj, string name)
	{
		//Redraw the character
		obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(name);
		
		yield return 0;
	}

	IEnumerator updateImageUI(GameObject obj, string name)
	{
		//Redraw the UI
		obj.GetComponent<Image>().sprite = Resources.Load<Sprite>(name);
		
		yield return 0;
	}

	
	//Prepare menu
	void prepareMenu()
	{
		//Activate menu and hide the game score
		menu.SetActive(true);
		gameScore.SetActive(false);
		
		//Move elements off screen
		logo1.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			logo1.GetComponent<RectTransform>().anchoredPosition.x - canvas.GetComponent<RectTransform>().sizeDelta.x, 
			logo1.GetComponent<RectTransform>().anchoredPosition.y);
		logo2.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			logo2.GetComponent<RectTransform>().anchoredPosition.x - canvas.GetComponent<RectTransform>().sizeDelta.x, 
			logo2.GetComponent<RectTransform>().anchoredPosition.y);
		shop.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			shop.GetComponent<RectTransform>().anchoredPosition.x, 
			shop.GetComponent<RectTransform>().anchoredPosition.y - 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - shop.GetComponent<RectTransform>().sizeDelta.y) / 2f);
		noads.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			noads.GetComponent<RectTransform>().anchoredPosition.x, 
			noads.GetComponent<RectTransform>().anchoredPosition.y - 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - noads.GetComponent<RectTransform>().sizeDelta.y) / 2f);
		iap.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			iap.GetComponent<RectTransform>().anchoredPosition.x, 
			iap.GetComponent<RectTransform>().anchoredPosition.y - 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - iap.GetComponent<RectTransform>().sizeDelta.y) / 2f);
		ach.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			ach.GetComponent<RectTransform>().anchoredPosition.x, 
			ach.GetComponent<RectTransform>().anchoredPosition.y - 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - ach.GetComponent<RectTransform>().sizeDelta.y) / 2f);
		leaders.GetComponent<RectTransform>().anchoredPosition = new Vector2(
			leaders.GetComponent<RectTransform>().anchoredPosition.x, 
			leaders.GetComponent<RectTransform>().anchoredPosition.y - 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - leaders.GetComponent<RectTransform>().sizeDelta.y) / 2f);
		sound.transform.localScale = new Vector3(0f, 0f, 0f);
		helpBtn.transform.localScale = new Vector3(0f, 0f, 0f);
		tapTo.SetActive(false);
	}

	//Menu animation coroutine
	IEnumerator menuAnimation()
	{
		//Play menu music
		SoundManager.instance.playMusic("Sounds/Menu_Music");
		
		yield return new WaitForSeconds(0.1f);

		//Play sound 
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Menu Screen");
		}

		//Move forward elements
		float scaleTime = 0.25f;
		LeanTween.moveLocal(logo1, new Vector2(
			logo1.GetComponent<RectTransform>().anchoredPosition.x + canvas.GetComponent<RectTransform>().sizeDelta.x, 
			logo1.GetComponent<RectTransform>().anchoredPosition.y), 0.4f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.4f);
		LeanTween.moveLocal(logo2, new Vector2(
			logo2.GetComponent<RectTransform>().anchoredPosition.x + canvas.GetComponent<RectTransform>().sizeDelta.x, 
			logo2.GetComponent<RectTransform>().anchoredPosition.y), 0.4f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.4f);
		LeanTween.moveLocal(shop, new Vector2(
			shop.GetComponent<RectTransform>().anchoredPosition.x, 
			shop.GetComponent<RectTransform>().anchoredPosition.y + 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - shop.GetComponent<RectTransform>().sizeDelta.y) / 2f), 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.1f);
		LeanTween.moveLocal(noads, new Vector2(
			noads.GetComponent<RectTransform>().anchoredPosition.x, 
			noads.GetComponent<RectTransform>().anchoredPosition.y + 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - noads.GetComponent<RectTransform>().sizeDelta.y) / 2f), 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.1f);
		LeanTween.moveLocal(iap, new Vector2(
			iap.GetComponent<RectTransform>().anchoredPosition.x, 
			iap.GetComponent<RectTransform>().anchoredPosition.y + 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - iap.GetComponent<RectTransform>().sizeDelta.y) / 2f), 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.1f);
		LeanTween.moveLocal(ach, new Vector2(
			ach.GetComponent<RectTransform>().anchoredPosition.x, 
			ach.GetComponent<RectTransform>().anchoredPosition.y + 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - ach.GetComponent<RectTransform>().sizeDelta.y) / 2f), 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.1f);
		LeanTween.moveLocal(leaders, new Vector2(
			leaders.GetComponent<RectTransform>().anchoredPosition.x, 
			leaders.GetComponent<RectTransform>().anchoredPosition.y + 
			(canvas.GetComponent<RectTransform>().sizeDelta.y - leaders.GetComponent<RectTransform>().sizeDelta.y) / 2f), 0.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.5f);
		tapTo.SetActive(true);
		tapTo.GetComponent<Pulsate>().playAnimEndless();
		LeanTween.scale(sound, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(helpBtn, new Vector3(1f, 1f, 1f), scaleTime);
		
		yield return new WaitForSeconds(scaleTime);

		//Authenticate on Google Play 
		if (GameData.firstLaunch) 
		{
            GameData.firstLaunch = false;
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool authenticated) =>{});
			
        }
	}


	//Prepare lose menu
	void prepareLose()
	{
		//Scale buttons to zero
		loseRestart.transform.localScale = new Vector3(0f, 0f, 0f);
		loseRate.transform.localScale = new Vector3(0f, 0f, 0f);
		loseVideo.transform.localScale = new Vector3(0f, 0f, 0f);
		loseUnlock.transform.localScale = new Vector3(0f, 0f, 0f);
		loseGift.transform.localScale = new Vector3(0f, 0f, 0f);
		loseHome.transform.localScale = new Vector3(0f, 0f, 0f);
		loseShop.transform.localScale = new Vector3(0f, 0f, 0f);
		loseFacebook.transform.localScale = new Vector3(0f, 0f, 0f);
		loseAds.transform.localScale = new Vector3(0f, 0f, 0f);
		loseLeaders.transform.localScale = new Vector3(0f, 0f, 0f);
		loseShare.transform.localScale = new Vector3(0f, 0f, 0f);
		loseTwitter.transform.localScale = new Vector3(0f, 0f, 0f);
	}
	
	
	//Play lose menu coroutine
	IEnumerator playLose() 
	{
		//Scale buttons to zero
		prepareLose();
		
		//Show fullscreen banner
		showFullscreen();
		
		//Hide score and show lose screen
		gameScore.SetActive(false);
		flashBg.SetActive(false);
		gameover.SetActive(true);
		loseUnlock.SetActive(false);
		loseVideo.SetActive(false);
		loseGift.SetActive(false);
		loseHolder.SetActive(false);
		loseGiftHolder.SetActive(false);
		
		//Save result for Google Play
		if (myScore > 0)
		{
			checkAchievments();
			if (Social.localUser.authenticated)
			{
				Social.ReportScore(myScore, GameConstants.gPlayLeaderboard, (bool success) => {});
			}
		}
		
		//Update score and best score counters
		scoreText.GetComponent<Text>().text = "" + myScore;
		bestScore.GetComponent<Text>().text = Localization.getLocalizedString("best") + ": " + 
		                                      PlayerPrefs.GetInt("bestScore", 0);
		diamondsText.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);

		// inGame is cleared before the world is destroyed so touches in Update stop acting on
		// spikes that are being removed.
		inGame = false;
		clearWorld();
		gameover.GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
		
		yield return new WaitForSeconds(0.05f);
		
		StartCoroutine(loseAnimation());
	}
	
	//Lose animation coroutine
	IEnumerator loseAnimation()
	{
		//Play lose sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Lose Screen");
		}
		
		//Buttons animation time
		float scaleTime = 0.35f;
		
		//Check if user has 100 diamonds
		int gameDiamonds = PlayerPrefs.GetInt("diamonds", 0);
		
		//Check if user unlock new character
		bool newChar = false;
		
		//Clear video mode value
		showVideo = false;
		
		//Check if user get gift
		bool showGift = false;
		
		//Get characters and games count
		int totalChars = PlayerPrefs.GetInt("totalChars", 1);
		int totalGames = PlayerPrefs.GetInt("totalGames", 0);
		
		//Increase game counter
		totalGames++;
		PlayerPrefs.SetInt("totalGames", totalGames);
		PlayerPrefs.Save();
		
		//Check for gift
		if (totalGames == 2 || totalGames == 6 || totalGames % 15 == 0)
		{
			showGift = true;
		}
		
		int videoNum = PlayerPrefs.GetInt("videoNum", 0);
		videoNum++;
		// The counter resets to 0 after every fifth game, so a video offer comes up at most once
		// per five losses; the count is saved even when no video is available.
		if (videoNum % 5 == 0)
		{
			videoNum = 0;
			
			showVideo = true;
		}
		PlayerPrefs.SetInt("videoNum", videoNum);
		PlayerPrefs.Save();
		
		//If player has enough diamonds
		//But not when video is shown
		if (gameDiamonds >= 100 && totalChars != GameConstants.charactersCount && !showVideo)
		{
			loseUnlock.SetActive(true);
			newChar = true;
		} 
		else 
		{
			//If heyzap loaded properly
			//And is the right time
			//Show video
			if (HZIncentivizedAd.IsAvailable() && showVideo && !showGift) 
			{
				loseVideo.SetActive(true);
			} 
			else 
			{
				loseVideo.SetActive(false);
			}
		}
		
		//Check if gift is needed
		if (showGift)
		{
			loseGift.SetActive(true);
		}
		
		//Run buttons animation
		LeanTween.scale(loseRestart, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseRate, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseVideo, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseUnlock, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseGift, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseHome, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseShop, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseAds, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseLeaders, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseShare, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseTwitter, new Vector3(1f, 1f, 1f), scaleTime);
		LeanTween.scale(loseFacebook, new Vector3(1f, 1f, 1f), scaleTime);
		
		yield return new WaitForSeconds(scaleTime);
		
		//Pulse buttons
		loseRestart.GetComponent<Pulsate>().playAnim();
		loseRate.GetComponent<Pulsate>().playAnim();
		if (newChar)
		{
			loseUnlock.GetComponents<Pulsate>()[0].playAnim();
		}
		else 
		{
			if (!showGift)
			{
				loseVideo.GetComponents<Pulsate>()[0].playAnim();
			}
			else 
			{
				loseGift.GetComponents<Pulsate>()[0].playAnim();
			}
		}
		
		loseHome.GetComponent<Pulsate>().playAnim();
		loseShop.GetComponents<Pulsate>()[0].playAnim();
		loseShop.GetComponents<Pulsate>()[1].StopAllCoroutines();
		loseAds.GetComponent<Pulsate>().playAnim();
		loseLeaders.GetComponent<Pulsate>().playAnim();
		loseShare.GetComponent<Pulsate>().playAnim();
		loseFacebook.GetComponent<Pulsate>().playAnim();
		loseTwitter.GetComponent<Pulsate>().playAnim();
		
		yield return new WaitForSeconds(0.6f);
		
		//Start additional pulse delays
		if (newChar)
		{
			loseUnlock.GetComponents<Pulsate>()[1].playWithDelay();
		}
		else 
		{
			if (!showGift)
			{
				loseVideo.GetComponents<Pulsate>()[1].playWithDelay();
			}
			else 
			{
				loseGift.GetComponents<Pulsate>()[1].playWithDelay();
			}
		}
	}
	
	
	//Show fullscreen ad banner
	public void showFullscreen()
	{
		//Check if we have ads
		if (PlayerPrefs.GetInt("noAds", 0) == 0) 
		{
			//Get play num
			int fullPlayNum = PlayerPrefs.GetInt("playNum", 0);
			
			//Increase full banner value
			fullPlayNum++;
			
			//If value larger than allowed
			if (fullPlayNum % 6 == 0) 
			{
				fullPlayNum = 0;

				//Show full banner
				HZInterstitialAd.Show();
			}
			
			//Save result
			PlayerPrefs.SetInt("playNum", fullPlayNum);
			PlayerPrefs.Save();
		}
	}


	//Handle reward for gift
	public void takeGift()
	{
		//Play gift sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Shop Buy");
		}
		
		//Hide gift button and play animation
		loseGift.SetActive(false);
		loseGiftHolder.SetActive(true);
		loseGiftAnim.GetComponent<Animator>().SetTrigger("loseChar");
		
		//Update diamonds count
		int totalDiamonds = PlayerPrefs.GetInt("diamonds", 0);
		totalDiamonds += 10;
		PlayerPrefs.SetInt("diamonds", totalDiamonds);
		PlayerPrefs.Save();
		
		diamondsText.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);

		//Play animation
		loseDiamond.GetComponent<Pulsate>().playAnim();
	}

	//Unlock random character
	public void unlockChar()
	{
		//Get new random character
		int charNum = UnityEngine.Random.Range(2, GameConstants.charactersCount + 1);

		//If random char was not unlocked really
		if (PlayerPrefs.GetInt("char" + charNum + "unlocked", 0) != 1)
		{
			//Hide unlock button
			loseUnlock.SetActive(false);

			//Decrease user diamonds by 100
			int totalDiamonds = PlayerPrefs.GetInt("diamonds", 0);
			// Subtracts without checking the balance; callers show the unlock button only when
			// diamonds >= 100.
			totalDiamonds -= 100;

			//Update balance
			if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
			{
				SoundManager.instance.playSound("Sounds/Shop Buy");
			}
			PlayerPrefs.SetInt("diamonds", totalDiamonds);
			PlayerPrefs.SetInt("char" + charNum + "unlocked", 1);
			PlayerPrefs.SetInt("activeChar", charNum);
			PlayerPrefs.Save();
			shopBalance.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);

			// Update new character
			redrawCharacter("a");
			checkChars();
			checkChar();

			//Increase chars count
			int totalChars = PlayerPrefs.GetInt("totalChars", 1);
			totalChars++;
			PlayerPrefs.SetInt("totalChars", totalChars);
			PlayerPrefs.Save();

			//Update image and start unlock animation
			StartCoroutine(updateImageUI(loseChar, "Shop/cube_0" + charNum));
			loseHolder.SetActive(true);
			StartCoroutine(unlockAnim());

			//Update game balance
			diamondsText.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);
		} 
		else 
		{
			//Retry
			unlockChar();
		}
	}

	IEnumerator unlockAnim()
	{
		//Update scale to 0
		loseChar.transform.localScale = new Vector3(0f, 0f, 0f);

		//Scale up element
		LeanTween.scale(loseChar, new Vector3(1f, 1f, 1f), 0.25f);

		//Run unlock animation
		loseAnim.GetComponent<Animator>().SetTrigger("loseChar");
		
		yield return new WaitForSeconds(0.25f);
	}
	

	//Handle restart click in lose game
	public void restartGame()
	{
		playClick();

		//Run restart
		StartCoroutine(hideLose());
	}
	
	//Handle click on main menu in lose game
	public void backToMenu()
	{
		playClick();
		
		//Run back to menu
		StartCoroutine(hideLoseMenu());
	}
	
	//Hide lose menu and restart gameplay
	IEnumerator hideLose()
	{
		//Hide lose box with effect
		StartCoroutine(FadeOutCR(gameover, 0.25f));
		gameover.SetActive(false);
		flashBg.SetActive(true);
		StartCoroutine(FadeInCR(flashBg, 0.25f));

		yield return new WaitForSeconds(0.25f);

		//Show score
		gameScore.SetActive(true);
		
		//Generate world
		generateStart();
		
		//Hide flash effect
		StartCoroutine(FadeOutCR(flashBg, 0.25f));
		
		yield return new WaitForSeconds(0.25f);
		
		//Hide flash and enable control
		flashBg.SetActive(false);
		inGame = true;
		gameScore.SetActive(true);
		
		//Start moving hero
		startMove();
	}

	IEnumerator runGame()
	{
		//Display hero
		hero.SetActive(true);
		
        //Flash screen effect
		StartCoroutine(playMenuFlash());

		yield return new WaitForSeconds(0.25f);
		
		//Hide menu, show score
		menu.SetActive(false);
		gameScore.SetActive(true);
		
		yield return new WaitForSeconds(0.1f);
		
		//Run first play mode
		int firstPlay = PlayerPrefs.GetInt("firstPlay", 1);
		if (firstPlay == 1) 
		{
			helpRequired = true;
			helpPopup.SetActive(true);
		} 
		else 
		{
			helpRequired = false;
			inGame = true;
			startMove();
		}
	}
	
	//Handle start button click
	public void startGame()
	{
		//If not in game
		if (tapTo.activeInHierarchy && !inGame) 
		{
			playClick();
			
			//Hide tap label so a second tap starts no second run
			tapTo.SetActive(false);
			
			//Start playing
			SoundManager.instance.playMusic("Sounds/Game_Music");
			
			//Start game
			StartCoroutine(runGame());
		}
	}

	//Start from help popup
	public void startFromHelp()
	{
	}

	//Handle tutorial screen or popup tap
	public void hideHelpTut()
	{
		helpMode = false;
		PlayerPrefs.SetInt("firstPlay", 0);
		PlayerPrefs.Save();
		help.SetActive(false);
		helpRequired = false;
		
		//Start moving hero again
		LeanTween.resume(hero);
	}

	IEnumerator playMenuFlash()
	{
		//Flash white screen
		flashBg.SetActive(true);
		StartCoroutine(FadeInCR(flashBg, 0.25f));
		
		yield return new WaitForSeconds(0.25f);
		
		//Flash hide white screen
		StartCoroutine(FadeOutCR(flashBg, 0.25f));
		
		yield return new WaitForSeconds(0.25f);
		
		//Disable flash screen
		flashBg.SetActive(false);
	}
	
	IEnumerator updatePos()
	{
		// Waits one frame before reading the camera position; z is forced to -10 so the camera
		// stays in front of the 2D scene.
		yield return new WaitForSeconds(0f);
		
		//Get initial camera position
		cameraPos = Camera.main.transform.position;
		cameraPos = new Vector3(cameraPos.x, cameraPos.y, -10f);
	}

	//Update game state
	void Update ()
	{
		// Touches on objects tagged "gameui" are ignored so that tapping buttons during play does
		// not pull back spikes.
		if (Input.touchCount > 0 && inGame && canControl) 
		{
			for (int i = 0; i < Input.touchCount; ++i) 
			{
				if (!pointIsOverButton(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y)) 
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began && !helpRequired) 
					{
						//Hide spikes
						hideSpikes();
					}
				}
			}
		}
		
		//Android back button processing
		if (Input.GetKey(KeyCode.Escape) && menu.activeInHierarchy )
		{
			//Quit android app
			Application.Quit();
		}
	}

	//Start help coroutine
	IEnumerator startHelp()
	{
		yield return new WaitForSeconds(0.025f);
		LeanTween.pause(hero);
		help.SetActive(true);
	}

	//Check if user click over UI
	private static readonly List<RaycastResult> tempRaycastResults = new List<RaycastResult>();

	public bool pointIsOverButton(float x, float y)
	{
		//Check if user click over UI
		PointerEventData ped = new PointerEventData(EventSystem.current);
		ped.position = new Vector2(x, y);
		tempRaycastResults.Clear();
		EventSystem.current.RaycastAll(ped, tempRaycastResults);
		
		for (int i = 0; i < tempRaycastResults.Count; i++)
		{
			if (tempRaycastResults[i].gameObject.tag == "gameui")
			{
				return true;
			}
		}
		
		return false;
	}

	//Start new move action
	public void startMove()
	{
		//Start new action
		StartCoroutine("heroMove");
	}

	//Hero movement actions
	IEnumerator heroMove()
	{
		//Get next hero move action
		MoveAction action = actions[cAction];
		
		//If block go forward
		if (action.type == "moveForward") 
		{
			//Show shadow
			heroShadow.SetActive(true);
				
			// The tween for the whole run lasts runSpeed * blocks, and the loop below steps myPos
			// once per runSpeed, so position reveals stay in step with the movement. Example:
			// blocks = 3 at 0.35 s gives a 1.05 s tween and three reveals.
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x + blockSizeX * action.blocks, 
				hero.transform.localPosition.y + blockSizeY * action.blocks, 
				hero.transform.localPosition.z),
				runSpeed * action.blocks).setOnComplete(nextAction);
			
			// checkPos may change runSpeed inside this loop, so later waits can be shorter than
			// the span the tween was started with.
			for (int i = 0; i < action.blocks; i++)
			{
				yield return new WaitForSeconds(runSpeed);
				myPos++;
				revealObject(GameData.blocksOffset + myPos);
				checkPos();
			}
		} 
		
		//If In jump mode
		if (action.type == "jumpForward") 
		{
			StartCoroutine(disableShadow());
				
			StartCoroutine("playJumpSound");
				
			// A jump is two tweens of jumpSpeed each: up by 2.5 block heights, then down 0.5, for
			// a net rise of 2 heights and one horizontal block, which matches the blockSizeY
			// jumpMod added in generateChunk.
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x + blockSizeX / 2f, 
				hero.transform.localPosition.y + blockSizeY * 2.5f, 
				hero.transform.localPosition.z), jumpSpeed);
			
			yield return new WaitForSeconds(jumpSpeed);
			
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x + blockSizeX / 2f, 
				hero.transform.localPosition.y - blockSizeY * 0.5f, 
				hero.transform.localPosition.z), jumpSpeed).setOnComplete(nextAction);
			
			yield return new WaitForSeconds(jumpSpeed);
			
			myPos += 1;
			revealObject(GameData.blocksOffset + myPos);
			checkPos();
		} 
		
		//If move to left
		if (action.type == "moveLeft") 
		{
			heroShadow.SetActive(true);
				
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x - blockSizeX * action.blocks, 
				hero.transform.localPosition.y + blockSizeY * action.blocks, 
				hero.transform.localPosition.z), runSpeed * action.blocks).setOnComplete(nextAction);
			for (int i = 0; i < action.blocks; i++)
			{
				yield return new WaitForSeconds(runSpeed);
				myPos++;
				revealObject(GameData.blocksOffset + myPos);
				checkPos();
			}
		}
		
		//If jump to left
		if (action.type == "jumpLeft") 
		{
			StartCoroutine(disableShadow());
				
			StartCoroutine("playJumpSound");
				
			// The left jump uses 2.25 up and 0.25 down, also a net rise of 2 block heights.
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x - blockSizeX / 2f, 
				hero.transform.localPosition.y + blockSizeY * 2.25f, 
				hero.transform.localPosition.z), jumpSpeed);
			
			yield return new WaitForSeconds(jumpSpeed);
			
			LeanTween.moveLocal(hero, new Vector3(
				hero.transform.localPosition.x - blockSizeX / 2f, 
				hero.transform.localPosition.y - blockSizeY * 0.25f, 
				hero.transform.localPosition.z), jumpSpeed).setOnComplete(nextAction);
			
			yield return new WaitForSeconds(jumpSpeed);
			
			myPos += 1;
			revealObject(GameData.blocksOffset + myPos);
			checkPos();
		}
	}

	IEnumerator playJumpSound()
	{
		yield return new WaitForSeconds(0.1f);
		
		//Play jump sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			//Does nothing
		}
	}

	//Run character jump animation
	public void jumpAnim(float time)
	{
		//Create a bg object on hero position
		Vector3 jumpPos = new Vector3(
			hero.transform.localPosition.x, 
			hero.transform.localPosition.y - 0.209f, 
			hero.transform.localPosition.z);

		Transform jumpTest = EZ_PoolManager.Spawn(testShadow, jumpPos, Quaternion.identity);
		jumpTest.localScale = new Vector3(1f, 1f, 1f);

		//Remove the bg object after time
		StartCoroutine(disableJump(jumpTest.gameObject, time));
	}

	//Remove bg for jump effect
	IEnumerator disableJump(GameObject obj, float time)
	{
		// Destroys the object 0.05 s before the given time; a time under 0.05 s gives a negative
		// wait, which Unity treats as the next frame.
		yield return new WaitForSeconds(time - 0.05f);
		Destroy(obj);
	}

	//Disable hero shadow
	IEnumerator disableShadow()
	{
		yield return new WaitForSeconds(0f);
		heroShadow.SetActive(false);
	}

	//Check user pos to increase game speed 
	public void checkPos()
	{
		// Thresholds are checked from lowest to highest and the later ones overwrite the earlier,
		// so the highest one reached wins. Example: at myPos 40, runSpeed ends at 0.275.
		if (myPos >= 15)
		{
			runSpeed = 0.325f;
			jumpSpeed = 0.2f;
		}
		
		if (myPos >= 25) 
		{
			runSpeed = 0.3f;
			jumpSpeed = 0.175f;
		}
		
		if (myPos >= 35) 
		{
			runSpeed = 0.275f;
			jumpSpeed = 0.175f;
		}
		
		if (myPos >= 50) 
		{
			runSpeed = 0.25f;
			jumpSpeed = 0.15f;
		}

		// Reads positions[myPos + 1], so the generated list must always run at least one block
		// ahead of the hero; chunks are regenerated in checkUnused as the hero advances, which
		// keeps that lead while numOfChunks (40) is well above the dead zone.
		if (positions[myPos + 1] != positions[myPos]) 
		{
			int activeSkin = PlayerPrefs.GetInt("activeChar", 1);
			// These skins keep one sprite for both directions; the others switch to an "a" or "b"
			// sprite when the next block turns.
			if (activeSkin != 1 &&
			    activeSkin != 2 &&
			    activeSkin != 10 &&
			    activeSkin != 13)
			{
				if (positions[myPos + 1] == 0) 
				{
					redrawCharacter("a");
				} 
				else 
				{
					redrawCharacter("b");
				}
			}
		}
	}
	
	//Run new animation
	public void nextAction()
	{
		// Called by the LeanTween completion of each move, so the action list is walked one entry
		// per finished tween; actions must exist ahead of cAction, which generateChunk's
		// regeneration provides.
		cAction++;
		// Started by name so stopGame can end it with StopCoroutine("heroMove").
		StartCoroutine("heroMove");
	}

	//Run single move forward action
	public void nextStep()
	{
		myPos++;
		revealObject(GameData.blocksOffset + myPos);
		StartCoroutine("heroMove");
	}

	//Create new playground element
	public Transform generateChunk()
	{
		//Store variables
		Transform obj = null;
		Vector3 blockPos = new Vector3(0f, 0f, 0f);
		
		//Random helpers
		int blockSettings = UnityEngine.Random.Range(0, 3);
		int diamondSettings = UnityEngine.Random.Range(0, 6);
		float jumpMod = 0f;
		bool shouldJump = false;
		
		//Check if should jump for this block
		if (blockSettings == 1 && position != 0 && position != 1 && position != 2 && position != 3) 
		{
			// Prevents a fourth jump in a row: when the three previous blocks were all jump
			// blocks, this block is laid flat even if blockSettings picked a jump. The position !=
			// 0..3 guard above keeps position - 3 from going negative.
			if (!(position >= 2 && jumps[position - 1] && jumps[position - 2] && jumps[position - 3])) 
			{
				//Jump block
				jumpMod = blockSizeY;
				shouldJump = true;
			}
		}
		
		//Calculate position for this block
		if (direction == 0) 
		{
			blockPos = new Vector3(
				prevBlock.x + blockSizeX, 
				prevBlock.y + blockSizeY + jumpMod, 
				prevBlock.z);
		} 
		else if (direction == 1) 
		{
			blockPos = new Vector3(
				prevBlock.x - blockSizeX, 
				prevBlock.y + blockSizeY + jumpMod, 
				prevBlock.z);
		}
		
		//Save move action
		if (position == 0 ||
			lastAction.direction != direction || 
		    jumps[position - 1] ||
			shouldJump) 
		{
			lastAction = new MoveAction();
			if (direction == 0) 
			{
				if (!shouldJump) 
				{
					lastAction.type = "moveForward";
				} 
				else 
				{
					lastAction.type = "jumpForward";
				}
			} 
			else 
			{
				if (!shouldJump) 
				{
					lastAction.type = "moveLeft";
				} 
				else 
				{
					lastAction.type = "jumpLeft";
				}
			}
			lastAction.direction = direction;
			lastAction.blocks = 0;
			actions.Add(lastAction);
		}
		
		//Create block
		int blockType = UnityEngine.Random.Range(0, 4);
		// Themes are 1-5; any other value leaves obj null and the BlockModel lookups below fail.
		if (currentTheme == 1) 
		{
			obj = EZ_PoolManager.Spawn(block1, blockPos, Quaternion.identity);
		} 
		else if (currentTheme == 2) 
		{
			obj = EZ_PoolManager.Spawn(block2, blockPos, Quaternion.identity);
		}
		if (currentTheme == 3) 
		{
			obj = EZ_PoolManager.Spawn(block3, blockPos, Quaternion.identity);
		}
		if (currentTheme == 4) 
		{
			obj = EZ_PoolManager.Spawn(block4, blockPos, Quaternion.identity);
		}
		if (currentTheme == 5) 
		{
			obj = EZ_PoolManager.Spawn(block5, blockPos, Quaternion.identity);
		}
		
		//Set initial block settings
		obj.GetComponent<BlockModel>().position = position;
		obj.GetComponent<BlockModel>().direction = direction;
		obj.GetComponent<BlockModel>().shouldJump = shouldJump;
		obj.GetComponent<BlockModel>().manager = gameObject;

		//Chenge blocks count for move action
		if (position != 0)
		{
			lastAction.blocks++;
		}
		
		//Check if need to add spikes on first run
		if (position != 0 && position != 1 && position != 2 && position != 3 && !spikes[position - 1] && 
			(blockType == 0 || blockType == 1 || blockType == 2 || position - lastSpike >= 5) && 
			!jumps[position - 1]) 
		{
			obj.GetComponent<BlockModel>().spike.SetActive(true);

			//Change object tag name
			obj.tag = "spikeblock";

			//Save spikes properties
			spikes.Add(true);
			lastSpike = position;
		} 
		else 
		{
			//Another check if for help popup
			if (position == 3 && helpRequired) 
			{
				obj.GetComponent<BlockModel>().spike.SetActive(true);

				//Change object tag name
				obj.tag = "spikeblock";
				
				//Save spikes properties
				spikes.Add(true);
				lastSpike = position;
			} 
			else 
			{
				//Save no spikes result
				spikes.Add(false);
			}
		}
		
		//Check for spikes and add diamonds if necessary
		if (diamondSettings == 4 &&
		    !spikes[position] &&
		    position != 0 && position != 1 && position != 2 && position != 3 &&
		    !diamonds[position - 1])
		{
			obj.GetComponent<BlockModel>().diamond.SetActive(true);
			diamonds.Add(true);
		} 
		else 
		{
			diamonds.Add(false);
		}

		//Select position
		int directionType = UnityEngine.Random.Range(0, 3);
		
		//Store results
		jumps.Add(shouldJump);
		positions.Add(direction);
		
		//Save prev block for position computation
		prevBlock = obj.transform.position;
		
		//Update positions
		if (position == nextSpawn) 
		{
			// Example: a flip at position 10 with a roll of 5 schedules the next flip at position
			// 15.
			nextSpawn = position + UnityEngine.Random.Range(3, 13);
			updateDirection();
		}
		
		//Increase new block position
		position++;
		
		//Return new object
		return obj;
	}

	//Reveal new blocks
	public void revealObject(int pos)
	{
		// Only the first chunk with this position is shown, and checkUnused runs only when one is
		// found.
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].GetComponent<BlockModel>().position == pos)
			{
				chunks[i].GetComponent<BlockModel>().showBlock();
				
				//Remove unused chunks
				checkUnused();
				break;
			}
		}
	}

	//Generate random map theme
	public void generateTheme()
	{
		// Rerolls until the theme differs from the current one, so consecutive runs never share a
		// theme; with five themes the expected number of tries is 1.25.
		int themeId = UnityEngine.Random.Range(1, 6);
		if (themeId == currentTheme) 
		{
			generateTheme();
		} 
		else 
		{
			currentTheme = themeId;
		}
	}

	//Prepare initial game environment
	public void generateStart()
	{
		//Start video fetch coroutine
		StartCoroutine(fetchVideo());
		
		//Reset game speeds
		runSpeed = 0.35f;
		jumpSpeed = 0.2f;
		lastSpike = 0;
		
		//Select random theme
		if (currentTheme == -1)
		{
			currentTheme = 1;
		} 
		else 
		{
			generateTheme();
		}
		
		//Disable camera follow
		Camera.main.GetComponent<SmoothCamera2D>().dampTime = 0f;
		
		//Reset camera pos
		Camera.main.transform.position = cameraPos;
		
		//Reset hero position and state
		hero.transform.localPosition = heroPos;
		hero.transform.localScale = new Vector3(1f, 1f, 1f);
		hero.GetComponent<CharacterAI>().isAlive = true;
		
		//Reset skin
		redrawCharacter("a");
		
		//Reset all counters
		myPos = 0;
		// The lists, counters and position must all be reset before the chunk loop, because
		// generateChunk indexes the lists by position and builds each block from prevBlock.
		prevBlock = firstBlock;
		direction = 0;
		nextSpawn = 10;
		position = 0;
		
		//Clear old values
		positions.Clear();
		jumps.Clear();
		spikes.Clear();
		actions.Clear();
		diamonds.Clear();
		
		cAction = 0;
		
		//Create new world
		for (int i = 0; i < numOfChunks; i++)
		{
			Transform obj = generateChunk();

			//Save object
			chunks.Add(obj);
		}
		
		//Clear score
		myScore = 0;
		myDiamonds = 0;
		gameScore.GetComponent<Text>().text = "" + myScore;
		
		//Enable camera after delay
		StartCoroutine(enableCameraFollow());
		
		//Show shadow
		heroShadow.SetActive(true);
	}

	IEnumerator fetchVideo()
	{
		//Fetch video and interstitial ad
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();

		yield return null;
	}

	//Increase player score after block move
	public void increaseScore()
	{
		myScore++;
		gameScore.GetComponent<Text>().text = "" + myScore;
	}

	//Increase player diamonds after hero take diamond
	public void increaseDiamonds()
	{
		//Play sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Diamond");
		}
		
		//Update balance
		int totalDiamonds = PlayerPrefs.GetInt("diamonds", 0);
		totalDiamonds++;
		PlayerPrefs.SetInt("diamonds", totalDiamonds);
		
		PlayerPrefs.Save();
		
		myDiamonds++;
	}

	//Hide lose popup and return to menu
	IEnumerator hideLoseMenu()
	{
		//Hide game over popup
		StartCoroutine(FadeOutCR(gameover, 0.25f));
		gameover.SetActive(false);
		flashBg.SetActive(true);
		StartCoroutine(FadeInCR(flashBg, 0.25f));
		
		yield return new WaitForSeconds(0.25f);

		//Generate world items
		generateStart();
		
		//Update and show menu
		prepareMenu();
		
		//Hide show flash effect
		StartCoroutine(FadeOutCR(flashBg, 0.25f));
		
		yield return new WaitForSeconds(0.25f);
		
		flashBg.SetActive(false);
		
		//Run menu animation after delay
		StartCoroutine(menuAnimation());
	}

	//Enable camera follow after time coroutine
	IEnumerator enableCameraFollow()
	{
		yield return new WaitForSeconds(0.1f);
		
		Camera.main.GetComponent<SmoothCamera2D>().dampTime = 0.25f;
	}

	//Remove unused objects
	public void checkUnused()
	{
		for (int i = 0; i < chunks.Count; i++) 
		{
			// Removing at index i inside a forward loop shifts the next chunk into slot i, so that
			// chunk is not examined on this pass; addChunk appends at the end, so Count stays the
			// same after each removal.
			if (myPos - chunks[i].GetComponent<BlockModel>().position >= GameData.deadZone) 
			{
				//Destroy unused chunk
				Destroy(chunks[i].gameObject);
				
				//Remove it from array
				chunks.RemoveAt(i);
				
				//Add new chunk
				addChunk();
			}
		}
	}

	//Add new chunk
	public void addChunk()
	{
		//Create new chunk
		Transform obj = generateChunk();

		//Save it for removing
		chunks.Add(obj);
	}

	//Update block generation direction
	public void updateDirection()
	{
		// Only two directions exist, so retrying until the value differs just flips 0 and 1; the
		// recursion ends after an expected two calls.
		int newDirection = UnityEngine.Random.Range(0, 2);
		
		//Regenerate new value if the same was selected
		if (direction == newDirection) 
		{
			updateDirection();
		} 
		else 
		{
			//Update direction
			direction = newDirection;
		}
	}
	
	//Hide spikes
	public void hideSpikes()
	{
		// canHide stays false for 0.45 s after a tap, so rapid taps within that window do nothing.
		if (canHide && hero.GetComponent<CharacterAI>().isAlive)
		{
			//Play sound
			if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
			{
				SoundManager.instance.playSound("Sounds/Spike Hide");
			}

			//find spikes in level and hide
			GameObject[] spikesList = GameObject.FindGameObjectsWithTag("spike");
			for (int i = 0; i < spikesList.Length; i++) 
			{
				spikesList[i].GetComponent<SpikeModel>().hideSpike();
			}
			
			canHide = false;
			
			StartCoroutine(waitForMoreHide());
		}
	}

	//Show new hidden spike coroutine
	IEnumerator waitForMoreHide()
	{
		yield return new WaitForSeconds(0.45f);

		canHide = true;
		
		//Play sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Spike Appear");
		}
	}

	//Stop game
	public void stopGame()
	{
		LeanTween.cancel(hero);
		// A coroutine started by name can only be stopped by name, so heroMove must keep being
		// started by string.
		StopCoroutine("heroMove");
	}

	//Handle hero death
	public void handleDeath()
	{
		//Save best score
		int currentBestScore = PlayerPrefs.GetInt("bestScore", 0);
		if (myScore > currentBestScore) 
		{
			PlayerPrefs.SetInt("bestScore", myScore);
			PlayerPrefs.Save();
		}
		
		// The collider is enabled again for the next run.
		hero.GetComponent<Collider>().enabled = true;

		StartCoroutine(playLose());
	}

	//Clear the game world after hero die
	public void clearWorld()
	{
		//Remove all used chunks
		for (int i = 0; i < chunks.Count; i++)
		{
			Destroy(chunks[i].gameObject);
		}
		chunks.Clear();
	}

	//Fade out element coroutine
	IEnumerator FadeOutCR(GameObject obj, float duration)
	{
		//Get current time
		float currentTime = 0.0f;

		//Fade till duration limit
		while (currentTime < duration)
		{
			float alpha = Mathf.Lerp(1f, 0f, currentTime / duration);
			obj.GetComponent<Image>().color = new Color(
				obj.GetComponent<Image>().color.r, 
				obj.GetComponent<Image>().color.g, 
				obj.GetComponent<Image>().color.b, 
				alpha);
			currentTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	//Fade out block coroutine
	IEnumerator FadeOutBlock(GameObject obj, float duration)
	{
		//Get current time
		float currentTime = 0.0f;

		//Fade till duration limit
		while (currentTime < duration)
		{
			float alpha = Mathf.Lerp(1f, 0f, currentTime / duration);
			obj.GetComponent<SpriteRenderer>().color = new Color(
				obj.GetComponent<SpriteRenderer>().color.r, 
				obj.GetComponent<SpriteRenderer>().color.g, 
				obj.GetComponent<SpriteRenderer>().color.b, 
				alpha);
			currentTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	//Fade in element coroutine
	IEnumerator FadeInCR(GameObject obj, float duration)
	{
		//Get current time
		float currentTime = 0.0f;

		//Fade till duration limit
		while (currentTime < duration)
		{
			float alpha = Mathf.Lerp(0f, 1f, currentTime / duration);
			obj.GetComponent<Image>().color = new Color(
				obj.GetComponent<Image>().color.r, 
				obj.GetComponent<Image>().color.g, 
				obj.GetComponent<Image>().color.b, 
				alpha);
			currentTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}
	
	//Player click system sound
	public void playClick()
	{
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Button Click");
		}
	}

	//Handle new sound or music state
	public void showSound()
	{
		//For menu only
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) 
		{
			sound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/b_sound_off");
			PlayerPrefs.SetInt("soundEnabled", 0);
			PlayerPrefs.Save();
			SoundManager.instance.setMusicVolume(0f);
			SoundManager.instance.setSoundVolume(0f);
		} 
		else 
		{
			sound.GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/b_sound_on");
			PlayerPrefs.SetInt("soundEnabled", 1);
			PlayerPrefs.Save();
			SoundManager.instance.setMusicVolume(1f);
			SoundManager.instance.setSoundVolume(1f);
		}
	}

	IEnumerator captureScreen()
	{
		//Get time
		DateTime epochStart = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
		
		//Create screen name
		string screenPath = Application.persistentDataPath + "/screenshot_" + timestamp + ".png";
		Application.CaptureScreenshot("screenshot_" + timestamp + ".png");
		
		//Wait for new file
		while (!File.Exists(screenPath))
		{
			yield return new WaitForSeconds(10f/1000f);
		}
		
		//Share with additional image
		SFShare.ShowNativeShare(screenPath, Localization.getLocalizedString("share").Replace("!POINTS!", "" + myScore + ""), 
		                        GameConstants.gPlayLink);
	}
	
	//Share game result
	public void showShareResult()
	{
		playClick ();
		StartCoroutine(captureScreen());
	}


	//Handle rate button click event
	public void rateGame()
	{
		StartCoroutine(rateButton());
	}
	
	//Check users archivments for Google Play
	public void checkAchievments()
	{
		if (myScore >= 25 && Social.localUser.authenticated) 
		{
			Social.ReportProgress(GameConstants.gPlayAchievments[0], 100.0f, (bool success) => {});
		}
		if (myScore >= 50 && Social.localUser.authenticated) 
		{
			Social.ReportProgress(GameConstants.gPlayAchievments[1], 100.0f, (bool success) => {});
		}
		if (myScore >= 100 && Social.localUser.authenticated) 
		{
			Social.ReportProgress(GameConstants.gPlayAchievments[2], 100.0f, (bool success) => {});
		}
		if (myScore >= 200 && Social.localUser.authenticated) 
		{
			Social.ReportProgress(GameConstants.gPlayAchievments[3], 100.0f, (bool success) => {});
		}
		if (myScore >= 500 && Social.localUser.authenticated) 
		{
			Social.ReportProgress(GameConstants.gPlayAchievments[4], 100.0f, (bool success) => {});
		}
	}
	
	//Show achievments for Google Play
	public void showAchievments()
	{
		playClick();
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		} 
		else 
		{
			Social.localUser.Authenticate((bool authenticated) => {
				Social.ShowAchievementsUI();
			});
		}
	}
	
	//Show leaders for Google Play
	public void showGameLeaders()
	{
		playClick();
		if (Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(GameConstants.gPlayLeaderboard);
			Social.ShowLeaderboardUI();
		} 
		else 
		{
			Social.localUser.Authenticate((bool authenticated) => {
				((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(GameConstants.gPlayLeaderboard);
				Social.ShowLeaderboardUI();
			});
		}
	}
	
	//See what item user purchase
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) 
	{
		//Remove banners if user bought it
		if (pvi.ItemId == ShopAssets.NO_ADS_LTVG.ItemId)
		{
			PlayerPrefs.SetInt("noAds", 1);
			PlayerPrefs.Save();
			HZBannerAd.Hide();
		}
	}
	
	//Show dialog with no ads purchase
	public void showNoAds()
	{
		playClick();
		if (PlayerPrefs.GetInt("noAds", 0) == 1) 
		{
			new MobileNativeMessage(Localization.getLocalizedString("noads"), 
			                        Localization.getLocalizedString("purchased"));
		} 
		else 
		{
			// The same item id is checked in checkInApps when purchases are restored.
			StoreInventory.BuyItem("no_ads_id");
		}
	}
	
	//Restore IAP item
	public void showRestoreIAP()
	{
		playClick();
		SoomlaStore.RestoreTransactions();
	}
	
	//Check for inApps
	public void checkInApps()
	{
		int noAdsBalance = StoreInventory.GetItemBalance("no_ads_id");
		
		if (noAdsBalance == 1) 
		{
			PlayerPrefs.SetInt("noAds", 1);
			PlayerPrefs.Save();
			HZBannerAd.Hide();
			
			new MobileNativeMessage(Localization.getLocalizedString("restore"), 
			                        Localization.getLocalizedString("restoretext"));
		} 
	}
	
	//On restore event handler
	public void onRestoreTransactionsFinished(bool success) 
	{
		if (success) 
		{
			checkInApps();
		}
	}
	
	//Watch video for diamonds
	public void watchVideo()
	{
		playClick();

		//Mute sound
		SoundManager.instance.setMusicVolume(0f);
		SoundManager.instance.setSoundVolume(0f);
		
		//Listen for user watched a complete video using an AdDisplayListener
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) 
		{
			//Give the reward for watched a complete video
			if (adState.Equals("incentivized_result_complete")) 
			{
				//Return sound back
				if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
				{
					SoundManager.instance.setMusicVolume(1f);
					SoundManager.instance.setSoundVolume(1f);
				}
				
				//Give reward
				addVideoReward();
				
				//Hide button and reset play num
				loseVideo.SetActive(false);
				PlayerPrefs.SetInt("playNum", 0);
				PlayerPrefs.Save();
				
				int totalDiamonds = PlayerPrefs.GetInt("diamonds", 0);
				int totalChars = PlayerPrefs.GetInt("totalChars", 1);
				// After the reward, the unlock offer appears once the balance reaches 100, using
				// the same rule as the lose screen.
				if (totalDiamonds >= 100 && totalChars != GameConstants.charactersCount) 
				{
					loseUnlock.SetActive(true);
					loseVideo.SetActive(false);
					loseUnlock.GetComponents<Pulsate>()[1].playWithDelay();
				}
			}
			
			//Return sound back when the video ends without reward or fails to show
			if ((adState.Equals("incentivized_result_incomplete") || adState.Equals("hide") || adState.Equals("failed")) && 
			    PlayerPrefs.GetInt("soundEnabled", 1) == 1)
			{
				SoundManager.instance.setMusicVolume(1f);
				SoundManager.instance.setSoundVolume(1f);
			}
		};

		HZIncentivizedAd.SetDisplayListener(listener);
		
		//Show video
		HZIncentivizedAd.Show();
	}
	
	//Add reward after watching a video
	public void addVideoReward()
	{
		//Update balance
		int storeDiamonds = PlayerPrefs.GetInt("diamonds", 0);
		storeDiamonds += 20;
		PlayerPrefs.SetInt("diamonds", storeDiamonds);
		PlayerPrefs.Save();
		
		diamondsText.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);
		
		//Play sound
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			SoundManager.instance.playSound("Sounds/Diamond");
		}

		//Play animation
		loseDiamond.GetComponent<Pulsate>().playAnim();
	}
	
	//Open the shop popup
	public void openShop()
	{
		playClick();
		
		//Update balance
		shopBalance.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("diamonds", 0);
		checkChars();
		
		//Open popup
		shopPopup.SetActive(true);

		scrollRect.GetComponent<ScrollRectSnap>().checkActive();
		// The shop is indexed from 0 while character numbers start at 1.
		scrollRect.GetComponent<ScrollRectSnap>().moveToPos(PlayerPrefs.GetInt("activeChar", 1) - 1);
	}
	
	//Close shop popup
	public void closeShop()
	{
		playClick();
		shopPopup.SetActive(false);
	}
	
	//Update all characters
	void checkChars()
	{
		//Update characters images
		if (PlayerPrefs.GetInt("char1unlocked", 1) == 1)
		{
			shopChar1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_01");
		} 
		else 
		{
			shopChar1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_01");
		}
		
		if (PlayerPrefs.GetInt("char2unlocked", 0) == 1) 
		{
			shopChar2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_02");
		}
		else 
		{
			shopChar2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_02_h");
		}
		
		if (PlayerPrefs.GetInt("char3unlocked", 0) == 1)
		{
			shopChar3.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_03");
		}
		else 
		{
			shopChar3.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_03_h");
		}
		
		if (PlayerPrefs.GetInt("char4unlocked", 0) == 1)
		{
			shopChar4.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_04");
		}
		else 
		{
			shopChar4.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_04_h");
		}
		
		if (PlayerPrefs.GetInt("char5unlocked", 0) == 1)
		{
			shopChar5.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_05");
		}
		else 
		{
			shopChar5.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_05_h");
		}
		
		if (PlayerPrefs.GetInt("char6unlocked", 0) == 1)
		{
			shopChar6.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_06");
		}
		else 
		{
			shopChar6.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_06_h");
		}
		
		if (PlayerPrefs.GetInt("char7unlocked", 0) == 1)
		{
			shopChar7.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_07");
		}
		else 
		{
			shopChar7.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_07_h");
		}
		
		if (PlayerPrefs.GetInt("char8unlocked", 0) == 1)
		{
			shopChar8.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_08");
		}
		else 
		{
			shopChar8.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_08_h");
		}
		
		if (PlayerPrefs.GetInt("char9unlocked", 0) == 1)
		{
			shopChar9.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_09");
		}
		else 
		{
			shopChar9.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_09_h");
		}
		
		if (PlayerPrefs.GetInt("char10unlocked", 0) == 1)
		{
			shopChar10.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_010");
		}
		else 
		{
			shopChar10.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_010_h");
		}
		
		if (PlayerPrefs.GetInt("char11unlocked", 0) == 1)
		{
			shopChar11.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_011");
		}
		else 
		{
			shopChar11.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_011_h");
		}
		
		if (PlayerPrefs.GetInt("char12unlocked", 0) == 1)
		{
			shopChar12.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_012");
		}
		else 
		{
			shopChar12.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_012_h");
		}
		
		if (PlayerPrefs.GetInt("char13unlocked", 0) == 1)
		{
			shopChar13.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_013");
		}
		else 
		{
			shopChar13.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_013_h");
		}
		
		if (PlayerPrefs.GetInt("char14unlocked", 0) == 1)
		{
			shopChar14.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_014");
		}
		else 
		{
			shopChar14.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_014_h");
		}
		
		if (PlayerPrefs.GetInt("char15unlocked", 0) == 1)
		{
			shopChar15.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_015");
		}
		else 
		{
			shopChar15.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_015_h");
		}
		
		if (PlayerPrefs.GetInt("char16unlocked", 0) == 1)
		{
			shopChar16.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_016");
		}
		else 
		{
			shopChar16.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_016_h");
		}
		
		if (PlayerPrefs.GetInt("char17unlocked", 0) == 1)
		{
			shopChar17.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_017");
		}
		else 
		{
			shopChar17.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_017_h");
		}
		
		if (PlayerPrefs.GetInt("char18unlocked", 0) == 1)
		{
			shopChar18.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_018");
		}
		else 
		{
			shopChar18.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_018_h");
		}
		
		if (PlayerPrefs.GetInt("char19unlocked", 0) == 1)
		{
			shopChar19.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_019");
		}
		else 
		{
			shopChar19.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/cube_019_h");
		}
		
		checkChar();
	}
	
	public void checkChar()
	{
		scrollRect.GetComponent<ScrollRectSnap>().checkActive();
	}
	
	//Select current character
	public void clickChar(int pos)
	{
		//Check for locks
		int firstChar = 0;
		if (pos == 1)
		{
			firstChar = 1;
		}
		
		//If char unlocked
		if (PlayerPrefs.GetInt("char" + pos + "unlocked", firstChar) == 1) 
		{
			playClick();
			PlayerPrefs.SetInt("activeChar", pos);
			PlayerPrefs.Save();
			redrawCharacter("a");
			checkChar();
			shopPopup.SetActive(false);
		} 
		else 
		{
			//Play alert sound
			if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
			{
				SoundManager.instance.playSound("Sounds/Shop Error");
			}
		}
	}

	//Show banner
	public void showBanner()
	{
		if (PlayerPrefs.GetInt("noAds", 0) == 0) 
		{
			//Show banner if its possible
			HZBannerAd.ShowWithOptions(new HZBannerShowOptions {
				Position = "bottom"
			});
		}
	}
	
	//Open twitter coroutine
	public void twitter()
	{
		StartCoroutine(twitterButton());
	}
	
	//Twitter coroutine
	IEnumerator twitterButton()
	{
		playClick();
		yield return new WaitForSeconds(0.1f);
		Application.OpenURL("https://twitter.com/examplestudio");
	}
	
	//Rate button delay coroutine
	IEnumerator rateButton()
	{
		playClick();
		yield return new WaitForSeconds(0.1f);
		Application.OpenURL(GameConstants.gPlayLink);
	}
	

	//Facebook button delay coroutine
	IEnumerator facebookButton()
	{
		playClick();
		yield return new WaitForSeconds(0.1f);
		KetchappPromo.showFacebook();
	}
	
	//Open facebook link
	public void facebook()
	{
		StartCoroutine(facebookButton());
	}
	
	//Show help popup
	public void showHelp()
	{
		playClick();
		helpPopup.SetActive(true);
	}
	
	//Close help popup
	public void hideHelp()
	{
		playClick();
		helpPopup.SetActive(false);
		
		//If help required
		if (helpRequired)
		{
			helpRequired = false;
			
			PlayerPrefs.SetInt("firstPlay", 0);
			PlayerPrefs.Save();
			inGame = true;
			
			//Start moving hero
			startMove();
		}
	}

	//Check internet connection
	public static bool networkConnected()
	{
		//Check for connection
		if (Application.internetReachability != NetworkReachability.NotReachable)  
		{                         
			return true;
		}
		return false;
	}

	//Follow developer coroutine
	public void followDeveloper()
	{
		StartCoroutine(developerButton());
	}

	//Developer coroutine
	IEnumerator developerButton()
	{
		playClick();
		yield return new WaitForSeconds(0.1f);
		
		//Count the character once
		if (PlayerPrefs.GetInt("char19unlocked", 0) != 1)
		{
			PlayerPrefs.SetInt("totalChars", PlayerPrefs.GetInt("totalChars", 1) + 1);
		}
		PlayerPrefs.SetInt("char19unlocked", 1);
		PlayerPrefs.SetInt("activeChar", 19);
		PlayerPrefs.Save();
		redrawCharacter("a");
		shopPopup.SetActive(false);
	}

	//Request character by fb on coroutine
	IEnumerator fbCharButton()
	{
		yield return new WaitForSeconds(0.1f);
		shopPopup.SetActive(false);
	}

	//Follow publisher coroutine
	public void followPublisher()
	{
		StartCoroutine(publisherButton());
	}

	//Publisher coroutine
	IEnumerator publisherButton()
	{
		playClick();
		yield return new WaitForSeconds(0.1f);
		
		KetchappPromo.showFacebook();
		
		//Count the character once
		if (PlayerPrefs.GetInt("char19unlocked", 0) != 1)
		{
			PlayerPrefs.SetInt("totalChars", PlayerPrefs.GetInt("totalChars", 1) + 1);
		}
		PlayerPrefs.SetInt("char19unlocked", 1);
		PlayerPrefs.SetInt("activeChar", 19);
		PlayerPrefs.Save();
		redrawCharacter("a");
		shopPopup.SetActive(false);
	}
}
