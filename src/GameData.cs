//Game wide values
public class GameData
{
	//True until the first sign in on Google Play
	public static bool firstLaunch = true;
	
	//Blocks ahead of the hero that are shown
	public static int blocksOffset = 8;
	
	//Blocks behind the hero that are removed, blocksOffset + deadZone stays within 39
	public static int deadZone = 5;
}
