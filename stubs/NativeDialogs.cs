//Stand-ins for the device's native dialog (MobileNativeMessage) and share sheet (SFShare):
//they print what they show.
using System;

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		Console.WriteLine("[dialog] " + title + ": " + message);
	}
}

public class SFShare
{
	public static void ShowNativeShare(string imagePath, string text, string link)
	{
		Console.WriteLine("[share] " + text + " " + link + " with " + imagePath);
	}
}
