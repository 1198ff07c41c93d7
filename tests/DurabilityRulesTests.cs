/*
 * Checks DurabilityManager's damage tables, their cell look-ups and its repair timer through the
 * test host. Each table test builds a manager with fixed thresholds through Manager. It then fills
 * the brake or angle table with GenerateStartTable or GenerateAngleTable and compares cell values,
 * cell coordinates or look-up results with worked numbers. Manager calls Play before it touches
 * GameManager.Instance's selected train, so the driving scene exists when the Durability level is
 * set. The recovery test needs no scene and counts how often CheckRecovery returns true over 100
 * host frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// DurabilityManager's damage tables, their cell look-ups and the repair timer.
/// </summary>
public class DurabilityRulesTests : HostTest
{
    /// <summary>
    /// A manager of 4 speed rows (10, 20, 30, 40) in the driving scene, with the selected train's Durability level at 1.
    /// </summary>
    DurabilityManager Manager(int angleColumns)
    {
        Play();
        // This level 1 is the shift that the brake-table comment adds to the thresholds 2 and 4.
        GameManager.Instance.saver.selectedTrain.GetParamById("Durability").lvlUp = 1;
        DurabilityManager manager = ScriptableObject.CreateInstance<DurabilityManager>();
        manager.matrixSize = 4;
        manager.matrixSizeAngle = angleColumns;
        manager.minSpeed = 10;
        manager.speedDelay = 10;
        manager.minBrake = 0.5f;
        manager.brakeDelay = 1;
        manager.angleDelay = 2;
        manager.normalSpeed = 2;
        manager.normalBrake = 3;
        manager.critSpeed = 4;
        manager.critBrake = 5;
        manager.normalAngle = 2;
        manager.critAngle = 4;
        return manager;
    }

    [Fact]
    public void BrakeTableUsesTheLowerThresholdsShiftedByTheLevel()
    {
        DurabilityManager manager = Manager(4);
        manager.GenerateStartTable();
        // row + column below 2 + 1 is 0, below 4 + 1 is 1, else 2
        Assert.Equal(new[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 1, 1, 2, 1, 1, 2, 2 }, manager.brakeMatrix.Select(c => c.value));
        // The 4 by 4 table is stored row by row, so cell 6 is row 1, column 2: speed 10 + 1 * 10 =
        // 20 and brake 0.5 + 2 * 1 = 2.5.
        Assert.Equal(20, manager.brakeMatrix[6].speed);
        Assert.Equal(2.5f, manager.brakeMatrix[6].brake);
    }

    [Fact]
    public void AngleTableStepsOneMoreInItsLastFourColumns()
    {
        DurabilityManager manager = Manager(6);
        manager.GenerateAngleTable();
        Assert.Equal(24, manager.angleMatrix.Length);
        // With six columns the first two steps add 2 and the last four add 3, giving 0, 2, 4, 7,
        // 10, 13. With four columns every step is 3, as the later test shows.
        Assert.Equal(new float[] { 0, 2, 4, 7, 10, 13 }, manager.angleMatrix.Take(6).Select(c => c.angle));
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, manager.angleMatrix.Skip(6).Take(6).Select(c => c.value));
        // Index 18 is row 3, column 0 when a row has six columns, so it has the fourth speed, 40.
        Assert.Equal(40, manager.angleMatrix[18].speed);
    }

    [Fact]
    public void TablesStayAsTheyWereWithoutDurability()
    {
        DurabilityManager manager = Manager(4);
        // With durability switched off, GenerateStartTable is expected to leave the field holding
        // the very same array, so Assert.Same checks identity rather than contents.
        TrainContol.Instance.isUseDurability = false;
        DurabilitySocket[] old = manager.brakeMatrix;
        manager.GenerateStartTable();
        Assert.Same(old, manager.brakeMatrix);
    }

    [Theory]
    [InlineData(25, 2.5f, 1)]
    [InlineData(20, 3, 0)]
    [InlineData(5, 3, 0)]
    public void GetCellBrakeFindsTheRowAndTheNextColumn(float speed, float brake, int value)
    {
        DurabilityManager manager = Manager(4);
        manager.GenerateStartTable();
        Assert.Equal(value, manager.GetCellBrake(speed, brake));
    }

    [Fact]
    public void AngleLookUpsFindTheRowAndTheNextColumn()
    {
        DurabilityManager manager = Manager(4);
        manager.GenerateAngleTable();
        // angles 0, 3, 6, 9; row 30 to 40 holds 0, 1, 1, 2
        Assert.Equal(2, manager.GetCellAngle(35, 8));
        Assert.Equal(1, manager.GetCellAngle(35, 6));
        // A speed of exactly 30 with angle 8 gives 0, so it is not looked up in the 30 to 40 row,
        // whose cell past angle 8 holds 2.
        Assert.Equal(0, manager.GetCellAngle(30, 8));

        manager.matrixSizeAngle = 6;
        manager.GenerateAngleTable();
        // angles 0, 2, 4, 7, 10, 13; row 30 to 40 holds 0, 1, 1, 2, 2, 2
        Assert.Equal(2, manager.GetCellAngle(35, 12));
        // Speed 45 is past the top row start of 40. The test expects 0 here, and CheckSaveDrive at
        // angle 8 to report false.
        Assert.Equal(0, manager.GetCellAngle(45, 5));
        Assert.False(manager.CheckSaveDrive(45, 8));
    }

    [Fact]
    public void CheckRecoveryFiresOnceEachDelay()
    {
        DurabilityManager manager = ScriptableObject.CreateInstance<DurabilityManager>();
        manager.recoveryCheckDelay = 2;
        List<int> fired = new List<int>();
        for (int frame = 1; frame <= 100; frame++)
        {
            // One host frame passes before each poll, so CheckRecovery is asked exactly once per
            // frame.
            EngineHost.RunFrame(Commands.FrameStep);
            if (manager.CheckRecovery())
            {
                fired.Add(frame);
            }
        }
        // With recoveryCheckDelay 2 the first check fires at once on frame 1 and the next only
        // about 60 frames later; the 61 to 62 window allows one frame of rounding.
        Assert.Equal(2, fired.Count);
        Assert.Equal(1, fired[0]);
        Assert.InRange(fired[1], 61, 62);
    }
}
