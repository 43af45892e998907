/*
 * Checks the limits that the behaviours in JobTests depend on, using the same Play base. These
 * cover the EXP table, stat caps and costs, the assembly board and its shield, the disk cap and
 * SSD, shop prices, and what boxes add to stock. Stock sums the held count of each part,
 * optionally from a given part number on.
 */
using System.Linq;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void MaxExpFollowsItsBands()
    {
        Game();
        var level = Program.Find("Level").GetComponent<PlayerLevel>();
        int[] levels = { 1, 2, 3, 5, 6, 7, 50, 51 };
        // Each level is paired with the MaxEXP at the same position; level 1 needing 15 is what
        // lets 14 EXP plus one click level up in JobTests.
        Assert.Equal(new long[] { 15, 34, 57, 135, 372, 560, 709716, 748608 }, levels.Select(level.MaxEXP));
    }

    [Fact]
    public void StatsStopAtTheirCapsAndNeedTheirPoints()
    {
        Game();
        var status = StatusManager.Instance;
        (status.CriticalPoint, status.LuckPoint, status.DiskPoint, status.StatPoint) = (30, 30, 6, 10);
        Press("Menu", "Status", "Critical Slot/Upgrade", "Luck Slot/Upgrade", "Disk Slot/Upgrade");
        Assert.Equal((30, 30, 6, 10), (status.CriticalPoint, status.LuckPoint, status.DiskPoint, status.StatPoint));
        (status.CriticalPoint, status.LuckPoint, status.DiskPoint, status.StatPoint) = (0, 0, 0, 1);
        Press("Critical Slot/Upgrade", "Luck Slot/Upgrade", "Disk Slot/Upgrade");
        Assert.Equal((0, 0, 0, 1), (status.CriticalPoint, status.LuckPoint, status.DiskPoint, status.StatPoint));
    }

    [Fact]
    public void TheBoardWaitsForAllThreePartsCapsTheRateAndReturnsPartsOnClose()
    {
        Game();
        Data.Coin = 1000;
        StatusManager.Instance.LuckPoint = 2;
        // With only a CPU on the board, Assemble shows no message. The CPU leaves stock while on
        // the board, and Close puts it back.
        Press("Menu", "Tune", "Change CPU", "CPU 1/Buy", "CPU 1/Use", "Assemble");
        Assert.False(Shown("Assemble Message"));
        Assert.StartsWith("CPU 1 x 0", Text("CPU 1/Info"));
        Press("Close");
        Assert.StartsWith("CPU 1 x 1", Text("CPU 1/Info"));
        Press("Tune");
        Board(1);
        // Luck 2 appears as a bonus added to a rate of 100.
        Assert.Equal("Assemble Success Rate : 100 + 2%", Text("Rate"));
    }

    [Fact]
    public void AFailedBuildLosesThePartsUnlessTheShieldReturnsThemOnce()
    {
        Game();
        Data.Coin = 10000;
        Press("Menu", "Tune");
        // Under the seed fixed in Play, this build of part 5 of each kind fails and all three
        // parts are lost.
        Board(5);
        Press("Assemble", "Close");
        Assert.Equal("Failed!!", Text("Assemble Message/Message"));
        Assert.Equal(0, Stock());
        ShopManager.Instance.ProtectShield = 1;
        // With the shield selected, the same failing build returns the three parts and uses up the
        // shield. After a reload the parts remain and no CPU is set.
        Press("Tune", "Shield");
        Board(5);
        Press("Assemble");
        Assert.Equal((3, 0), (Stock(), ShopManager.Instance.ProtectShield));
        Assert.StartsWith("CPU 5 x 1", Text("CPU 5/Info"));
        Press("Close");
        Game();
        Assert.Equal(3, Stock());
        Assert.Equal("None", Data.CurCPU);
    }

    [Fact]
    public void OfflineEarningsAreCappedByTheDiskAndDoubledByTheSsd()
    {
        // The earnings from 100000 seconds stop at 512. With SSDPurchased 2, 100 seconds give 200.
        Away(100000);
        Assert.Equal(512, Data.CurSaved);
        Data.CurSaved = 0;
        ShopManager.Instance.SSDPurchased = 2;
        Away(100);
        Assert.Equal(200, Data.CurSaved);
    }

    [Fact]
    public void ShopItemsNeedTheirGemsTheSsdSellsOnceAndAResetRefundsItsPrice()
    {
        Game();
        var shop = ShopManager.Instance;
        Press("Menu", "Shop");
        // Items 1, 1 (1), 2 and 4 cost 8, 30, 90 and 100, and one gem short leaves the gems
        // untouched.
        foreach (var (item, price) in new[] { ("1", 8), ("1 (1)", 30), ("2", 90), ("4", 100) })
        {
            shop.Gem = price - 1;
            Press(item + "/Buy");
            Assert.Equal(price - 1, shop.Gem);
        }
        // SSDPurchased reads 1 with nothing bought. With 200 gems the second SSD press is refused,
        // leaving 200 - 90 = 110.
        Assert.Equal((0, 1), (Stock(), shop.SSDPurchased));
        shop.Gem = 200;
        Press("2/Buy", "2/Buy");
        Assert.Equal((110, 2), (shop.Gem, shop.SSDPurchased));
        shop.Gem = 100;
        Press("4/Buy");
        Assert.Equal((0, 1), (shop.Gem, shop.ProtectShield));
        var status = StatusManager.Instance;
        (status.PowerPoint, status.CriticalPoint, status.LuckPoint, status.DiskPoint) = (1, 1, 1, 1);
        // Item 3 costs 8: 7 gems buy nothing, while 10 leave 2, clear the four stat levels and
        // refund them as 8 points.
        shop.Gem = 7;
        Press("3/Buy");
        Assert.Equal((7, 0), (shop.Gem, status.StatPoint));
        shop.Gem = 10;
        Press("3/Buy");
        Assert.Equal((2, 8, 0), (shop.Gem, status.StatPoint, status.PowerPoint + status.CriticalPoint + status.LuckPoint + status.DiskPoint));
    }

    [Fact]
    public void BoxesAddToTheSavedCountsAndTheSpecialBoxDrawsFromTheFifthPartOn()
    {
        Game();
        Data.Coin = 10000;
        Press("Menu", "Tune", "Change CPU", "Change Ram", "Change GPU");
        foreach (string kind in new[] { "CPU", "RAM", "GPU" })
            for (int i = 1; i <= 5; i++) Press(kind + " " + i + "/Buy");
        Game();
        ShopManager.Instance.Gem = 8 + 30 * 3;
        Press("Menu", "Shop", "1/Buy", "1 (1)/Buy", "1 (1)/Buy", "1 (1)/Buy");
        // The 15 bought parts plus one normal and three special boxes give 19, and six parts are
        // numbered 5, three more than were bought.
        Assert.Equal(15 + 4, Stock());
        Assert.Equal(3 + 3, Stock(5));
        Game();
        Assert.Equal(15 + 4, Stock());
    }
}
