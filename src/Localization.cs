using UnityEngine;
using System.Collections.Generic;

//Texts of the game
public class Localization
{
	//English texts, used for every language without a table of its own
	private static Dictionary<string, string> english = new Dictionary<string, string>
	{
		{"tap", "Tap to play"},
		{"help", "Tap to hide the spikes"},
		{"best", "Best"},
		{"share", "I scored !POINTS! points! Can you beat me?"},
		{"noads", "No ads"},
		{"purchased", "You have already removed the ads."},
		{"restore", "Restore purchases"},
		{"restoretext", "Your purchases have been restored."}
	};

	//Get language code of the system language
	public static string converSystemLangToCode(SystemLanguage lang)
	{
		if (lang == SystemLanguage.Russian)
		{
			return "ru";
		}
		if (lang == SystemLanguage.Chinese)
		{
			return "zh";
		}
		if (lang == SystemLanguage.Japanese)
		{
			return "jp";
		}
		if (lang == SystemLanguage.Arabic)
		{
			return "ar";
		}
		return "en";
	}

	//Get text by key
	public static string getLocalizedString(string key)
	{
		return english[key];
	}
}
