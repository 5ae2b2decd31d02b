/*
 * Follows a match from the loader scene through play to victory, defeat and leaving. Host.Load
 * wipes PlayerPrefs, so energy, crystals, coins, stars and tries start from their defaults in each
 * test, while MatchInfo.instance.levelId picks the level that the loader opens. Outcomes are read
 * from GameController.instance, PlayerInfo, PlayerPrefs keys, screen text and analytics events,
 * and dialogs are driven by their GUI labels.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.Analytics.Analytics;

public class MatchTests
{
    [Fact]
    public void LoaderFillsItsBarAndLoadsTheLevelScene()
    {
        // The loader reports 0.9 after one frame and swaps to the level on the next. Level 2 then
        // starts with 200 silver, where Level1 starts with 150.
        Host.Load("GameLoader", 2);
        var bar = Host.Find<SceneLoading>().loadingBar;
        Engine.Step();
        Assert.Equal(0.9f, bar.fillAmount);
        Engine.Step();
        Assert.Null(Host.Find<SceneLoading>());
        Assert.Equal(200, GameController.instance.silver);
    }

    [Fact]
    public void MatchStartsWithTheLevelsSilverAndHealth()
    {
        Host.Load("Level1");
        var game = GameController.instance;
        Assert.True(game.isPlaying);
        // The screen shows 150 silver and 20 health, followed by 0.
        Assert.True(Host.Shows("150\n20\n0"));
        Assert.True(Host.Playing("fight_music"));
        Assert.False(PanelManager.GetInstance(typeof(TopPanel)).IsVisible());
        Assert.Equal(1, PlayerPrefs.GetInt("Level_1_tries"));
        Assert.Contains("level_1_started", events);
        // Bounds run from 0 to 12 on x and from 0 to 4 on z. The camera test stops at this maxX of
        // 12.
        Assert.Equal(new[] { 0f, 12f, 0f, 4f }, new[] { game.minX, game.maxX, game.minZ, game.maxZ });
    }

    [Fact]
    public void EnergyGrowsByOneEveryThreeMinutes()
    {
        Host.Load("Level1");
        // lastAddedEnergy is stored as a string of Utils.GetCurrentTime seconds.
        long now = Utils.GetCurrentTime();
        // The first start only notes the time.
        Assert.InRange(long.Parse(PlayerPrefs.GetString("lastAddedEnergy")), now - 100, now + 100);
        Assert.Equal(30, PlayerInfo.Get(PlayerInfo.Param.Energy));

        // Seven minutes back gives two whole three-minute steps, taking energy from 30 to 32; the
        // leftover minute adds nothing. LoadScene is called directly so that PlayerPrefs survive,
        // unlike with Host.Load.
        PlayerPrefs.SetString("lastAddedEnergy", (now - 7 * 60).ToString());
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
        Engine.Step();
        Assert.Equal(32, PlayerInfo.Get(PlayerInfo.Param.Energy));
    }

    [Fact]
    public void ClearedLevelWinsStarsCoinsAndTheNextLevel()
    {
        Host.Load("Level1");
        // Forty seconds clear all 8 bots of Level1, worth the same 90 coins and 3 crystals as the
        // 20-health row below, and level 2 opens.
        Host.Run(40);
        Assert.NotNull(Host.Find<VictoryDialog>());
        Assert.Equal(8, GameController.instance.kills);
        Assert.Equal(90, PlayerInfo.Get(PlayerInfo.Param.Coins));
        Assert.Equal(3, PlayerInfo.Get(PlayerInfo.Param.Crystals));
        Assert.Equal(2, Levels.GetLastOpened());
        Assert.Contains("level_1_finished", events);

        // A worse result keeps the best stars.
        Levels.GetLevel(1).CompleteLevel(1);
        Assert.Equal(3, PlayerPrefs.GetInt("Level_1_stars"));
        // MENU leaves the victory dialog, and the menu scene is in place after one more frame.
        Host.Click(Localizator.s("MENU"));
        Engine.Step();
        Assert.NotNull(Host.Find<MenuController>());
    }

    [Theory]
    [InlineData(7, 0, 25, 0)]
    [InlineData(8, 1, 30, 1)]
    [InlineData(14, 2, 60, 2)]
    [InlineData(20, 3, 90, 3)]
    public void StarsFollowTheHealthThresholds(float health, int stars, float coins, float crystals)
    {
        // Victory is called directly after health is set. Health 7 gives no star and 25 coins, 8
        // gives one star, 14 gives two and 20 gives three, with 30, 60 and 90 coins and, in these
        // rows, as many crystals as stars.
        Host.Load("Level1");
        var game = (OfflineGameController)GameController.instance;
        game.health = health;
        game.Victory();
        Assert.Equal(stars, PlayerPrefs.GetInt("Level_1_stars"));
        Assert.Equal(coins, PlayerInfo.Get(PlayerInfo.Param.Coins));
        Assert.Equal(crystals, PlayerInfo.Get(PlayerInfo.Param.Crystals));
    }

    [Fact]
    public void DefeatShowsAnAdAndRestartCostsTenEnergy()
    {
        Host.Load("Level1");
        // Taking 25 from 20 health stops at 0. The console is captured only around the
        // subtraction, so ShowAd is printed during that change, and the defeat dialog opens on the
        // next frame.
        var log = Host.Log(() => GameController.instance.health -= 25);
        Engine.Step();
        Assert.Equal(0, GameController.instance.health);
        Assert.True(Host.Shows("YOU DEAD"));
        Assert.True(Host.Playing("hurt"));
        Assert.Contains("ShowAd", log);
        Assert.Contains("loose", events);
        Assert.True(PanelManager.GetInstance(typeof(TopPanel)).IsVisible());
        // Later hits at zero health don't reopen the dialog.
        GameController.instance.health -= 1;
        Engine.Step();
        // Assert.Single counts every Popup, so a second dialog would fail here.
        Assert.Single(Object.FindObjectsOfType<Dordevel.Popup>());

        // Restart takes 10 of the 30 energy and opens the loader on the next frame.
        Host.Click("Restart");
        Assert.Equal(20, PlayerInfo.Get(PlayerInfo.Param.Energy));
        Engine.Step();
        Assert.NotNull(Host.Find<SceneLoading>());
    }

    [Fact]
    public void RestartShortOfEnergyGoesThroughTheShopBackToTheDefeatDialog()
    {
        Host.Load("Level1");
        // 30 minus 25 leaves 5 energy, below the 10 that a restart costs.
        PlayerInfo.Add(PlayerInfo.Param.Energy, -25);
        GameController.instance.health = 0;
        Engine.Step();
        // The refused restart replaces the defeat dialog with an energy warning within two frames.
        Host.Click("Restart");
        Host.Run(0.2f);
        Assert.True(Host.Shows(Localizator.s("NOT_ENOUGHT_ENERGY")));
        Assert.False(Host.Shows("YOU DEAD"));

        Host.Click(Localizator.s("OPEN SHOP"));
        Assert.True(Host.Shows("[" + Localizator.s("energy") + "]"));
        // Closing the shop brings back the defeat dialog, with energy still at 5.
        Host.Click(Localizator.s("CLOSE"));
        Host.Run(0.2f);
        Assert.True(Host.Shows("YOU DEAD"));
        Assert.Equal(5, PlayerInfo.Get(PlayerInfo.Param.Energy));

        Host.Click("Go To Menu");
        Engine.Step();
        Assert.NotNull(Host.Find<MenuController>());
    }

    [Fact]
    public void LeavingOpensTheMenusLevelsWhoseButtonsStartALevel()
    {
        Host.Load("Level1");
        var game = GameController.instance;
        // LeaveGame stops play at once. The next frame shows the menu without its Title, and the
        // Level2 button there sets levelId 2 and opens the loader.
        Host.Find<GameController>().LeaveGame();
        Assert.False(game.isPlaying);
        Engine.Step();
        Assert.Null(GameObject.Find("Title"));

        Host.Press("Level2");
        Engine.Step();
        Assert.Equal(2, MatchInfo.instance.levelId);
        Assert.NotNull(Host.Find<SceneLoading>());
    }
}
