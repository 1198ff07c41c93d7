/*
 * Checks money, XP and level bookkeeping on GameManager's static fields in the driving scene, and
 * the menu's XP cheat without it. Each test sets the statics directly, calls one method and then
 * reads the statics and the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Money, XP and level rules: GameManager in the driving scene, the XP cheat in the menu.
/// </summary>
public class ProgressRulesTests : HostTest
{
    [Theory]
    [InlineData(9, 249, 1, 250)]
    [InlineData(10, 0, 2, 60)]
    public void AddXpLevelsUpOnReachingTheCap(int amount, int xp, int lvl, int cap)
    {
        Play();
        GameManager.xp = 240;
        // Starting from 240 XP with a cap of 250: adding 9 leaves 249, still below the cap. Adding
        // 10 reaches the cap, so XP restarts at 0, the level becomes 2 and the cap becomes 60.
        Find<GameManager>().AddXp(amount);
        Assert.Equal(xp, GameManager.xp);
        Assert.Equal(lvl, GameManager.lvl);
        Assert.Equal(cap, GameManager.currentLvlCup);
        Assert.Equal("LVL " + lvl, Text("Level"));
        // The bar shows xp / cap, compared to three decimal places.
        Assert.Equal((float)xp / cap, Commands.Find("XpBar").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void AddMoneyNeverGoesBelowZero()
    {
        Play();
        GameManager.money = 10;
        // Money is held at zero: 10 - 30 gives 0, not -20.
        Find<GameManager>().AddMoney(-30);
        Assert.Equal(0, GameManager.money);
    }

    [Theory]
    [InlineData("Test", 70, 7, 90)]
    [InlineData("Unknown", 100, 0, 100)]
    public void AddRewardAppliesTheNamedRow(string name, float money, float xp, float durability)
    {
        Play();
        GameManager game = Find<GameManager>();
        RewardInfo row = new RewardInfo();
        row.name = "Test";
        row.valueMoney = -30;
        row.valueXp = 7;
        row.valueDurability = -10;
        game.rewardInfo = new[] { row };
        GameManager.money = 100;
        TrainStastController.Instance.stats.durability = 100;
        TrainStastController.Instance.status.durability = 100;
        // The Test row applies -30 money, +7 XP and -10 durability, so 100 becomes 70, 0 becomes 7
        // and 100 becomes 90. A name with no row changes nothing.
        game.AddReward(name);
        Assert.Equal(money, GameManager.money);
        Assert.Equal(xp, GameManager.xp);
        Assert.Equal(durability, TrainStastController.Instance.status.durability);
    }

    [Fact]
    public void CheatXpRaisesExactlyOneLevel()
    {
        GameManager.xp = 30;
        // Unlike AddXp, the cheat keeps the current XP (30) and raises only the level and its cap.
        Do("click ShopManager CheatBtnXP");
        Assert.Equal(30, GameManager.xp);
        Assert.Equal(2, GameManager.lvl);
        Assert.Equal(60, GameManager.currentLvlCup);
        Assert.Equal("LEVEL 2", Text("Level"));
    }
}
