/*
 * Checks one player-facing behaviour per test through the Play base. Each test loads a scene and
 * sets counters directly on DataManager, StatusManager or ShopManager. It then presses buttons by
 * name and advances the clock with Engine.Run or Engine.Frame. Finally it asserts on stored values
 * and shown texts. Ad calls are checked through the console output that Logged captures.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test for each job of shared/JOBS.md.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartLoadsGameSceneAndShowsAnInterstitial()
    {
        string log = Logged(() => Press("Start"));
        Assert.NotNull(Program.Find("HUD/Computer"));
        Assert.Contains("Ad: interstitial", log);
    }

    [Fact]
    public void ExitQuitsWithTheTimeOfLeavingSaved()
    {
        // Start enters GameScene, and Menu then Menu scene return to MainScene, so Exit is pressed
        // from the main menu; afterwards both the quit flag and the LastPlayTime key are expected.
        Press("Start", "Menu", "Menu scene", "Exit");
        Assert.True(Engine.quit);
        Assert.True(PlayerPrefs.HasKey("LastPlayTime"));
    }

    [Fact]
    public void ClickingTheComputerEarnsItsValueAndDoubleOnACritical()
    {
        Game();
        StatusManager.Instance.PowerPoint = 2;
        Press("Computer");
        // With PowerPoint 2, one click is expected to give 3 coins and 1 EXP, and the amount must
        // also appear on screen.
        Assert.Equal((3, 1), (Data.Coin, Data.EXP));
        Assert.Contains("3", Program.Screen());
        // CriticalPoint 99 is expected to make the next click critical, paying double the plain 3,
        // so the total becomes 3 + 6.
        StatusManager.Instance.CriticalPoint = 99;
        Press("Computer");
        Assert.Equal(3 + 6, Data.Coin);
        Assert.Contains("6", Program.Screen());
    }

    [Fact]
    public void EachSecondEarnsCoinPerSecTimesTheRamCoef()
    {
        Game();
        Data.CoinPerSec = 3;
        Data.CurRamcoef = 2f;
        // One second at 3 coins per second with a RAM coefficient of 2 should add 3 × 2 = 6 coins.
        Engine.Run(1);
        Assert.Equal(6, Data.Coin);
        Assert.Contains("6", Program.Screen());
        // The HUD texts are read only after one more frame, and the Per Sec line shows the two
        // factors apart rather than their product.
        Engine.Frame();
        Assert.Equal(" COIN : 6", Text("HUD/Coin"));
        Assert.Equal("Per Sec : 3 x 2", Text("HUD/Per Sec"));
    }

    [Fact]
    public void ReachingMaxExpLevelsUpWithThreeStatPoints()
    {
        Game();
        // Level 1 needs 15 EXP (see RuleTests), so 14 plus the click's 1 reaches it: the level
        // becomes 2, EXP restarts at 0 and 3 stat points are granted.
        Data.EXP = 14;
        Press("Computer");
        Assert.Equal((2, 0, 3), (Data.Level, Data.EXP, StatusManager.Instance.StatPoint));
        Assert.Equal(" LV 2", Text("Level/LV"));
    }

    [Fact]
    public void OverclockWorksOnlyWhenFullAndDoublesIncomeUntilDrained()
    {
        Game();
        // A half-full gauge must leave the press without effect, so the factor stays 1.
        Data.Gauge = 0.5f;
        Press("Overclock");
        Engine.Run(1);
        Assert.Equal(1, DataManager.overclock);
        Data.Gauge = 1f;
        // With a full gauge the factor becomes 2, and at CoinPerSec 1 the next second adds 2
        // coins. Two more seconds later the factor is back to 1.
        Engine.Frame();
        Press("Overclock");
        Engine.Run(1);
        Assert.Equal(2, DataManager.overclock);
        Assert.Equal("Per Sec : 1 x 2", Text("HUD/Per Sec"));
        int coins = Data.Coin;
        Engine.Run(1);
        Assert.Equal(coins + 2, Data.Coin);
        Engine.Run(2);
        Assert.Equal(1, DataManager.overclock);

        // Turning the button off and on during an overclock is expected to end it, bringing the
        // factor back to 1 a second later.
        GameObject button = Program.Find("Overclock");
        Data.Gauge = 1f;
        Engine.Frame();
        Press("Overclock");
        Engine.Run(1);
        button.SetActive(false);
        button.SetActive(true);
        Engine.Run(1);
        Assert.Equal(1, DataManager.overclock);
    }

    [Fact]
    public void OfflineEarningsWaitOnTheDiskUntilCollected()
    {
        // Away sets LastPlayTime 100 seconds back, so 100 coins wait out of a capacity of 512.
        // Pressing the disk moves them to Coin and empties it.
        Away(100);
        Assert.Equal("Saved Coins : \n100\n / 512", Text("Disk/Saved"));
        Press("Disk");
        Assert.Equal((100, 0), (Data.Coin, Data.CurSaved));
    }

    [Fact]
    public void BoughtPartsAreKeptOverARestart()
    {
        Game();
        (Data.Coin, Data.CoinPerSec) = (100, 0);
        Press("Menu", "Tune", "Change CPU", "CPU 1/Buy", "Change Ram", "RAM 1/Buy", "Change GPU", "GPU 1/Buy");
        // CPU 1 and RAM 1 cost 10 each and GPU 1 costs 20. CoinPerSec is zeroed so no income mixes
        // into the count. The later reload stands for a restart.
        Assert.Equal(100 - 10 - 10 - 20, Data.Coin);
        Game();
        Assert.StartsWith("CPU 1 x 1", Text("CPU 1/Info"));
        Assert.StartsWith("RAM 1 x 1", Text("RAM 1/Info"));
        Assert.StartsWith("Num : 1", Text("GPU 1/Info"));
    }

    [Fact]
    public void AssemblingSetsTheNewComputer()
    {
        Game();
        Data.Coin = 1000;
        Press("Menu", "Tune");
        // Board(1) buys and places part 1 of each kind, and a successful build sets both incomes
        // and both coefficients from them.
        Board(1);
        Press("Assemble");
        Assert.Equal("Success!!", Text("Assemble Message/Message"));
        Assert.Equal((2, 2, 1.5f, 1.5f), (Data.CoinPerClick, Data.CoinPerSec, Data.CurCPUcoef, Data.CurRamcoef));
        Assert.Equal(("CPU 1", "RAM 1", "GPU 1"), (Data.CurCPU, Data.CurRam, Data.CurGPU));
    }

    [Fact]
    public void StatusPointsBuyEachStat()
    {
        Game();
        // Eight points buy one level of each of the four stats and leave none, and Critical level
        // 1 shows a 2% bonus.
        StatusManager.Instance.StatPoint = 8;
        Press("Menu", "Status", "Power Slot/Upgrade", "Critical Slot/Upgrade", "Luck Slot/Upgrade", "Disk Slot/Upgrade");
        Assert.Equal(" Status Point 0", Text("Status Panel/Points"));
        Assert.Equal(" Power  LV 1", Text("Status Panel/Power"));
        Assert.Equal(" Critical  LV 1 / 30", Text("Status Panel/Critical"));
        Assert.Equal(" Luck  LV 1 / 30", Text("Status Panel/Luck"));
        Assert.Equal(" Disk  LV 1 / 6", Text("Status Panel/Disk"));
        Assert.Contains("Critical : 2%", Text("Status Panel/Bonus"));
    }

    [Fact]
    public void ARandomBoxGivesAPartShownInTheChest()
    {
        Game();
        ShopManager.Instance.Gem = 8;
        // Box 1 costs all 8 gems and adds one part, and opening the chest shows the drawn part's
        // name a second later.
        Press("Menu", "Shop", "1/Buy");
        Assert.Equal((0, 1), (ShopManager.Instance.Gem, Stock()));
        Press("Chest");
        Engine.Run(1);
        Assert.Contains(Text("Random Box/Item"), Program.Screen());
        Press("Close Chest", "+5 Gems");
        Assert.False(Shown("Random Box"));
        Assert.Equal("Gems  5", Text("Shop Panel/Gems"));
        Press("Back");
        Assert.False(Shown("Shop Panel"));
    }

    [Fact]
    public void AWatchedAdGivesFourGemsFifteenSecondsLater()
    {
        Game();
        Press("Menu", "Shop");
        Assert.True(Shown("Reward"));
        Assert.Contains("Ad: rewarded video", Logged(() => Press("Watch Ad")));
        // At 14 seconds the gem count is still 0, and one second later it is 4.
        Engine.Run(14);
        Assert.Equal(0, ShopManager.Instance.Gem);
        Engine.Run(1);
        Assert.Equal("Gems  4", Text("Shop Panel/Gems"));
    }

    [Fact]
    public void GemsComeOnlyFromACompletedGemPurchase()
    {
        Game();
        // Pressing the product gives nothing; gems come from the completed-purchase callback, and
        // a completion for gem.1000 leaves the count at 45.
        Press("Menu", "Shop", "gem.45");
        Assert.Equal(0, ShopManager.Instance.Gem);
        var store = UnityEngine.Object.FindObjectOfType<IAPManager>();
        store.OnPurchaseCompleted(new Product("gem.45"));
        Assert.Equal("Gems  45", Text("Shop Panel/Gems"));
        store.OnPurchaseCompleted(new Product("gem.1000"));
        Assert.Equal(45, ShopManager.Instance.Gem);
    }

    [Fact]
    public void AppliedLooksShowOnTheComputerAfterARestart()
    {
        Game();
        Press("Menu", "Customize", "Case2", "Monitor3", "Keyboard4", "Apply");
        Assert.Contains("Successfully Applied!", Program.Screen());
        Press("Customize Panel/+5 Gems");
        Assert.Equal("Gems  5", Text("Customize Panel/Gems"));
        Press("Customize Panel/Exit");
        Game();
        var screen = Program.Screen();
        // After a reload, the screen's bracketed lines list exactly the three applied looks, in
        // order.
        Assert.Equal(new[] { "[Case2]", "[Monitor3]", "[Keyboard4]" }, screen.FindAll(line => line.StartsWith("[")));
    }

    [Fact]
    public void HudButtonsOpenThePanelsGoToTheMenuAndReset()
    {
        Game();
        // A second Menu press hides the slot list again. Afterwards all five panels must be shown
        // at once.
        Press("Menu", "Menu");
        Assert.False(Shown("Menu Slots"));
        Press("Menu", "Tune", "State", "Status", "Customize");
        string log = Logged(() => Press("Shop"));
        Assert.Contains("Ad: banner", log);
        Assert.Contains("Ad: interstitial", log);
        foreach (string panel in new[] { "Tune Panel", "State Panel", "Status Panel", "Shop Panel", "Customize Panel" })
            Assert.True(Shown(panel));
        Data.Coin = 50;
        Data.Level = 4;
        // Reset returns coins to 0 and the level to 1, and Menu scene leads back to MainScene with
        // its Start button.
        Press("Reset");
        Assert.Equal((0, 1), (Data.Coin, Data.Level));
        Press("Menu scene");
        Assert.NotNull(Program.Find("Canvas/Start"));
    }
}
