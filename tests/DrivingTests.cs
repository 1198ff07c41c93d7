/*
 * Drives the game as a player would: loading, throttle and brake, station stops, speed signs,
 * traffic lights, damage, missions, computer trains, screens, rewards, and the ad and analytics
 * calls. Each test acts through Do commands that click buttons or set sliders and lets time pass
 * with Frames. It reads results from the game's singletons and from objects found by name with
 * Commands.Find. So each test depends on those object names and on the frame counts it waits.
 * Stations are matched to route points by their index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a driving task, through the example host as a player drives it.
/// </summary>
public class DrivingTests : HostTest
{
    /// <summary>
    /// The first station in StationManager's list whose GameObject is active; First throws if no
    /// station is active.
    /// </summary>
    static Station TargetStation()
    {
        return StationManager.Instance.stations.First(s => s.gameObject.activeSelf);
    }

    /// <summary>
    /// The station's index in StationManager.stations picks its point, so StationPoints must list
    /// points in the same order as the stations.
    /// </summary>
    static int PointOf(Station station)
    {
        return GameScene.StationPoints[StationManager.Instance.stations.IndexOf(station)];
    }

    [Fact]
    public void LevelLoad()
    {
        Do("click LoadingManager LoadSceneAsync Game");
        Frames(10);
        Image fill = Commands.Find("LoadingFill").GetComponent<Image>();
        // Ten frames after the click, the bar is still empty and the train has no path yet, so the
        // scene loads over later frames.
        Assert.Equal(0f, fill.fillAmount);
        Assert.Empty(InstanceManager.Instance.trainStart.path);
        // Waits at most 100 frames for the bar to start, then checks that it was caught partway,
        // between 0.1 and 0.9. The bound turns a stuck load into a failed assertion rather than a
        // hang.
        for (int i = 0; i < 100 && fill.fillAmount == 0; i++)
        {
            Frames(1);
        }
        Assert.InRange(fill.fillAmount, 0.1f, 0.9f);
        for (int i = 0; i < 100 && Commands.Find("LoadingFill") != null; i++)
        {
            Frames(1);
        }
        Assert.Null(Commands.Find("LoadingFill"));
        // Each of the named scenery roots must hold exactly one child after loading.
        Assert.All(new[] { "Ground", "Hills", "Trees" }, part => Assert.Equal(1, GameObject.Find(part).transform.childCount));
        Assert.Equal(InstanceManager.Instance.trainStart.transform.position, GameScene.MainPoint(0));
        Assert.Single(InstanceManager.Instance.trainsEngine);
        Assert.Equal(2, InstanceManager.Instance.btrains.Count);
        Assert.True(InstanceManager.Instance.trainsEngine[0].carriedge.GetComponent<Carriedge>().bigObstacleEnd.gameObject.activeSelf);
        Assert.Equal("Cabin0", CanvasManager.Instance.cabin.sprite.name);
        Assert.Equal(1, BotManager.Instance.currentBot);
        Assert.Equal(3, MissionController.Instance.missionObjects.Count);
        // Colliders switch on in steps: one is enabled after the first frame, and three once 60
        // more frames have run.
        Frames(1);
        Assert.Equal(1, Object.FindObjectsOfType<MeshCollider>().Count(c => c.enabled));
        Frames(60);
        Assert.Equal(3, Object.FindObjectsOfType<MeshCollider>().Count(c => c.enabled));
        Assert.NotNull(Commands.Find("TutorPage0"));
        // The argument 1 shows the second tutorial page and hides the first.
        Do("click CanvasManager NextTutorList 1");
        Assert.NotNull(Commands.Find("TutorPage1"));
        Assert.Null(Commands.Find("TutorPage0"));
    }

    [Fact]
    public void Drive()
    {
        Play();
        Assert.True(SndGameManager.Instance.sndMusic.isPlaying);
        Vector3 wagon = InstanceManager.Instance.trainsEngine[0].transform.position;
        // Full throttle sets the target speed to 60 at once, but the measured speed climbs. After
        // 90 frames it must round to 15 (precision 0 accepts 14.5 to 15.5), and the text may read
        // 14 or 15 km/h.
        Do("slider AccelerationSlider 1");
        Assert.Equal(60f, TrainContol.Instance.speedValue);
        Frames(90);
        Assert.Equal(15f, TrainStastController.Instance.status.speed, 0);
        Assert.Matches("^1[45]km/h$", Text("Speed"));
        Assert.True(InstanceManager.Instance.trainStart.currentIndex > 0);
        Assert.True(Vector3.Distance(wagon, InstanceManager.Instance.trainsEngine[0].transform.position) > 5);
        // Once the train is moving, the music has stopped and the engine pitch reads 0.75 to two
        // decimals; full brake sets brakeValue to 10.
        Assert.False(SndGameManager.Instance.sndMusic.isPlaying);
        Assert.Equal(0.75f, SndGameManager.Instance.sndEngine.pitch, 2);
        Do("slider BrakeSlider 1");
        Assert.Equal(10f, TrainContol.Instance.brakeValue);
    }

    [Fact]
    public void StationStop()
    {
        Play();
        Station station = TargetStation();
        int point = PointOf(station);
        // At 24 points before the station, its passengers have spawned, between its min and max
        // counts. At 18 before, the camera has four places and a stop line is active.
        DriveTo(point - 24, 0.6f);
        Assert.InRange(station.spawnedPrefabs.Count, station.minPeople, station.maxPeople);
        DriveTo(point - 18, 0.6f);
        Assert.Equal(4, CameraControl.Instance.places.Count);
        Assert.NotNull(InstanceManager.Instance.activeStopLine);
        Stop();
        Assert.True(TrainContol.Instance.isStayOnStation);
        float money = GameManager.money;
        // With the doors open, 900 frames let every waiting passenger board. The stop line clears,
        // the train carries people, and the stop pays more than 80 and raises StationOk.
        Do("click TrainContol OpenCloseDoor");
        Assert.True(TrainContol.Instance.isDoorOpen);
        Frames(900);
        Assert.Empty(station.spawnedPrefabs);
        // Checked with == so the type's own equality decides, rather than the bare reference that
        // Assert.Null checks.
        Assert.True(InstanceManager.Instance.activeStopLine == null);
        Assert.True(TrainStastController.Instance.status.capacity > 0);
        Assert.True(GameManager.money > money + 80);
        Assert.True(GameManager.Instance.GetEvent("StationOk").isActive);
        Do("click TrainContol OpenCloseDoor");
        Do("click TrainContol GudokPlay");
        money = GameManager.money;
        // Leaving to 13 points past the station pays exactly 20 more. It also clears the
        // passengers who got off, deactivates the station and brings the camera back to two
        // places.
        DriveTo(point + 13, 0.6f);
        Assert.Equal(money + 20, GameManager.money);
        Assert.Empty(station.spawnedOutPrefabs);
        Assert.False(station.isActive);
        Assert.Equal(2, CameraControl.Instance.places.Count);
    }

    [Fact]
    public void SpeedLimit()
    {
        // The cheat button and five upgrades each of Param0 and Param1 run before play; the checks
        // below expect the train to be over the first sign's limit.
        Do("click ShopManager CheatBtn");
        for (int i = 0; i < 5; i++)
        {
            Do("click Param0 BuyUp");
            Do("click Param1 BuyUp");
        }
        Play();
        float money = GameManager.money;
        DriveTo(GameScene.FirstSign + 1);
        Assert.True(Commands.Find("SpeedLimitSign") != null);
        int limit = int.Parse(Text("SpeedLimit"));
        Assert.Contains(limit, new[] { 60, 80, 100 });
        int hidden = 0;
        // Counts the frames out of 60 on which the sign is hidden; 12 to 20 such frames means it
        // blinks rather than disappears.
        for (int i = 0; i < 60; i++)
        {
            Frames(1);
            hidden += Commands.Find("SpeedLimitSign") == null ? 1 : 0;
        }
        Assert.InRange(hidden, 12, 20);
        // Forty frames later the sign shows again, SpeedNotOk is raised and exactly 30 has been
        // charged. Passing the second sign hides it and clears the event with no further charge.
        Frames(40);
        Assert.NotNull(Commands.Find("SpeedLimitSign"));
        Assert.True(GameManager.Instance.GetEvent("SpeedNotOk").isActive);
        Assert.Equal(money - 30, GameManager.money);
        DriveTo(GameScene.SecondSign + 1);
        Assert.Null(Commands.Find("SpeedLimitSign"));
        Assert.False(GameManager.Instance.GetEvent("SpeedNotOk").isActive);
        Assert.Equal(money - 30, GameManager.money);
    }

    [Fact]
    public void TrafficLights()
    {
        Play();
        SemaforManager lights = SemaforManager.Instance;
        // Just past the near point the lights are active, and one frame later the HUD image shows
        // the sprite for the current colour.
        DriveTo(GameScene.SemaforNearPoint + 1, 0.6f);
        Assert.True(lights.isActive);
        Frames(1);
        Assert.True(CanvasManager.Instance.semaforImage.enabled);
        Assert.Equal(lights.isGreen ? "SemaforGreen" : "SemaforRed", CanvasManager.Instance.semaforImage.sprite.name);
        DriveTo(GameScene.SemaforPoint - 12, 0.6f);
        Stop();
        // Waits out a whole green phase so that the lights have just turned red when the stopped
        // train sets off.
        while (!lights.isGreen)
        {
            Frames(1);
        }
        while (lights.isGreen)
        {
            Frames(1);
        }
        Assert.True(Commands.Find("Red") != null && Commands.Find("Green") == null);
        float durability = TrainStastController.Instance.status.durability;
        // Running the red light costs 10 durability, raises Semafor and deactivates the lights;
        // past SemaforPassedPoint, every SemaforNear is back to isFirst.
        DriveTo(GameScene.SemaforPoint + 1, 0.6f);
        Assert.True(GameManager.Instance.GetEvent("Semafor").isActive);
        Assert.Equal(durability - 10, TrainStastController.Instance.status.durability);
        Assert.False(lights.isActive);
        DriveTo(GameScene.SemaforPassedPoint + 1, 0.6f);
        Assert.All(Object.FindObjectsOfType<SemaforNear>(), near => Assert.True(near.isFirst));
    }

    [Fact]
    public void Durability()
    {
        Do("click ShopManager CheatBtn");
        Play();
        TrainCurrentStatus status = TrainStastController.Instance.status;
        Assert.Equal(100, status.durability);
        // Releasing the throttle and braking fully at point 15 drops durability from 100 to 95
        // within two frames and shows SmallDamage.
        DriveTo(15);
        Do("slider AccelerationSlider 0");
        Do("slider BrakeSlider 1");
        Frames(2);
        Assert.Equal(95, status.durability);
        Assert.True(Commands.Find("SmallDamage") != null);
        Stop();
        // Standing still for 70 frames repairs the train back to 100 and charges 20.
        float money = GameManager.money;
        Frames(70);
        Assert.Equal(100, status.durability);
        Assert.Equal(money - 20, GameManager.money);

        DriveTo(20);
        // Forcing durability to 0 breaks the train on the next frame: Broken is raised and the
        // throttle target drops to 0. The train stops within 300 frames, and Broken clears 70
        // frames after that.
        status.durability = 0;
        Frames(1);
        Assert.True(GameManager.Instance.GetEvent("Broken").isActive);
        Assert.Equal(0, TrainContol.Instance.speedValue);
        Frames(300);
        Assert.Equal(0, status.speed);
        Frames(70);
        Assert.False(GameManager.Instance.GetEvent("Broken").isActive);
    }

    [Fact]
    public void Missions()
    {
        Play("Missions");
        Station station = TargetStation();
        MissionController missions = MissionController.Instance;
        Assert.Equal(station.Name, missions.missionObjects.First(m => m.isSelected).nameTarget);
        float reward = missions.currentReward;
        float money = GameManager.money;
        // Arriving at 0.8 throttle makes the game hold the train (isNeedStay) and set the slider
        // to 0.55. The loop waits up to 3000 frames for the train to stop, after which the mission
        // reward has been paid in full.
        DriveTo(PointOf(station) - 24, 0.8f);
        Assert.True(TrainContol.Instance.isNeedStay);
        Assert.Equal(0.55f, CanvasManager.Instance.accelerationSlider[0].value);
        for (int i = 0; i < 3000 && TrainContol.Instance.isNeedStay; i++)
        {
            Frames(1);
        }
        Assert.True(TrainContol.Instance.isStayOnStation);
        Assert.Equal(money + reward, GameManager.money);
        Assert.True(TrainContol.Instance.isDoorOpen);
        Assert.NotNull(Commands.Find("MisssionGroup"));
        // A row that passes Check and targets another station becomes the next mission, and the
        // current station and the mission text follow it; a row that fails Check opens Reselect
        // instead.
        MissionObject row = missions.missionObjects.First(m => m.Check() && m.nameTarget != station.Name);
        Do("click Mission(Clone)#" + missions.missionObjects.IndexOf(row) + " OnClick");
        Assert.Equal(row.nameTarget, StationManager.Instance.stations[missions.currentStations].Name);
        Assert.Equal("Take out " + row.nameGoods + " to " + row.nameTarget, CanvasManager.Instance.missionText[0].text);
        MissionObject tooLong = missions.missionObjects.First(m => !m.Check());
        Do("click Mission(Clone)#" + missions.missionObjects.IndexOf(tooLong) + " OnClick");
        Assert.NotNull(Commands.Find("Reselect"));
        Do("click Reselect SetActive false");
        Assert.Null(Commands.Find("Reselect"));
        // MissionNext brings back the game HUD, and the doors close within 310 frames.
        Do("click GameManager MissionNext");
        Assert.NotNull(Commands.Find("GameGroup"));
        Frames(310);
        Assert.False(TrainContol.Instance.isDoorOpen);
    }

    [Fact]
    public void ComputerTrains()
    {
        Play();
        BotManager bots = BotManager.Instance;
        TrainEngine bot = bots.trainsEngine[0];
        // Raising maxBot to 2 lets SpawnBot add a second computer train to the one the level
        // already has.
        bots.maxBot = 2;
        bots.SpawnBot();
        Assert.Equal(2, bots.currentBot);
        Vector3 start = bot.transform.position;
        Frames(30);
        Assert.True(Vector3.Distance(start, bot.transform.position) > 5);
        // Waits up to 3000 frames for every bot to leave. The count drops to 0, and 160 frames
        // later the first bot's object is gone.
        for (int i = 0; i < 3000 && bots.trainsEngine.Count > 0; i++)
        {
            Frames(1);
        }
        Assert.Empty(bots.trainsEngine);
        Assert.Equal(0, bots.currentBot);
        Frames(160);
        Assert.True(bot == null);
        // Driving to point 121 brings in a new bot within 3000 frames, and no logged line may
        // start with Exception.
        DriveTo(121);
        for (int i = 0; i < 3000 && bots.trainsEngine.Count == 0; i++)
        {
            Frames(1);
        }
        Assert.Equal(1, bots.currentBot);
        Assert.NotEmpty(bots.trainsEngine);
        Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void PauseAndScreens()
    {
        Play();
        // Pausing stops time (timeScale 0) and swaps the HUD for the pause screen; unpausing
        // restores a timeScale of 1.
        Do("click GameManager SetPause true");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Commands.Find("Pause"));
        Assert.Null(Commands.Find("GameGroup"));
        Do("click GameManager SetPause false");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Commands.Find("GameGroup"));
        Assert.NotNull(Commands.Find("OutCabinUI"));
        Do("click GameManager MapOpenClose true");
        Assert.Equal(0, Time.timeScale);
        // The count is the number of children less one, so three marks mean MapMarks has four
        // children.
        Assert.Equal(3, Commands.Find("MapMarks").transform.childCount - 1);
        Do("click GameManager MapOpenClose false");
        Do("click CanvasManager ChangeCamera true");
        Assert.NotNull(Commands.Find("CabinUI"));
        Assert.Null(Commands.Find("OutCabinUI"));
        Do("click TrainContol SwitchHalo");
        Assert.True(CanvasManager.Instance.halo.enabled);
        // Choosing false at the fork turns the second arrow green; 60 frames after reaching two
        // points before MainPoints, the train is on BranchRight.
        Do("click GameManager MakeChoise false");
        Assert.Equal(Color.green, CanvasManager.Instance.arrowImage[1].color);
        DriveTo(GameScene.MainPoints - 2);
        Frames(60);
        Assert.Equal("BranchRight", InstanceManager.Instance.trainStart.pathCurrentParent.name);
        // Replay shows an ad, which GBNHZshow only logs as "Ads: show replay".
        Do("click GameManager Replay");
        Frames(1);
        Assert.Contains("Ads: show replay", log);
    }

    [Fact]
    public void RewardsXpAndLevels()
    {
        Play();
        // With xp preset to 240, one StationOk reward pays 50, reaches level 2 and leaves 10 xp
        // toward a cup of 60. The bar then reads 10/60, about 0.167, checked to three decimals.
        PlayerPrefs.SetFloat("xp", 240);
        float money = GameManager.money;
        GameManager.Instance.AddReward("StationOk");
        Assert.Equal(money + 50, GameManager.money);
        Assert.Equal(2, GameManager.lvl);
        Assert.Equal(10, GameManager.xp);
        Assert.Equal(60, GameManager.currentLvlCup);
        Assert.Equal("LVL 2", Text("Level"));
        Assert.Equal(10f / 60f, CanvasManager.Instance.xpBar[0].fillAmount, 3);
        // A frame later, one info popup shows the localized StationOk text and the money popup
        // shows 50.
        Frames(1);
        Assert.Equal(LANRIDORLocalization.Instance.GetText("StationOk", 0), Object.FindObjectsOfType<InfoObject>().First(i => !(i is InfoObjectMoney)).textInfo.text);
        Assert.Equal("50", Text("InfoMoney"));
    }

    [Fact]
    public void AdsAndAnalytics()
    {
        Do("click ShopManager CheatBtn");
        // An upgrade shows an ad and also sends Upgrade with key Speed and value 1, which
        // LANRIDORFlurry logs as "Upgrade | Speed = 1".
        Do("click Param0 BuyUp");
        Assert.Contains("Ads: show buyupgrade", log);
        Assert.Contains("Analytics: Upgrade | Speed = 1", log);
        SceneManager.LoadScene("TestAds");
        Assert.NotNull(Commands.Find("LoadingPanel"));
        // GBNHZinit answers every load listener false on the next frame, so after two frames the
        // loading panel is gone and the page shows its not-loaded text.
        Frames(2);
        Assert.Null(Commands.Find("LoadingPanel"));
        Assert.Contains("Не загружены", Text("CharText"));
        Assert.Contains("0 - Driver (34) <color=red>100</color>", Text("CharText"));
        Do("click TestAds Reward");
        Assert.Equal("Reward\n", Text("CharText"));
        // Restart returns to the Shop scene after one frame.
        Do("click TestAds Restart");
        Frames(1);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
    }
}
