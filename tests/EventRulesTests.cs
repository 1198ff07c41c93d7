/*
 * Checks GamesEvent subclasses by feeding them reports through AddBool and reading isActive or
 * GameManager.money. Report turns tokens such as "A+" into a caller name and a flag. Make creates
 * the event and sets its needCount field by reflection. The money-reward test runs Play first and
 * installs a one-row reward table whose name matches the event's.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The GamesEvent kinds: when a condition becomes active and when a reward is paid.
/// </summary>
public class EventRulesTests : HostTest
{
    /// <summary>
    /// Reports like "A+ B-": a caller name, then + for true or - for false.
    /// </summary>
    static void Report(GamesEvent e, string reports)
    {
        foreach (string report in reports.Split(' '))
        {
            // The caller name is only the first character and the flag is the second, so each
            // token must be exactly two characters.
            e.AddBool(report[1] == '+', report.Substring(0, 1));
        }
    }

    static T Make<T>(int needCount) where T : GamesEvent
    {
        T e = ScriptableObject.CreateInstance<T>();
        // This name matches the RewardInfo row named Test in the money test.
        e.name = "Test";
        // GetField without binding flags finds only a public instance field, declared on T or
        // inherited; for any other field it returns null and SetValue would throw.
        typeof(T).GetField("needCount").SetValue(e, needCount);
        return e;
    }

    [Theory]
    [InlineData("A+ B+", true)]
    [InlineData("A+", false)]
    [InlineData("A+ A+", false)]
    [InlineData("A- B+ C+", false)]
    public void BrokenNeedsEnoughCallersAllTrue(string reports, bool active)
    {
        GamesEventBroken broken = Make<GamesEventBroken>(2);
        Report(broken, reports);
        // A repeated caller counts once, so "A+ A+" stays inactive. A false report keeps the event
        // inactive even when enough other callers are true.
        Assert.Equal(active, broken.isActive);
    }

    [Fact]
    public void BrokenClearForgetsCallersAndFalses()
    {
        GamesEventBroken broken = Make<GamesEventBroken>(2);
        Report(broken, "A- B+");
        // Clear must forget both A's false report and the callers seen so far, so a later A+ and
        // B+ alone activate it and a second Clear turns it off again.
        broken.Clear();
        Report(broken, "A+");
        Assert.False(broken.isActive);
        Report(broken, "B+");
        Assert.True(broken.isActive);
        broken.Clear();
        Assert.False(broken.isActive);
    }

    [Theory]
    [InlineData(1, "A+ A+ B+", 80)]
    [InlineData(2, "A+ B+", 40)]
    [InlineData(1, "A- B+", 0)]
    public void MoneyRewardPaysOnEachNewPassingReport(int needCount, string reports, float money)
    {
        Play();
        RewardInfo row = new RewardInfo();
        row.name = "Test";
        row.valueMoney = 40;
        Find<GameManager>().rewardInfo = new[] { row };
        GamesEventMoneyReward reward = Make<GamesEventMoneyReward>(needCount);
        Report(reward, reports);
        // Each payout is 40. With needCount 1, "A+ A+ B+" pays twice because A's repeat is not
        // new; with needCount 2, B completes the pair once; a false from A blocks payment.
        // isActive is expected true in every case.
        Assert.Equal(money, GameManager.money);
        Assert.True(reward.isActive);
    }
}
