//Ids and counts of the game
public class GameConstants
{
	//Characters in the shop
	public static int charactersCount = 19;
	
	//Google Play ids
	public static string gPlayLeaderboard = "YOUR_LEADERBOARD_ID";
	public static string[] gPlayAchievments = {
		"YOUR_ACHIEVEMENT_25_ID",
		"YOUR_ACHIEVEMENT_50_ID",
		"YOUR_ACHIEVEMENT_100_ID",
		"YOUR_ACHIEVEMENT_200_ID",
		"YOUR_ACHIEVEMENT_500_ID"
	};
	
	//Store page of the game
	public static string gPlayLink = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
}
