using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//A launch of the game in its own data folder, built and driven as the example does
public class Game
{
	public GameManager manager;
	public StringWriter output = new StringWriter();
	public string data;

	public Game(string data = null, SystemLanguage language = SystemLanguage.English, int seed = 1)
	{
		Engine.reset();
		GameData.firstLaunch = true;
		SoomlaStore.Initialized = false;
		StoreEvents.OnMarketPurchase = delegate { };
		StoreEvents.OnRestoreTransactionsFinished = delegate { };
		UnityEngine.Random.InitState(seed);
		Application.systemLanguage = language;
		this.data = data ?? Directory.CreateTempSubdirectory().FullName;
		Application.persistentDataPath = this.data;
		Console.SetOut(output);
		manager = Scene.build();
		Engine.step();
	}

	public void run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.command(manager, line);
		}
	}

	//From the menu into the first run
	public void startRun()
	{
		run("wait 3", "click startGame", "wait 0.5", "click hideHelp");
	}

	//A tap every frame keeps every spike down
	public void survive(float seconds)
	{
		for (int i = 0; i < seconds * 60f; i++)
		{
			run("tap");
		}
	}

	//Runs without taps until a spike ends the run
	public void die()
	{
		for (int i = 0; i < 100 && !manager.gameover.activeSelf; i++)
		{
			run("wait 0.1");
		}
		run("wait 1");
	}

	public bool printed(string text)
	{
		return output.ToString().Contains(text);
	}

	public static string text(GameObject obj)
	{
		return obj.GetComponent<Text>().text;
	}

	public static string sprite(GameObject obj)
	{
		return obj.GetComponent<Image>().sprite.name;
	}

	public static int pref(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void setPref(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public string heroSprite()
	{
		return manager.hero.GetComponent<SpriteRenderer>().sprite.name;
	}

	//Spikes that would kill now
	public static int raisedSpikes()
	{
		return GameObject.FindGameObjectsWithTag("spike").Count(spike => spike.GetComponent<Collider>().enabled);
	}
}
