/*
 * Checks passengers, stations, missions and train load limits, mostly on objects created by
 * Kit.Add without a scene. NextRoll makes the next Random.Range(0, 100) return a chosen value, so
 * weighted picks can be tested. Train builds a stats controller with a given capacity and
 * durability.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Passengers' state weights, station filling, the missions' goods multipliers and the train's load limits.
/// </summary>
public class StationRulesTests : HostTest
{
    /// <summary>
    /// Seeds the random numbers so that the next Random.Range(0, 100) is the given roll.
    /// </summary>
    static void NextRoll(int roll)
    {
        // Seeds are tried upward until the first draw equals roll. Reseeding with that seed makes
        // the caller's next draw repeat it.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            if (Random.Range(0, 100) == roll)
            {
                Random.InitState(seed);
                return;
            }
        }
    }

    static StatusCollector Chance(Status status, int prob)
    {
        StatusCollector chance = new StatusCollector();
        chance.status = status;
        chance.prob = prob;
        return chance;
    }

    static TrainStastController Train(float totalCapacity, float durability)
    {
        TrainStastController train = Kit.Add<TrainStastController>("TrainStastController");
        train.stats.totalCapacity = totalCapacity;
        train.stats.durability = durability;
        return train;
    }

    [Theory]
    [InlineData(70, 10, 0)]
    [InlineData(70, 50, 1)]
    [InlineData(30, 80, 0)]
    public void CheckProbPicksByCumulativeWeight(int second, int roll, int index)
    {
        StationPeopleAI ai = Kit.Add<StationPeopleAI>("Passenger");
        ai.statCollect = new List<StatusCollector> { Chance(Status.walk, 30), Chance(Status.stay, second) };
        NextRoll(roll);
        // Weights are added up in list order. With 30 and 70, roll 10 falls under 30 (index 0) and
        // roll 50 under 100 (index 1). With 30 and 30, roll 80 is past the total of 60 and is
        // expected to give index 0.
        Assert.Equal(index, ai.CheckProb());
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(100, 5)]
    public void GenStationSpawnsTheMinimumThenWhileTheRollsPass(int probability, int people)
    {
        Play();
        Station station = Find<Station>();
        station.minPeople = 2;
        station.maxPeople = 5;
        station.propabilitySpawn = probability;
        // With probability 0 only minPeople (2) are spawned. With 100 every extra roll passes
        // until maxPeople (5) is reached.
        station.GenStation();
        Assert.Equal(people, station.currentPeople);
        Assert.Equal(people, station.spawnedPrefabs.Count);
    }

    [Theory]
    [InlineData(new[] { 3, 1, 1 }, 1)]
    [InlineData(new[] { 2, 5, 2 }, 0)]
    public void GetMinGivesTheFirstSmallest(int[] values, int index)
    {
        // Ties go to the first occurrence, so 3, 1, 1 gives index 1, not 2.
        Assert.Equal(index, Kit.Add<MissionController>("MissionController").GetMin(values.ToList()));
    }

    [Fact]
    public void RebuildMultiRaisesTheCurrentStationsAndWrapsToOne()
    {
        MissionController missions = Kit.Add<MissionController>("MissionController");
        foreach (int[] multi in new[] { new[] { 1, 1, 1, 1 }, new[] { 1, 2, 3, 3 } })
        {
            StationInfoMission station = new StationInfoMission();
            station.goods = multi.Select(m => { Goods goods = new Goods(); goods.costsMulti = m; return goods; }).ToList();
            missions.stations.Add(station);
        }
        missions.currentStations = 1;
        // For the current station, index 1, each multiplier goes up by one and any at 3 wraps to
        // 1, so 1, 2, 3, 3 becomes 2, 3, 1, 1. Station 0 is left untouched.
        missions.RebuildMulti();
        Assert.Equal(new[] { 2, 3, 1, 1 }, missions.stations[1].GetIntList());
        Assert.Equal(new[] { 1, 1, 1, 1 }, missions.stations[0].GetIntList());
    }

    [Theory]
    [InlineData(9, true)]
    [InlineData(10, false)]
    public void CheckCapacityIsStrict(float load, bool room)
    {
        TrainStastController train = Train(10, 100);
        train.status.capacity = load;
        // Room is reported only while the load is below capacity: 9 of 10 has room and 10 of 10
        // does not.
        Assert.Equal(room, train.CheckCapacity());
    }

    [Theory]
    [InlineData(true, -5, 0)]
    [InlineData(true, 120, 100)]
    [InlineData(false, -1, 0)]
    [InlineData(false, 150, 140)]
    public void StatusClampsToTheTrainsStats(bool capacity, float value, float kept)
    {
        TrainCurrentStatus status = Train(100, 140).status;
        if (capacity)
        {
            status.capacity = value;
        }
        else
        {
            status.durability = value;
        }
        // Both setters clamp to between 0 and the stats' value: capacity to 0..100 and durability
        // to 0..140.
        Assert.Equal(kept, capacity ? status.capacity : status.durability);
    }
}
