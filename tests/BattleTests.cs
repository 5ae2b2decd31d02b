/*
 * Plays Level1 and the tutorial scene through Host, which wipes PlayerPrefs, analytics events and
 * the time scale on each load and then advances the engine in 0.1 second frames. Taps reach field
 * objects as OnMouseDown messages, Press fires a uGUI button's listeners at once, and Click hits
 * an immediate-mode GUI label and then runs two frames. Each test reads the outcome from
 * GameController.instance, PlayerInfo, the playing sounds, the drawn screen text and the recorded
 * analytics events, so towers, menus, dialogs and pools are checked only through what they change
 * there.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.Analytics.Analytics;

public class BattleTests
{
    [Fact]
    public void TowersKillTheWavesBotsAndBotsThatGetThroughCostHealth()
    {
        Host.Load("Level1");
        Host.Run(7);
        // Within 7 seconds the cannon already standing at PlaceA kills the first bot, taking
        // silver from the starting 150 to 160 with no health lost.
        Assert.Equal(1, GameController.instance.kills);
        Assert.Equal(160, GameController.instance.silver);
        Assert.True(Host.Playing("Explosion"));
        Assert.Equal(20, GameController.instance.health);

        // Without that tower the next bot gets through, taking one of the 20 health points and
        // playing the hurt sound.
        Host.Find<TowerPlace>("PlaceA").DestroyTower();
        Host.Run(7);
        Assert.Equal(19, GameController.instance.health);
        Assert.True(Host.Playing("hurt"));
    }

    [Fact]
    public void ClickOnAFieldCubeOpensItsMenuAndElsewhereClosesIt()
    {
        Host.Load("Level1");
        Host.Tap("PlaceB");
        Assert.NotNull(GameObject.Find("BuildMenu"));
        Host.Tap("Road");
        Assert.Null(GameObject.Find("BuildMenu"));
        Host.Tap("PlaceB");
        // Cube counts as elsewhere: tapping it with the build menu open closes the menu, as the
        // tap on Road did.
        Host.Tap("Cube");
        Assert.Null(GameObject.Find("BuildMenu"));
    }

    [Fact]
    public void EmptyPlaceBuildsForSilverAndAutoBuildStartsWithATower()
    {
        Host.Load("Level1");
        // PlaceA already holds a level 1 cannon after the first frame, before any tap.
        var auto = Host.Find<TowerPlace>("PlaceA").tower;
        Assert.Equal(Constants.TowerType.Cannon, auto.type);
        Assert.Equal(1, auto.level);

        Host.Tap("PlaceB");
        // The build menu lists the arrow at 60 and the cannon at 100, so building the arrow takes
        // 150 silver down to 90.
        Assert.True(Host.Shows("60\n100"));
        Host.Press("BuildArrow");
        var place = Host.Find<TowerPlace>("PlaceB");
        Assert.Equal(Constants.TowerType.Arrow, place.tower.type);
        Assert.Equal(90, GameController.instance.silver);
        // unlockedStaff is hidden while a tower stands and shown again once the place is empty, as
        // the sell test checks.
        Assert.False(place.unlockedStaff.activeSelf);
        Assert.Null(GameObject.Find("BuildMenu"));

        // Short of silver nothing is built.
        place.DestroyTower();
        Host.Tap("PlaceB");
        // 90 silver is below the cannon's 100, so the place stays empty and the not_enough2 sound
        // plays instead.
        Host.Press("BuildCannon");
        Assert.Null(place.tower);
        Assert.True(Host.Playing("not_enough2"));
    }

    [Fact]
    public void LockedPlaceUnlocksForOneCrystalOrOffersTheShop()
    {
        Host.Load("Level1");
        var place = Host.Find<TowerPlace>("PlaceLocked");
        Host.Tap("PlaceLocked");
        // One frame lets the dialog draw. With no crystals it pauses time and offers the shop, and
        // closing the shop sets the time scale back to 1.
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.Shows(Localizator.s("NOT_ENOUGHT_CRYSTALS")));
        Host.Click(Localizator.s("OPEN SHOP"));
        Assert.True(Host.Shows("[" + Localizator.s("no_ads") + "]"));
        Host.Click(Localizator.s("CLOSE"));
        Assert.Equal(1, Time.timeScale);

        // A price of 0 is charged as one crystal; the close button resumes time too.
        PlayerInfo.Add(PlayerInfo.Param.Crystals, 1);
        Host.Tap("PlaceLocked");
        Engine.Step();
        // With one crystal the unlock dialog shows its close button X and the price 1.
        Assert.True(Host.Shows("[X]\n1\n"));
        Host.Click("X");
        Assert.Equal(1, Time.timeScale);
        Assert.True(place.isLocked);
        Host.Tap("PlaceLocked");
        Host.Click(Localizator.s("UNLOCK"));
        // Unlocking takes the single crystal, shows the place's unlockedStaff and records the
        // unlock_tower_silver event.
        Assert.False(place.isLocked);
        Assert.True(place.unlockedStaff.activeSelf);
        Assert.Equal(0, PlayerInfo.Get(PlayerInfo.Param.Crystals));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("unlock_tower_silver", events);
    }

    [Fact]
    public void UpgradePaysSilverThenCrystalsElseOffersTheShopAndStopsAtTheLastLevel()
    {
        Host.Load("Level1");
        var tower = Host.Find<TowerPlace>("PlaceA").tower;
        Host.Tap("PlaceA");
        var menu = Host.Find<UpdateMenuFollower>();
        // A level 1 cannon upgrades for 150 and sells for 75, three quarters of its 100 build
        // price.
        Assert.Equal("150", menu.upgradePrice.text);
        Assert.Equal("75", menu.sellPrice.text);
        // The upgrade spends all 150 starting silver.
        Host.Press("Upgrade");
        Assert.Equal(2, tower.level);
        Assert.Equal(0, GameController.instance.silver);

        Host.Tap("PlaceA");
        // With 0 silver, the second upgrade offers the shop. The shop pauses time, and closing it
        // resumes time without upgrading.
        Host.Press("Upgrade");
        Host.Click(Localizator.s("OPEN SHOP"));
        Assert.Equal(0, Time.timeScale);
        Host.Click(Localizator.s("CLOSE"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, tower.level);

        // Silver is still 0, so BUY pays for level 3 in crystals, and 9 crystals leave 0.
        PlayerInfo.Add(PlayerInfo.Param.Crystals, 9);
        Host.Tap("PlaceA");
        Host.Press("Upgrade");
        Host.Click(Localizator.s("BUY"));
        Assert.Equal(3, tower.level);
        Assert.Equal(0, PlayerInfo.Get(PlayerInfo.Param.Crystals));

        Host.Tap("PlaceA");
        // At level 3 the upgrade button is disabled, with its child 1 shown and child 2 hidden,
        // which marks the last level.
        var upgrade = Host.Find<UnityEngine.UI.Button>("Upgrade");
        Assert.False(upgrade.interactable);
        Assert.True(upgrade.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(upgrade.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void SellPaysThreeQuartersOfThePriceAndEmptiesThePlace()
    {
        Host.Load("Level1");
        var place = Host.Find<TowerPlace>("PlaceA");
        Host.Tap("PlaceA");
        // Upgrading to level 2 spends all 150 silver, so the sale alone sets the silver that
        // follows.
        Host.Press("Upgrade");
        Host.Tap("PlaceA");
        Host.Press("Sell");
        Assert.Null(GameObject.Find("UpdateMenu"));
        // Sell first closes the update menu and asks for confirmation. Confirming pays 112, which
        // is three quarters of 150 rounded down, and empties the place.
        Host.Click(Localizator.s("SELL"));
        Assert.Equal(112, GameController.instance.silver);
        Assert.Null(place.tower);
        Assert.True(place.unlockedStaff.activeSelf);
        Assert.Contains("sell_tower_Cannon", events);
    }

    [Fact]
    public void TutorialWaitsForATowerThenSendsOneEnemyToWin()
    {
        Host.Load("Tutorial", 0);
        Assert.True(Host.Shows(Localizator.s("tutorial_1")));
        // For two seconds with no tower, the arrow hint appears and no bot spawns.
        Host.Run(2);
        Assert.NotNull(GameObject.Find("Arrow"));
        Assert.Null(Host.Find<BotController>());

        Host.Tap("PlaceA");
        Host.Press("BuildCannon");
        // Building the cannon hides the arrow, shows the second hint and sends a bot within 0.6
        // seconds.
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("Arrow"));
        Assert.True(Host.Shows(Localizator.s("tutorial_2")));
        Assert.NotNull(Host.Find<BotController>());

        // The one bot falls to the cannon within 8 seconds, which wins the tutorial and records
        // tutorial_finished.
        Host.Run(8);
        Assert.NotNull(Host.Find<VictoryDialog>());
        Assert.Contains("tutorial_finished", events);
    }

    [Fact]
    public void ExplosionsComeFromThePoolsAndAFullPoolIsSkipped()
    {
        Host.Load("Level1");
        var manager = ExplosionManager.GetInstance();
        // Explode takes a pooled explosion, places it at the point, scales it by the second
        // argument and plays its sound. After 1.2 seconds the explosion is inactive again, so
        // FindObjectOfType no longer sees it.
        manager.Explode(new Vector3(1, 2, 3), 2);
        var explosion = Host.Find<ExplosionController>();
        Assert.Equal(new Vector3(1, 2, 3), explosion.transform.position);
        Assert.Equal(2, explosion.transform.localScale.x);
        Assert.True(Host.Playing("Explosion"));
        Host.Run(1.2f);
        Assert.Null(Host.Find<ExplosionController>());

        // Passing true also counts inactive children, giving the whole pool of 60. Activating them
        // all leaves none free, so the next Explode plays no sound.
        var all = manager.GetComponentsInChildren<ExplosionController>(true);
        Assert.Equal(60, all.Length);
        foreach (var e in all)
            e.gameObject.SetActive(true);
        Dordevel.SoundManager.Stop("Explosion");
        manager.Explode(Vector3.zero);
        Assert.False(Host.Playing("Explosion"));

        // A manager already in the scene is found and gets its pools too.
        Host.Load("Level1");
        var placed = new GameObject().AddComponent<ExplosionManager>();
        Assert.Same(placed, ExplosionManager.GetInstance());
        placed.Explode(Vector3.zero);
        Assert.NotNull(Host.Find<ExplosionController>());
    }
}
