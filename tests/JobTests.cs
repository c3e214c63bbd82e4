/*
 * Each test builds a fresh Game, which resets the static engine and preferences and launches in
 * its own data folder, then drives it with text commands (waits, clicks, taps and keys) and checks
 * the manager's objects, the saved preferences and the lines printed for the device. Passing
 * game.data to a second Game relaunches on the same saved data, so those tests check what lasts
 * across launches. The helpers startRun, survive and die from Game bring a run to a known point:
 * started, kept alive, or ended on the lose screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Soomla.Store;
using GooglePlayGames;
using Xunit;

//One test a job of shared/JOBS.md, driven through the example's scene and commands
public class JobTests
{
	[Fact]
	public void launchShowsTheMenuOverTheFirstBlocks()
	{
		Game game = new Game();
		game.run("wait 3");
		Assert.True(game.manager.tapTo.activeInHierarchy);
		Assert.Equal("Tap to play", Game.text(game.manager.tapTo));
		Assert.Equal("Tap to hide the spikes", Game.text(game.manager.helpText));
		Assert.Equal("Menu/b_sound_on", Game.sprite(game.manager.sound));
		Assert.Equal(0f, game.manager.logo1.GetComponent<RectTransform>().anchoredPosition.x, 3);
		// Reads the label's scale every 0.02 s over 0.3 s and keeps the largest, so the check
		// passes at whatever phase the pulse is in; a peak above 1.1 shows that the label pulses.
		float pulse = 0f;
		for (int i = 0; i < 15; i++)
		{
			game.run("wait 0.02");
			pulse = System.Math.Max(pulse, game.manager.tapTo.transform.localScale.x);
		}
		Assert.True(pulse > 1.1f);
		Assert.True(game.printed("[promo] cross-promotion requested"));
		Assert.True(game.printed("[ads] banner at the bottom"));
		Assert.True(Social.localUser.authenticated);
		// The world is already built at launch, with 40 blocks waiting under the menu.
		Assert.Equal(40, game.manager.chunks.Count);
	}

	[Fact]
	public void startGameWaitsForTheTapLabelAndShowsHelpOnTheFirstPlayOnly()
	{
		Game game = new Game();
		// The click comes before the 3 s that the tap label needs to show, so no run starts and
		// the hero stays inactive.
		game.run("click startGame", "wait 0.5");
		Assert.False(game.manager.hero.activeSelf);
		game.run("wait 3", "click startGame", "wait 0.5");
		Assert.True(game.manager.helpPopup.activeSelf);
		Assert.False(game.manager.menu.activeSelf);
		game.run("click hideHelp", "wait 1");
		Assert.True(game.manager.hero.transform.position.y > 0.5f);

		// Same data folder, so this launch remembers that help was already shown and goes straight
		// into the run.
		Game second = new Game(game.data);
		second.run("wait 3", "click startGame", "wait 1");
		Assert.False(second.manager.helpPopup.activeSelf);
		Assert.True(second.manager.hero.transform.position.y > 0.5f);
		second.survive(3);

		//A second tap before the menu hides starts no second run
		Game twice = new Game(game.data);
		twice.run("wait 3", "click startGame", "click startGame", "wait 1");
		twice.survive(3);
		// Both launches use the default seed 1 and the same saved data, so equal hero positions
		// after the same taps show that the second click changed nothing.
		Assert.Equal(second.manager.hero.transform.position, twice.manager.hero.transform.position);
	}

	[Fact]
	public void theHeroRunsThePathWithBlocksShownAheadAndRemovedBehind()
	{
		Game game = new Game();
		game.startRun();
		game.survive(30);
		GameManager manager = game.manager;
		// After 30 s of taps the hero has passed block 80; speed sits at 0.25, the value RuleTests
		// expects from block 50 on.
		Assert.True(manager.myPos > 80);
		Assert.Equal(0.25f, manager.runSpeed);
		// The score label may trail the hero's block by up to 2.
		Assert.InRange(int.Parse(Game.text(manager.gameScore)), manager.myPos - 2, manager.myPos);
		Assert.Equal(40, manager.chunks.Count);
		Vector3 camera = Camera.main.transform.position;
		// The camera follows the hero, at most one unit below it, and keeps z at -10.
		Assert.InRange(camera.y, manager.hero.transform.position.y - 1f, manager.hero.transform.position.y);
		Assert.Equal(-10f, camera.z);
		foreach (Transform chunk in manager.chunks)
		{
			int position = chunk.GetComponent<BlockModel>().position;
			// Each block kept is less than deadZone behind the hero, and it is shown exactly when
			// it lies no more than blocksOffset ahead.
			Assert.True(manager.myPos - position < GameData.deadZone);
			Assert.Equal(position <= GameData.blocksOffset + manager.myPos, chunk.gameObject.activeSelf);
		}
	}

	[Fact]
	public void aTapRetractsEverySpikeAndTapsDuringTheLockoutDoNothing()
	{
		Game game = new Game();
		game.startRun();
		// A run starts with spikes up. The second tap comes 0.3 s after the first, inside the
		// lockout; 0.3 s later the spikes are back, so that tap did not renew the retraction.
		Assert.True(Game.raisedSpikes() > 0);
		game.run("tap", "wait 0.3", "tap");
		Assert.Equal(0, Game.raisedSpikes());
		game.run("wait 0.3");
		Assert.True(Game.raisedSpikes() > 0);
	}

	[Fact]
	public void landingOnADiamondTakesItIntoTheBalance()
	{
		Game game = new Game();
		game.startRun();
		// Notes which starting blocks carry a diamond, then taps on until the hero reaches block
		// 36.
		BlockModel[] diamonds = game.manager.chunks.Select(chunk => chunk.GetComponent<BlockModel>())
			.Where(block => block.diamond.activeSelf).ToArray();
		while (game.manager.myPos < 36)
		{
			game.survive(0.1f);
		}
		BlockModel[] taken = diamonds.Where(block => !block.diamond.activeSelf).ToArray();
		// Every diamond before block 34 must be gone by then, and, since the data folder is fresh,
		// the saved balance equals the number taken.
		Assert.All(diamonds.Where(block => block.position < 34), block => Assert.Contains(block, taken));
		Assert.NotEmpty(taken);
		Assert.Equal(taken.Length, Game.pref("diamonds"));
	}

	[Fact]
	public void aRaisedSpikeEndsTheRunWithTheLoseScreen()
	{
		Game game = new Game();
		game.startRun();
		game.die();
		GameManager manager = game.manager;
		int score = int.Parse(Game.text(manager.scoreText));
		Assert.False(manager.hero.GetComponent<CharacterAI>().isAlive);
		Assert.True(score >= 3);
		// On fresh data the first score is also the best score.
		Assert.Equal(score, Game.pref("bestScore"));
		Assert.Equal("Best: " + score, Game.text(manager.bestScore));
		Assert.Equal("" + Game.pref("diamonds"), Game.text(manager.diamondsText));
		// The blocks are cleared once the run is lost.
		Assert.Empty(manager.chunks);
		game.run("click showGameLeaders");
		Assert.True(game.printed("leaderboard YOUR_LEADERBOARD_ID: best " + score));
	}

	[Fact]
	public void restartBuildsANewWorldAndRunsAgain()
	{
		Game game = new Game();
		game.startRun();
		game.die();
		int theme = game.manager.currentTheme;
		game.run("click restartGame", "wait 1");
		Assert.False(game.manager.gameover.activeSelf);
		// Each restart picks a theme other than the one just played.
		Assert.NotEqual(theme, game.manager.currentTheme);
		Assert.True(game.manager.hero.GetComponent<CharacterAI>().isAlive);
		Assert.True(game.manager.myPos > 0);
		Assert.Equal(40, game.manager.chunks.Count);
	}

	[Fact]
	public void backToMenuFromTheLoseScreen()
	{
		Game game = new Game();
		game.startRun();
		game.die();
		game.run("click backToMenu", "wait 3");
		Assert.False(game.manager.gameover.activeSelf);
		Assert.True(game.manager.tapTo.activeInHierarchy);
		// Back at the menu the hero stands at its starting spot and a full set of 40 blocks is
		// rebuilt.
		Assert.Equal(game.manager.heroPos, game.manager.hero.transform.position);
		Assert.Equal(40, game.manager.chunks.Count);
	}

	[Fact]
	public void theGiftOfTheSecondGameGivesTenDiamonds()
	{
		Game game = new Game();
		// One game is recorded as played already, so the death below ends the second game, which
		// is when RuleTests expects the gift.
		Game.setPref("totalGames", 1);
		game.startRun();
		game.die();
		Assert.True(game.manager.loseGift.activeSelf);
		int before = Game.pref("diamonds");
		game.run("click takeGift");
		Assert.Equal(before + 10, Game.pref("diamonds"));
		Assert.Equal("" + (before + 10), Game.text(game.manager.diamondsText));
		Assert.False(game.manager.loseGift.activeSelf);
	}

	[Fact]
	public void unlockingTakesHundredDiamondsAndMakesTheNewCharacterActive()
	{
		Game game = new Game();
		game.startRun();
		// Set after the run starts and before the death, so the lose screen sees 100 diamonds.
		Game.setPref("diamonds", 100);
		game.die();
		Assert.True(game.manager.loseUnlock.activeSelf);
		int before = Game.pref("diamonds");
		game.run("click unlockChar");
		int active = Game.pref("activeChar");
		// The new character is one of 2 to 19, and it is saved as unlocked, made active and shown
		// in the hero's sprite and the lose screen's picture.
		Assert.InRange(active, 2, 19);
		Assert.Equal(1, Game.pref("char" + active + "unlocked"));
		Assert.Equal(before - 100, Game.pref("diamonds"));
		Assert.Equal(2, Game.pref("totalChars"));
		Assert.Equal("Characters/cube_0" + active + "a", game.heroSprite());
		Assert.Equal("Shop/cube_0" + active, Game.sprite(game.manager.loseChar));
		Assert.False(game.manager.loseUnlock.activeSelf);
	}

	[Fact]
	public void aWatchedVideoGivesTwentyDiamondsThenTheUnlockOffer()
	{
		Game game = new Game();
		// With 4 videos counted, this death comes at the fifth, where RuleTests expects the video
		// offer.
		Game.setPref("videoNum", 4);
		game.startRun();
		// 80 is under the unlock price of 100, so the unlock offer stays hidden until the 20 from
		// the video bring the balance to 100.
		Game.setPref("diamonds", 80);
		game.die();
		Assert.True(game.manager.loseVideo.activeSelf);
		Assert.False(game.manager.loseUnlock.activeSelf);
		int before = Game.pref("diamonds");
		game.run("click watchVideo");
		Assert.True(game.printed("[ads] rewarded video"));
		Assert.Equal(before + 20, Game.pref("diamonds"));
		Assert.False(game.manager.loseVideo.activeSelf);
		Assert.True(game.manager.loseUnlock.activeSelf);
	}

	[Fact]
	public void theShopShowsTheCharactersAndSelectsOnlyUnlockedOnes()
	{
		Game game = new Game();
		game.run("wait 3");
		Game.setPref("diamonds", 7);
		Game.setPref("char3unlocked", 1);
		Game.setPref("activeChar", 3);
		game.run("click openShop");
		GameManager manager = game.manager;
		Assert.True(manager.shopPopup.activeSelf);
		Assert.Equal("7", Game.text(manager.shopBalance));
		Assert.Equal("Shop/cube_03", Game.sprite(manager.shopChar3));
		Assert.Equal("Shop/cube_04_h", Game.sprite(manager.shopChar4));
		// The shop opens on the active character, scrolled to it and enlarged to 1.2.
		Assert.Equal(-400f, manager.scrollRect.GetComponent<ScrollRectSnap>().content.anchoredPosition.x);
		Assert.Equal(1.2f, manager.shopChar3.transform.localScale.x);

		// Character 4 is still locked: an error sound plays, the active character stays 3 and the
		// shop stays open.
		game.run("click clickChar 4");
		Assert.True(game.printed("[audio] Sounds/Shop Error"));
		Assert.Equal(3, Game.pref("activeChar"));
		Assert.True(manager.shopPopup.activeSelf);

		// Character 1 needs no unlock preference. Choosing it saves it, changes the hero's sprite
		// and closes the shop.
		game.run("click clickChar 1");
		Assert.Equal(1, Game.pref("activeChar"));
		Assert.Equal("Characters/cube_01a", game.heroSprite());
		Assert.Equal(1.2f, manager.shopChar1.transform.localScale.x);
		Assert.False(manager.shopPopup.activeSelf);

		game.run("click openShop", "click closeShop");
		Assert.False(manager.shopPopup.activeSelf);
	}

	[Fact]
	public void soundOffIsSavedForTheNextLaunch()
	{
		Game game = new Game();
		game.run("wait 3", "click showSound");
		Assert.Equal("Menu/b_sound_off", Game.sprite(game.manager.sound));

		Game second = new Game(game.data);
		second.run("wait 3", "click openShop");
		Assert.Equal("Menu/b_sound_off", Game.sprite(second.manager.sound));
		// The saved sound-off state mutes even the shop's sounds on the next launch.
		Assert.False(second.printed("[audio]"));
		second.run("click showSound");
		// A second toggle turns sound on again and saves 1.
		Assert.Equal(1, Game.pref("soundEnabled"));
	}

	[Fact]
	public void noAdsIsNotBoughtUnpaidButAPurchaseRemovesTheBanner()
	{
		Game game = new Game();
		game.run("wait 3", "click showNoAds");
		Assert.True(game.printed("[store] no_ads_id not bought"));
		Assert.Equal(0, Game.pref("noAds"));

		// Raises the store's purchase event directly, as a completed purchase of the no-ads item
		// would.
		StoreEvents.OnMarketPurchase(ShopAssets.NO_ADS_LTVG, "", null);
		Assert.Equal(1, Game.pref("noAds"));
		Assert.True(game.printed("[ads] banner hidden"));
		game.run("click showNoAds");
		Assert.True(game.printed("[dialog] No ads: You have already removed the ads."));
	}

	[Fact]
	public void restoreSavesAnOwnedNoAds()
	{
		Game game = new Game();
		game.run("wait 3", "click showRestoreIAP");
		Assert.Equal(0, Game.pref("noAds"));

		// Once the store holds the item, a restore saves noAds.
		StoreInventory.GiveItem("no_ads_id", 1);
		game.run("click showRestoreIAP");
		Assert.Equal(1, Game.pref("noAds"));
		Assert.True(game.printed("[dialog] Restore purchases: Your purchases have been restored."));
	}

	[Fact]
	public void achievementsScreenSignsInFirstWhenNeeded()
	{
		Game game = new Game();
		// With first launch off, the launch does not sign in, so the click must sign in before it
		// shows the achievements.
		GameData.firstLaunch = false;
		PlayGamesPlatform.Activate();
		game.run("wait 3");
		Assert.False(Social.localUser.authenticated);
		game.run("click showAchievments");
		Assert.True(Social.localUser.authenticated);
		Assert.True(game.printed("[play games] achievements:"));
	}

	[Fact]
	public void leaderboardScreenShowsTheDefaultLeaderboard()
	{
		Game game = new Game();
		game.run("wait 3", "click showGameLeaders");
		// On fresh data the best score sent to the leaderboard is 0.
		Assert.True(game.printed("[play games] leaderboard YOUR_LEADERBOARD_ID: best 0"));
	}

	[Fact]
	public void shareSavesAScreenshotAndSharesTheScore()
	{
		Game game = new Game();
		game.startRun();
		game.die();
		game.run("click showShareResult", "wait 0.1");
		Assert.True(game.printed("[share] I scored " + Game.text(game.manager.scoreText) + " points!"));
		// The screenshot is written into the game's own data folder; exactly one file shows that a
		// single share saves a single image.
		Assert.Single(Directory.GetFiles(game.data, "screenshot_*.png"));
	}

	[Fact]
	public void rateTwitterAndFacebookOpenTheirPages()
	{
		Game game = new Game();
		// These links work straight from launch, before the menu finishes showing.
		game.run("click rateGame", "click twitter", "click facebook", "wait 0.2");
		Assert.True(game.printed("[url] " + GameConstants.gPlayLink));
		Assert.True(game.printed("[url] https://twitter.com/examplestudio"));
		Assert.True(game.printed("[promo] the publisher's Facebook page"));
	}

	[Fact]
	public void helpPopupClosesAndTheTutorialOverlayResumesTheHero()
	{
		Game game = new Game();
		game.run("wait 3", "click showHelp");
		Assert.True(game.manager.helpPopup.activeSelf);
		game.run("click hideHelp");
		Assert.False(game.manager.helpPopup.activeSelf);
		Assert.False(game.manager.hero.activeSelf);

		game.run("click startGame", "wait 0.5", "click hideHelp", "wait 0.2");
		// Pauses the hero's tween and opens the tutorial overlay; the hero moving after
		// hideHelpTut shows that the close resumed it.
		LeanTween.pause(game.manager.hero);
		game.manager.help.SetActive(true);
		Vector3 paused = game.manager.hero.transform.position;
		game.run("wait 0.1", "click hideHelpTut", "wait 0.1");
		Assert.False(game.manager.help.activeSelf);
		Assert.NotEqual(paused, game.manager.hero.transform.position);
	}

	[Fact]
	public void followingTheDeveloperOrPublisherGivesCharacterNineteen()
	{
		Game game = new Game();
		// Following gives character 19, makes it active and counts it once in totalChars.
		game.run("click followDeveloper", "wait 0.2");
		Assert.Equal(19, Game.pref("activeChar"));
		Assert.Equal(1, Game.pref("char19unlocked"));
		Assert.Equal("Characters/cube_019a", game.heroSprite());
		Assert.Equal(2, Game.pref("totalChars"));

		Game.setPref("activeChar", 1);
		// A second follow, made after the active character was reset to 1, makes 19 active again
		// but leaves totalChars at 2.
		game.run("click followPublisher", "wait 0.2");
		Assert.Equal(19, Game.pref("activeChar"));
		Assert.True(game.printed("[promo] the publisher's Facebook page"));
		Assert.Equal(2, Game.pref("totalChars"));
	}

	[Fact]
	public void theBackKeyQuitsFromTheMenuOnly()
	{
		Game game = new Game();
		game.startRun();
		// Escape does nothing during a run; after returning to the menu it sets Engine.quit, which
		// also stops Engine.run.
		game.run("key escape");
		Assert.False(Engine.quit);
		game.die();
		game.run("click backToMenu", "wait 1", "key escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void jumpAnimLeavesAShadowUnderTheHeroForItsTimeAndNextStepMovesOn()
	{
		Game game = new Game();
		game.run("wait 3", "click jumpAnim 0.5");
		GameObject shadow = GameObject.FindGameObjectsWithTag("Untagged").Single(obj => obj.name == "shadow");
		// The shadow sits 0.209 below the hero's start and disappears once the 0.5 s jump is over.
		Assert.Equal(game.manager.heroPos.y - 0.209f, shadow.transform.position.y, 4);
		game.run("wait 0.5");
		Assert.DoesNotContain(shadow, GameObject.FindGameObjectsWithTag("Untagged"));

		game.run("click nextStep");
		// One step forward moves the hero to block 1.
		Assert.Equal(1, game.manager.myPos);
	}
}
