/*
 * Checks two parts of Saver. GetPossibleSign picks a signOriginal row by GameManager.lvl. Saved
 * parameter levels written to PlayerPrefs are read back on Restart, and then Play builds the
 * driving train's stats from them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Saver's choice of speed signs for the level and the train values it hands to the driving scene.
/// </summary>
public class SaverRulesTests : HostTest
{
    /// <summary>
    /// Each flag set to 1 makes that sign's index available, counting 0 for A to 4 for E.
    /// </summary>
    static Sign Row(int level, int a, int b, int c, int d, int e)
    {
        Sign sign = new Sign();
        sign.level = level;
        sign.signA = a;
        sign.signB = b;
        sign.signC = c;
        sign.signD = d;
        sign.signE = e;
        return sign;
    }

    [Theory]
    [InlineData(3, new[] { 1, 3 })]
    [InlineData(0, new[] { 0 })]
    public void GetPossibleSignTakesTheLastRowNotAboveTheLevel(int lvl, int[] signs)
    {
        Saver saver = ScriptableObject.CreateInstance<Saver>();
        saver.signOriginal = new[] { Row(1, 1, 0, 0, 0, 0), Row(3, 0, 1, 0, 1, 0), Row(5, 1, 1, 1, 1, 1) };
        GameManager.lvl = lvl;
        // Level 3 uses the row for 3, giving indices 1 and 3. Level 0 is below every row and falls
        // back to sign 0 alone.
        Assert.Equal(signs, saver.GetPossibleSign());
    }

    [Fact]
    public void SetValuesTakesEachValueFromItsLevel()
    {
        foreach (string key in new[] { "Speed 2", "Acceleration 3", "Brake 1", "Count 3", "Durability 2", "Train0 1", "Train1 4" })
        {
            string[] pair = key.Split(' ');
            // The keys follow the menu's pattern of "param" + id + train index 0.
            PlayerPrefs.SetInt("param" + pair[0] + "0", int.Parse(pair[1]));
        }
        // Restart makes the menu read the new levels before Play carries them into the driving
        // scene.
        Restart();
        Play();
        TrainStast stats = TrainStastController.Instance.stats;
        Assert.Equal(84, stats.speedMax);
        Assert.Equal(11, stats.acceleration);
        Assert.Equal(14, stats.brakepower);
        Assert.Equal(3, stats.carriageCount);
        // The total capacity is expected as three parts, one for each of the three carriages that
        // Count 3 gives.
        Assert.Equal(30 + 60 + 20, stats.totalCapacity);
        Assert.Equal(140, stats.durability);
        // The current durability starts at the maximum.
        Assert.Equal(140, TrainStastController.Instance.status.durability);
    }
}
