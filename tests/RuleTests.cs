/*
 * Checks the rules under the game by calling GameManager's methods directly instead of playing:
 * the generated path over a thousand extra blocks for three seeds, the speed thresholds, the
 * counters behind the lose-screen offers, and the scores that report achievements. The last two
 * tests check a tap over the game UI and the fonts and ads chosen at launch.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//The rules that the jobs rest on
public class RuleTests
{
	[Fact]
	public void generatedPathKeepsItsRules()
	{
		foreach (int seed in new[] { 1, 2, 3 })
		{
			Game game = new Game(seed: seed);
			List<BlockModel> blocks = game.manager.chunks.Select(chunk => chunk.GetComponent<BlockModel>()).ToList();
			// 1000 blocks on top of the 40 built at launch give enough turns, jumps, spikes and
			// diamonds for every rule to be tested.
			for (int i = 0; i < 1000; i++)
			{
				blocks.Add(game.manager.generateChunk().GetComponent<BlockModel>());
			}
			bool[] jumps = blocks.Select(block => block.shouldJump).ToArray();
			bool[] spikes = blocks.Select(block => block.spike.activeSelf).ToArray();
			bool[] diamonds = blocks.Select(block => block.diamond.activeSelf).ToArray();
			int lastTurn = -1;
			for (int p = 0; p < blocks.Count; p++)
			{
				Assert.Equal(p, blocks[p].position);
				// No four jumps in a row; a spike never comes before block 4, next to another
				// spike or right after a jump; a diamond never comes before block 4, on a spike or
				// next to another diamond.
				Assert.False(p >= 3 && jumps[p] && jumps[p - 1] && jumps[p - 2] && jumps[p - 3]);
				Assert.False(spikes[p] && (p < 4 || spikes[p - 1] || jumps[p - 1]));
				Assert.False(diamonds[p] && (p < 4 || spikes[p] || diamonds[p - 1]));
				if (p > 0 && blocks[p].direction != blocks[p - 1].direction)
				{
					// lastTurn starts at -1, so the first change of direction must come at p = 11,
					// meaning blocks 0 to 10 go one way; after that each straight run lasts 3 to
					// 12 blocks.
					Assert.InRange(p - 1 - lastTurn, lastTurn < 0 ? 11 : 3, lastTurn < 0 ? 11 : 12);
					lastTurn = p - 1;
				}
				if (p > 0)
				{
					//Each block one step across and one up, two up on a jump
					Vector3 step = blocks[p].transform.position - blocks[p - 1].transform.position;
					Assert.Equal(blocks[p].direction == 0 ? 0.5f : -0.5f, step.x, 4);
					Assert.Equal(jumps[p] ? 0.6f : 0.3f, step.y, 4);
				}
			}
			Assert.Contains(true, jumps);
			Assert.Contains(true, spikes);
			Assert.Contains(true, diamonds);
		}
	}

	[Fact]
	public void speedRisesAtItsThresholdsAndSkinsTurnWithThePath()
	{
		Game game = new Game();
		GameManager manager = game.manager;
		for (int i = 0; i < 20; i++)
		{
			manager.addChunk();
		}
		// Each row holds the block, then the run speed and jump speed expected there; for example
		// block 14 still gives 0.35 and block 15 gives 0.325.
		float[,] speeds = { { 14, 0.35f, 0.2f }, { 15, 0.325f, 0.2f }, { 25, 0.3f, 0.175f }, { 35, 0.275f, 0.175f }, { 50, 0.25f, 0.15f } };
		for (int i = 0; i < speeds.GetLength(0); i++)
		{
			manager.myPos = (int)speeds[i, 0];
			manager.checkPos();
			Assert.Equal(speeds[i, 1], manager.runSpeed);
			Assert.Equal(speeds[i, 2], manager.jumpSpeed);
		}

		//The path turns left after block 10
		manager.myPos = 10;
		manager.checkPos();
		Assert.Equal("Characters/cube_01a", game.heroSprite());
		Game.setPref("activeChar", 3);
		// The preference is read again on each check, so the new active character's sprite is
		// shown without a restart.
		manager.checkPos();
		Assert.Equal("Characters/cube_03b", game.heroSprite());
	}

	[Fact]
	public void loseScreenOffersFollowTheirCounters()
	{
		Game game = new Game();
		game.run("wait 3");
		Game.setPref("diamonds", 100);
		List<int> gifts = new List<int>();
		List<int> videos = new List<int>();
		List<int> unlocks = new List<int>();
		List<int> interstitials = new List<int>();
		for (int played = 1; played <= 36; played++)
		{
			if (played == 31)
			{
				Game.setPref("noAds", 1);
			}
			// Splitting on the marker gives one more piece than it has occurrences, so a larger
			// count after the death means a new interstitial.
			int shown = game.output.ToString().Split("[ads] interstitial").Length;
			game.manager.handleDeath();
			game.run("wait 0.1");
			if (game.manager.loseGift.activeSelf)
			{
				gifts.Add(played);
			}
			if (game.manager.loseVideo.activeSelf)
			{
				videos.Add(played);
			}
			// Records the games in which the unlock offer is hidden even with 100 diamonds: every
			// fifth game.
			if (!game.manager.loseUnlock.activeSelf)
			{
				unlocks.Add(played);
			}
			if (game.output.ToString().Split("[ads] interstitial").Length > shown)
			{
				interstitials.Add(played);
			}
		}
		Assert.Equal(new[] { 2, 6, 15, 30 }, gifts);
		Assert.Equal(new[] { 5, 10, 20, 25, 35 }, videos);
		Assert.Equal(new[] { 5, 10, 15, 20, 25, 30, 35 }, unlocks);
		Assert.Equal(new[] { 6, 12, 18, 24, 30 }, interstitials);
	}

	[Fact]
	public void achievementsAreReportedAtTheirScores()
	{
		Game game = new Game();
		game.run("wait 3");
		int[] scores = { 24, 25, 49, 50, 99, 100, 199, 200, 499, 500 };
		int score = 0;
		for (int i = 0; i < scores.Length; i++)
		{
			while (score < scores[i])
			{
				game.manager.increaseScore();
				score++;
			}
			game.manager.checkAchievments();
			game.output.GetStringBuilder().Clear();
			game.run("click showAchievments");
			// Each threshold is checked one score below and then at it, so the count of reported
			// achievements grows by one per pair: (i + 1) / 2 gives 0 at 24, 1 at 25, 2 at 50, and
			// so on.
			Assert.Equal((i + 1) / 2, game.output.ToString().Split("YOUR_ACHIEVEMENT_").Length - 1);
		}
	}

	[Fact]
	public void aTapOverTheGameUiLeavesTheSpikes()
	{
		Game game = new Game();
		game.startRun();
		// A tap at this spot lands on the game's UI, so the spikes stay raised; the plain tap that
		// follows still lowers them.
		game.run("tap 360 1180");
		Assert.True(Game.raisedSpikes() > 0);
		game.run("tap");
		Assert.Equal(0, Game.raisedSpikes());
	}

	[Fact]
	public void launchPicksFontsByLanguageAndShowsNoAdsOnceBought()
	{
		Assert.Equal("Fonts/Calibri Bold", new Game(language: SystemLanguage.Russian).manager.tapTo.GetComponent<UnityEngine.UI.Text>().font.name);
		Assert.Equal("Fonts/ARIALUNI", new Game(language: SystemLanguage.Japanese).manager.tapTo.GetComponent<UnityEngine.UI.Text>().font.name);
		Game game = new Game();
		// English keeps the label's font unset.
		Assert.Null(game.manager.tapTo.GetComponent<UnityEngine.UI.Text>().font);

		Game.setPref("noAds", 1);
		Game second = new Game(game.data);
		second.run("wait 1");
		// With noAds saved, the next launch shows neither the banner nor the cross-promotion.
		Assert.False(second.printed("[ads] banner"));
		Assert.False(second.printed("[promo]"));
	}
}
