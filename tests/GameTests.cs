/*
 * Plays the grass-cutting game through the text commands a user would type and checks what each
 * command leaves on screen, in PlayerPrefs, in the game's statics and in the log that ad calls
 * write to. Every test begins from the launch state that the constructor builds. The helpers Run
 * and Crash then feed commands one at a time, so each assertion reads the screen text from the
 * last command. Waits are sized to fall just before or just after the timed steps being checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the host's scene with the commands a user types. The stand-in's state is static,
// so each starts from cleared PlayerPrefs, the game's statics at their launch values and a new scene.
public class GameTests
{
	/// <summary>
	/// Collects everything written to Console, so ad calls can be checked as text.
	/// </summary>
	private readonly StringWriter log = new StringWriter();

	private string screen;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test. The reset
	/// is needed because the statics and PlayerPrefs would otherwise carry over from the previous
	/// test, for example Adcounter, which drives the interstitial count.
	/// </summary>
	public GameTests()
	{
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		GameManager.start = false;
		GameManager.over = false;
		GameManager.Flag_Endless = false;
		GameManager.Adcounter = 0;
		screen = GrassCutHost.Start();
	}

	private static GameManager Game => GameManager.Instance;

	/// <summary>
	/// Only the screen from the last command is kept; earlier screens are overwritten.
	/// </summary>
	private void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			screen = GrassCutHost.Run(command);
		}
	}

	// 2 s of running at Speed 5, then the road edge and the 1.5 s until the continue countdown.
	private void Crash() => Run("click Endless", "wait 5", "touch SideCol", "wait 1.6");

	[Fact]
	public void LaunchShowsHomeSeedsKeysPlaysMusicAndRequestsAds()
	{
		Assert.Contains("[Home]", screen);
		Assert.Contains("playing: bg", screen);
		Assert.True(PlayerPrefs.HasKey("HighDis") && PlayerPrefs.HasKey("Daily_Coins_Reward"));
		Assert.Contains("AdMob: interstitial loaded", log.ToString());
		Assert.DoesNotContain("banner", log.ToString());
		// The banner does not appear at launch and is shown only once 2.1 s have passed.
		Run("wait 2.1");
		Assert.Contains("AdMob: banner shown", log.ToString());
		PlayerPrefs.SetInt("Coin", 120);
		// Calling Start again rereads the Coin key, so the 120 set above reaches the home screen.
		Assert.Contains("TotalCoin_text: 120", GrassCutHost.Start());
	}

	[Fact]
	public void EndlessCountsDownThenRunsAndMeasuresTheDistance()
	{
		Run("click Endless", "steer 1");
		Assert.Contains("[Gameplay] [Tutorial] [Mover0]", screen);
		Assert.Contains("go_time_text: 3", screen);
		Assert.Equal(0f, Game.Player.transform.position.x);
		// The countdown starts at 3, and Crash's comment gives 2 s of running for a 5 s wait. So 3
		// s pass before the run moves, and 2 s at Speed 5 give the 10 m and the z of 10.
		Run("wait 5");
		Assert.Contains("playing: bg, Click, MoverStart", screen);
		Assert.True(GameObject.Find("FrontTyre").GetComponent<Animator>().enabled);
		Assert.True(Game.FuelBar.value < 19f);
		Assert.Contains("Distance_Text: 10m", screen);
		Assert.Equal(10f, Game.Player.transform.position.z, 0);
	}

	[Fact]
	public void NextLaysTheNextTileAheadAndPreviousRemovesThePassedOne()
	{
		Run("click Endless");
		GameObject first = Game.Temp_Grnd;
		Run("touch next");
		Transform tile = Game.Temp_Grnd.transform;
		Assert.Equal(11.73f, tile.position.z, 3);
		// The spawned pickups and hurdles are read from child index 4 onward.
		string[] spawned = Enumerable.Range(4, tile.childCount - 4).Select(i => tile.GetChild(i).gameObject.name).ToArray();
		Assert.Equal(6, spawned.Length);
		Assert.Equal(3, spawned.Count(n => n.StartsWith("Coin")));
		Assert.Contains("FuelCan", spawned);
		Assert.DoesNotContain("Booster", screen);
		Run("touch next");
		Assert.Contains("Booster", screen);
		// By 2.9 s the passed tile still exists, and it is gone 0.2 s later. Unity's Object
		// converts to false once it has been destroyed.
		Run("touch previous", "wait 2.9");
		Assert.True(first);
		Run("wait 0.2");
		Assert.False(first);
	}

	[Fact]
	public void SteeringMovesThePenOnX()
	{
		Run("click Endless", "wait 3.5", "steer 1.5");
		Assert.Equal(1.5f, Game.Player.transform.position.x);
		// One second later x reads 1 rather than the 1.5 that was just steered.
		Run("wait 1");
		Assert.Equal(1f, Game.Player.transform.position.x);
	}

	[Fact]
	public void PickupsCountCoinsRefuelAndBoostForFiveSeconds()
	{
		Run("click Endless", "wait 5", "touch Coin");
		Assert.Contains("Coin_text: 1", screen);
		Run("touch Fuel");
		Assert.True(PlayerCollision.instance.fueltime > 19.9f);
		// Two more tiles are laid so that a Booster exists to touch.
		Run("touch next", "touch next", "touch boost");
		Assert.Equal(5.5f, Game.Speed);
		// The boost holds Speed at 5.5 through 4.9 s and ends by 5.1 s.
		Run("wait 4.9");
		Assert.Equal(5.5f, Game.Speed);
		Run("wait 0.2");
		Assert.Equal(5f, Game.Speed);
	}

	[Theory]
	[InlineData("enemy")]
	[InlineData("SideCol")]
	[InlineData("Damage")]
	public void ACrashEndsTheRunAndCountsDownToAContinue(string hurdle)
	{
		Run("click Endless", "wait 5");
		// Lays up to 30 tiles until an object with the hurdle's tag exists.
		for (int i = 0; i < 30 && !GameObject.FindGameObjectWithTag(hurdle); i++)
		{
			Run("touch next");
		}
		// At 1.4 s the run is already over, but the continue panel waits until after 1.5 s.
		Run("touch " + hurdle, "wait 1.4");
		Assert.True(GameManager.over);
		Assert.DoesNotContain("[ContinueBtn]", screen);
		Run("wait 0.2");
		Assert.Contains("[ContinueBtn]", screen);
		Assert.DoesNotContain("Distance_Text", screen);
		Assert.Contains("Cont_timetext: 5", screen);
		// A crash leaves the out-of-fuel text empty, unlike an empty tank.
		Assert.Equal(string.Empty, Game.OutFueltext.text);
	}

	[Fact]
	public void AnEmptyTankEndsTheRunOutOfFuel()
	{
		// After a refuel fueltime reads above 19.9. A tank of about 20 s, plus the 3 s countdown
		// and the 1.5 s delay, lands between the 24 s and 25 s checks.
		Run("click Endless", "wait 24");
		Assert.DoesNotContain("[ContinueBtn]", screen);
		Run("wait 1");
		Assert.Contains("[ContinueBtn]", screen);
		Assert.Contains("OutFueltext: Out  Of  Fuel  !", screen);
	}

	[Fact]
	public void ContinueAfterARewardedVideoResumesTheRun()
	{
		Crash();
		Run("wait 3", "click Continue");
		Assert.Contains("Chartboost: rewarded video shown", log.ToString());
		Assert.DoesNotContain("[ContinueBtn]", screen);
		Assert.Contains("MoverStart", screen);
		Run("wait 6");
		Assert.DoesNotContain("[GameOver]", screen);
		// 39 is just under the 10 m covered before the crash plus 6 s at Speed 5, so the run keeps
		// its distance.
		Assert.True(Game.distanceTravelled > 39f);
		Run("touch SideCol", "wait 1.6");
		// A second crash starts the continue countdown again at 5, with an empty fill.
		Assert.Contains("Cont_timetext: 5", screen);
		Assert.Contains("continue fill: 0.0", screen);
	}

	[Theory]
	[InlineData("click Skip")]
	[InlineData("wait 5.1")]
	public void GameOverShowsTheScoreBanksCoinsAndKeepsTheBest(string ending)
	{
		Run("click Endless", "wait 5", "touch Coin", "touch SideCol", "wait 1.6", ending);
		Assert.Contains("[GameOver]", screen);
		Assert.Contains("OverDistance_Text: 10m", screen);
		Assert.Contains("OverCoin_text: 1", screen);
		Assert.Contains("high_Dis_text: 10m", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(10, PlayerPrefs.GetInt("HighDis"));
		Assert.Equal(10, PlayerPrefs.GetInt("Daily_Distance_count"));
		Assert.Equal(1, PlayerPrefs.GetInt("Daily_Coins_count"));
		Run("wait 1");
		// A second later Coin is still 1, so the coins are banked once and not on every frame.
		Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void AShorterRunKeepsTheBestDistance()
	{
		// A stored best of 10 m beats this run, which crashes at 0 m.
		PlayerPrefs.SetInt("HighDis", 10);
		Run("click Endless", "touch SideCol", "wait 1.6", "click Skip");
		Assert.Contains("high_Dis_text: 10m", screen);
		Assert.Equal(10, PlayerPrefs.GetInt("HighDis"));
	}

	[Fact]
	public void EveryThirdFinishedRunShowsAnInterstitial()
	{
		// Two finished runs show no interstitial, and the third one does.
		Run("click Endless", "touch SideCol", "wait 1.6", "click Skip", "click Restart", "touch SideCol", "wait 1.6", "click Skip");
		Assert.DoesNotContain("interstitial shown", log.ToString());
		Run("click Restart", "touch SideCol", "wait 1.6", "click Skip");
		Assert.Contains("AdMob: interstitial shown", log.ToString());
	}

	[Fact]
	public void RestartRunsAtOnceWhileHomeBackFromShopAndNextReturnHome()
	{
		Crash();
		Run("click Skip", "click Restart");
		Assert.Contains("[Gameplay] [Tutorial]", screen);
		// Restart goes straight back to gameplay with the countdown, and no object tagged Finish
		// remains.
		Assert.False(GameObject.FindGameObjectWithTag("Finish"));
		Assert.Contains("go_time_text: 3", screen);
		Run("click Home");
		Assert.Contains("[Home]", screen);
		Run("click Shop", "click BackFromShop");
		Assert.Contains("[Home]", screen);
		Run("click Next");
		Assert.Contains("AdMob: interstitial shown", log.ToString());
		Assert.Contains("[Home]", screen);
	}

	[Fact]
	public void ShopBuysWhenAffordableElseOffersAVideoAndTheChoiceIsUsed()
	{
		// With 250 coins, Mover 1 costs 150. Pizza 2 costs more than the 100 left, so the video
		// panel opens instead. Pizza 1 then costs the last 100.
		PlayerPrefs.SetInt("Coin", 250);
		Run("click Shop", "shop PurchaseMover 1");
		Assert.Contains("CoinText: 100", screen);
		Run("shop PurchasePizza 2");
		Assert.Contains("[WatchVideoPanel]", screen);
		Assert.Contains("CoinText: 100", screen);
		Run("shop CrossGetCoinPanel", "shop PurchasePizza 1");
		Assert.Contains("CoinText: 0", screen);
		Assert.Contains("[FruitSelectMark1]", screen);
		// Choosing Mover 1 again after owning it selects it and charges nothing.
		Run("shop PurchaseMover 0", "shop PurchaseMover 1");
		Assert.Contains("[MoverSelectMark1]", screen);
		Assert.Contains("CoinText: 0", screen);
		Run("click BackFromShop", "click Endless");
		// The selected mover and ground are the ones loaded into the next run.
		Assert.Contains("[Mover1]", screen);
		Assert.Contains("tile Ground1Tile0", screen);
	}

	[Fact]
	public void WatchVideoPaysFiftyThroughChartboostThenUnityAds()
	{
		// Each video pays 50. The first goes through Chartboost and the second through Unity Ads.
		Run("click Shop", "shop WatchVideo");
		Assert.Contains("CoinText: 50", screen);
		Assert.Contains("Chartboost: rewarded video shown", log.ToString());
		Run("shop WatchVideo");
		Assert.Contains("CoinText: 100", screen);
		Assert.Contains("Unity Ads: rewardedVideo shown", log.ToString());
		Assert.Equal("100", Game.TotalCoin_text.text);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.False(PlayerCollision.instance.checkFuel);
	}

	[Fact]
	public void ChallengeShowsTargetsRewardsAndTimerAndBackClosesIt()
	{
		Run("click Challenge");
		Assert.Contains("[ChallangePanel]", screen);
		// On fresh prefs the daily timer starts a full day ahead, with a target and a reward of 0.
		Assert.Matches(@"dailyTimeText: Next Mission IN 23:59:\d\d", screen);
		Assert.Contains("Distance_Challange: Cover 0 m", screen);
		Assert.Contains("Coin_Reward: 0", screen);
		Run("click Back");
		Assert.Contains("[Home]", screen);
		Assert.DoesNotContain("ChallangePanel", screen);
	}

	[Fact]
	public void TheDailyTimerResetsOnlyOnceItsTimeHasCome()
	{
		// The time is stored in round-trip "o" form; an hour ahead shows as 00:59.
		PlayerPrefs.SetString("NextRewardTime", DateTime.Now.AddHours(1).ToString("o"));
		Run("click Challenge");
		Assert.Matches(@"Next Mission IN 00:59:\d\d", screen);
		// Once the stored time has passed, a single 0.1 s step resets the timer to a day.
		PlayerPrefs.SetString("NextRewardTime", DateTime.Now.AddSeconds(-1).ToString("o"));
		Run("wait 0.1");
		Assert.Matches(@"Next Mission IN 23:59:\d\d", screen);
	}

	[Fact]
	public void SoundsPlayAndStopByName()
	{
		Assert.True(AudioManager.instance.sounds.Single(s => s.SoundName == "bg").source.loop);
		Run("click Endless", "wait 3.5");
		Assert.Contains("MoverStart", screen);
		Run("touch SideCol");
		Assert.DoesNotContain("MoverStart", screen);
		Assert.Contains("Drop", screen);
	}

	[Fact]
	public void NamesLoadFromResourcesWhenTheSceneStarts()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Names.txt");
		string text = File.ReadAllText(file);
		string[] lines = File.ReadAllLines(file);
		// The names are every line of Names.txt after the first.
		Assert.Equal(lines.Skip(1), nameGenerator.instance.firstnames);
		try
		{
			// Rewriting the file with CRLF line breaks and restarting must give the same names, so
			// no carriage return is left on a name.
			File.WriteAllText(file, string.Join("\r\n", lines));
			GrassCutHost.Start();
			Assert.Equal(lines.Skip(1), nameGenerator.instance.firstnames);
		}
		finally
		{
			// Puts back the exact original text even if an assertion fails.
			File.WriteAllText(file, text);
		}
	}
}
