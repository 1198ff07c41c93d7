/*
 * Builds the Game and Missions level entirely in code: a reward table, a track computed from
 * circle math, the HUD, the player train with cameras and sounds, car prefabs, stations, speed
 * signs, a traffic light, bot trains, missions, the map and the loader. The rewards array is a
 * flat table read five entries per row; MakeEvents and Build both walk it, and only its first 14
 * rows get event assets. OnCircle and MainPoint give every position, so the station, sign and
 * light constants are point numbers on the main path. Build's order matters where a later step
 * reads an earlier result: station activators read the main path's children, and the mission and
 * map controllers look up screens Hud created by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Scenes "Game" (build index 1, a free ride) and "Missions" (build index 2, the same level with missions on). The track:
/// a main path of 421 points, 4 units apart, round 300 degrees of a circle; at its end a fork into two branches that close
/// the circle (the right one bulges out with sharper turns). Three stations, a pair of speed signs, a traffic light and a
/// computer train's path lie on it, within a few minutes' drive of the start.
/// </summary>
public static class GameScene
{
    public const int MainPoints = 421;
    /// <summary>
    /// 421 points leave 420 gaps, so each point is 300/420 ≈ 0.714 degrees further round.
    /// </summary>
    public const float Step = 300f / 420f;
    /// <summary>
    /// Chosen so the 300-degree arc is 4 × 420 = 1680 units long, i.e. 4 units between points: 1680
    /// / (2π·300/360) ≈ 320.9.
    /// </summary>
    public const float Radius = 4f * 420f / (2f * Mathf.PI * 300f / 360f);
    /// <summary>
    /// Point 100 lies at 100 × Step ≈ 71.4 degrees, 200 at ≈ 142.9, 300 at ≈ 214.3.
    /// </summary>
    public static readonly int[] StationPoints = { 100, 200, 300 };
    /// <summary>
    /// The two near markers sit 20 points, 80 units of track, before and after the light.
    /// </summary>
    public const int FirstSign = 20, SecondSign = 60, SemaforNearPoint = 130, SemaforPoint = 150, SemaforPassedPoint = 170;

    /// <summary>
    /// Row order matters: MakeEvents takes only the first 14 rows, StationOk through
    /// DurabilityNoMoneyRecovery, while Build turns all 19 rows into reward and text entries.
    /// </summary>
    static readonly string[] rewards =
    {
        // name, money, xp, durability, text
        "StationOk", "50", "20", "0", "Good stop!",
        "StationNotOk", "-20", "0", "0", "You missed the station",
        "PassangersOk", "30", "10", "0", "Everyone is on board",
        "GudokOK", "20", "5", "0", "Horn before leaving",
        "SpeedOk", "30", "10", "0", "Speed limit kept",
        "SpeedNotOk", "-30", "0", "0", "Speeding!",
        "Semafor", "-50", "0", "-10", "You passed a red light",
        "DurabilityDamage", "0", "0", "-5", "Hard braking damages the train",
        "DurabilityOverDamage", "0", "0", "-30", "The train is badly damaged",
        "DurabilityAngleDamage", "0", "0", "-5", "Too fast in the turn",
        "DurabilityAngleOverDamage", "0", "0", "-30", "The train left the rails",
        "DurabilitySaveDrive", "5", "2", "0", "Careful turn",
        "DurabilityRecovery", "0", "0", "10", "Repairing",
        "DurabilityNoMoneyRecovery", "0", "0", "0", "No money for repairs",
        "Passengers", "2", "0", "0", "",
        "MoneyForRecovery", "-20", "0", "0", "",
        "DoorOpen", "0", "0", "0", "Doors open",
        "DoorClose", "0", "0", "0", "Doors closed",
        "SemaforNear", "0", "0", "0", "Traffic light ahead",
    };

    /// <summary>
    /// The GamesEvent assets: Broken is a condition, the others pay their rewards. GudokOK needs the horn and the
    /// departure both.
    /// </summary>
    public static GamesEvent[] MakeEvents()
    {
        // The result holds 15 events: Broken first, then one reward event per row in table order.
        List<GamesEvent> events = new List<GamesEvent>();
        GamesEventBroken broken = ScriptableObject.CreateInstance<GamesEventBroken>();
        broken.name = "Broken";
        broken.needCount = 1;
        events.Add(broken);
        // i runs 0, 5, ..., 65, the name field of rows 1 to 14.
        for (int i = 0; i < 14 * 5; i += 5)
        {
            GamesEventMoneyReward reward = ScriptableObject.CreateInstance<GamesEventMoneyReward>();
            reward.name = rewards[i];
            reward.needCount = reward.name == "GudokOK" ? 2 : 1;
            events.Add(reward);
        }
        return events.ToArray();
    }

    public static Vector3 OnCircle(float degrees, float radius)
    {
        // The circle's centre is (Radius, 0, 0), so a point at 0 degrees on the main radius is the
        // origin; at 90 degrees it is (Radius, 0, Radius). A smaller radius moves a point toward
        // the centre, a larger one away from it.
        float a = degrees * Mathf.Deg2Rad;
        return new Vector3(Radius - radius * Mathf.Cos(a), 0, radius * Mathf.Sin(a));
    }

    public static Vector3 MainPoint(int k)
    {
        // Point 0 is the origin and point 420 lies at 300 degrees.
        return OnCircle(k * Step, Radius);
    }

    public static void Build(bool missions)
    {
        // Localization and text styles are created before any label is made.
        Kit.Add<LANRIDORLocalization>("LANRIDORLocalization");
        Kit.Styles();
        Kit.Add<TrainStastController>("TrainStastController");

        GameManager game = Kit.Add<GameManager>("GameManager");
        game.saver = Scenes.Saver;
        game.status = GameStatus.Game;
        // The event list is taken from Scenes.Events rather than built here.
        game.events.AddRange(Scenes.Events);
        // 95 entries give 19 rows; index i / 5 is the row number, so rewardInfo and textInfo share
        // one order.
        game.rewardInfo = new RewardInfo[rewards.Length / 5];
        game.textInfo = new TextInfo[rewards.Length / 5];
        for (int i = 0; i < rewards.Length; i += 5)
        {
            RewardInfo reward = new RewardInfo();
            reward.name = rewards[i];
            reward.valueMoney = float.Parse(rewards[i + 1]);
            reward.valueXp = float.Parse(rewards[i + 2]);
            reward.valueDurability = float.Parse(rewards[i + 3]);
            game.rewardInfo[i / 5] = reward;
            TextInfo text = new TextInfo();
            text.name = rewards[i];
            text.value = rewards[i + 4];
            game.textInfo[i / 5] = text;
        }

        Transform track = Kit.Obj("Track").transform;
        List<Vector3> main = new List<Vector3>();
        List<Vector3> left = new List<Vector3>();
        List<Vector3> right = new List<Vector3>();
        for (int k = 0; k < MainPoints; k++)
        {
            main.Add(MainPoint(k));
        }
        // m runs 1 to 83: m = 0 would repeat the main path's last point at 300 degrees and m = 84
        // would land on point 0 at 360 degrees, so the branches fill the 60-degree gap between
        // them.
        for (int m = 1; m < 84; m++)
        {
            left.Add(OnCircle(300 + Step * m, Radius));
            // The extra radius 80·sin²(πm/84) is 0 at both ends and peaks at 80 at m = 42 (330
            // degrees), so the right branch leaves and rejoins the circle and bulges out between.
            right.Add(OnCircle(300 + Step * m, Radius + 80 * Mathf.Pow(Mathf.Sin(Mathf.PI * m / 84f), 2)));
        }
        // Only the main path is kept: the train starts on it and the station activators read its
        // children.
        PathParent mainPath = Path("MainPath", track, main);
        Path("BranchLeft", track, left);
        Path("BranchRight", track, right);

        Transform canvas = Kit.Add<Canvas>("Canvas").transform;
        CanvasManager ui = Hud(canvas);

        TrainEngine trainStart = Kit.Add<TrainEngine>("TrainStart");
        trainStart.pathCurrentParent = mainPath;
        // A sphere trigger of radius 2.
        Kit.Trigger(trainStart.gameObject, 2);
        CameraPlace cabin = Kit.Add<CameraPlace>("CabinPlace", trainStart.transform);
        // The cabin view sits 3 up and 2 ahead of the train origin; the outside view is 8 to the
        // side, 6 up and 15 behind.
        cabin.transform.localPosition = new Vector3(0, 3, 2);
        CameraPlace outside = Kit.Add<CameraPlace>("OutsidePlace", trainStart.transform);
        outside.transform.localPosition = new Vector3(8, 6, -15);
        MapMark trainMark = trainStart.gameObject.AddComponent<MapMark>();
        trainMark.MarkSprite = Kit.Art("TrainMark");
        trainMark.Rotate = true;

        CameraControl cameraControl = Kit.Add<CameraControl>("Main Camera");
        cameraControl.places.Add(cabin);
        cameraControl.places.Add(outside);
        // Index 1 is the second place added, the outside view.
        cameraControl.constIndex = 1;

        TrainContol control = Kit.Add<TrainContol>("TrainContol");
        control.isUseDurability = true;
        control.sndTriggerDelta = 0.3f;
        control.halo = Kit.Hidden("Halo", trainStart.transform);
        control.costilColor = Color.black;
        control.durabilityManager = Durability();

        SndGameManager sound = Kit.Add<SndGameManager>("SndGameManager");
        sound.minPitch = 0.5f;
        sound.maxPitch = 1.5f;
        // Each sound field gets a child AudioSource of the same name with a blank clip; Kit.Set
        // writes it by name, so the strings must match the field names exactly.
        foreach (string field in new[] { "sndEngine", "sndSpeedUp", "sndSpeedFall", "sndStation", "sndBtnClick", "sndCash", "sndDoor", "sndADS", "sndDoorADS", "sndGudok", "sndFall", "sndMusic" })
        {
            Kit.Set(sound, field, Kit.Sound(field, sound.transform));
        }

        InstanceManager instances = Kit.Add<InstanceManager>("InstanceManager");
        instances.trainStart = trainStart;
        // One locomotive and one wagon prefab per shop train index.
        instances.trainPrefab = new Carriedge[ShopScene.TrainCount];
        instances.carriedgePrefab = new Carriedge[ShopScene.TrainCount];
        for (int i = 0; i < ShopScene.TrainCount; i++)
        {
            instances.trainPrefab[i] = Car("Locomotive" + i, false);
            instances.carriedgePrefab[i] = Car("Wagon" + i, true);
        }
        // The bonus bogie is a bare prefab carrying only a TrainEngine.
        instances.bonusTrainPrefab = EngineHost.CreatePrefab("Bogie");
        instances.bonusTrainPrefab.AddComponent<TrainEngine>();
        instances.stopLine = EngineHost.CreatePrefab("StopLine");

        Stations(mainPath);
        Signs(main);
        Semafors(main);
        Bots();

        MissionController mission = Kit.Add<MissionController>("MissionController");
        mission.isUseMission = missions;
        // "MisssionGroup" must match, letter for letter, the name Hud gave that screen, or Find
        // returns null and the transform lookup throws.
        mission.parentGenerate = ui.screens.Find(s => s.name == "MisssionGroup").transform.Find("MissionList");
        mission.prefabMission = MissionRow(ui.screens.Find(s => s.name == "MisssionGroup").transform.Find("Reselect").gameObject);
        mission.countFakeMissions = 1;
        mission.cost = 10;
        mission.costXP = 5;
        mission.goodsCount = 3;

        mapcontroller map = Kit.Add<mapcontroller>("mapcontroller");
        map.markParent = ui.screens.Find(s => s.name == "Map").transform.Find("MapMarks").GetComponent<RectTransform>();

        Init init = Kit.Add<Init>("Init");
        init.timeDelay = 0.5f;
        List<GameObject> location = new List<GameObject>();
        // Each location part is a prefab with a child holding a MeshCollider that starts disabled.
        foreach (string part in new[] { "Ground", "Hills", "Trees" })
        {
            GameObject prefab = EngineHost.CreatePrefab(part);
            location.Add(prefab);
            MeshCollider collider = Kit.Obj(part + "Mesh", prefab.transform).AddComponent<MeshCollider>();
            collider.enabled = false;
        }
        init.prefabs = location.ToArray();
        init.loadingScreen = EngineHost.CreatePrefab("LoadingScreen");
        Kit.Picture("LoadingFill", init.loadingScreen.transform, true);
        Kit.Label("LoadingText", init.loadingScreen.transform, "Loading", "Loading");
        // This delay is set on the EnableMeshCollider component of the Init object, to the same
        // 0.5 seconds as Init's own delay.
        init.GetComponent<EnableMeshCollider>().timeDelay = 0.5f;
    }

    static PathParent Path(string name, Transform parent, List<Vector3> points)
    {
        PathParent path = Kit.Add<PathParent>(name, parent);
        // Children are created in point order, so child index equals point index; Activate relies
        // on this through GetChild.
        for (int i = 0; i < points.Count; i++)
        {
            Kit.Obj(name + "_" + i, path.transform, points[i]);
        }
        return path;
    }

    static DurabilityManager Durability()
    {
        // Made in memory with CreateInstance, not loaded as an asset; for speed, brake and angle
        // each normal limit is below its critical one (4 and 8, 4 and 8, 6 and 9).
        DurabilityManager manager = ScriptableObject.CreateInstance<DurabilityManager>();
        manager.recoveryCheckDelay = 2;
        manager.matrixSize = 6;
        manager.matrixSizeAngle = 6;
        manager.speedDelay = 20;
        manager.brakeDelay = 5;
        manager.angleDelay = 1;
        manager.normalSpeed = 4;
        manager.normalBrake = 4;
        manager.critSpeed = 8;
        manager.critBrake = 8;
        manager.normalAngle = 6;
        manager.critAngle = 9;
        return manager;
    }

    static CanvasManager Hud(Transform canvas)
    {
        CanvasManager ui = Kit.Add<CanvasManager>("CanvasManager", canvas);
        // Every screen goes into ui.screens in this order; only GameGroup and OutCabinUI start
        // active, and the two cabin screens are flagged isProtect.
        GameObject tutor = Screen(ui, canvas, "Tutor", false);
        GameObject top = Screen(ui, canvas, "TopPanel", false);
        GameObject game = Screen(ui, canvas, "GameGroup", true);
        GameObject pause = Screen(ui, canvas, "Pause", false);
        GameObject map = Screen(ui, canvas, "Map", false);
        GameObject missions = Screen(ui, canvas, "MisssionGroup", false);
        Screen(ui, canvas, "CabinUI", false).GetComponent<ScreenUI>().isProtect = true;
        Screen(ui, canvas, "OutCabinUI", true).GetComponent<ScreenUI>().isProtect = true;

        ui.tutorlList = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            ui.tutorlList[i] = Kit.Obj("TutorPage" + i, tutor.transform);
            // Of the three tutorial pages only the first starts shown; the objects are numbered
            // from 0 but their keys run Tutor1 to Tutor3.
            ui.tutorlList[i].SetActive(i == 0);
            Kit.Label("TutorText" + i, ui.tutorlList[i].transform, "Tutorial " + (i + 1), "Tutor" + (i + 1));
        }
        Kit.Label("PauseText", pause.transform, "Pause", "Pause", TextStyleType.TitleBig);
        Kit.Obj("MapMarks", map.transform).AddComponent<RectTransform>();
        Kit.Obj("MissionList", missions.transform);
        GameObject reselect = Kit.Hidden("Reselect", missions.transform);
        Kit.Label("ReselectText", reselect.transform, "Too few wagons: choose another mission", "Reselect");

        // Money and level are each shown twice, in the game group and in the top panel.
        ui.money = new[] { Kit.Label("Money", game.transform), Kit.Label("TopMoney", top.transform) };
        ui.lvlText = new[] { Kit.Label("Level", game.transform), Kit.Label("TopLevel", top.transform) };
        ui.xpBar = new[] { Kit.Picture("XpBar", game.transform, true) };
        ui.speed = new[] { Kit.Label("Speed", game.transform) };
        ui.capacity = new[] { Kit.Label("Capacity", game.transform) };
        ui.missionText = new[] { Kit.Label("MissionText", game.transform) };
        // Open label first, close label second.
        ui.openDoor = new[] { Kit.Label("OpenDoorText", game.transform, "Open", "DoorOpen"), Kit.Label("CloseDoorText", game.transform, "Close", "DoorClose") };
        ui.doorStatus = new[] { Kit.Picture("DoorStatus", game.transform) };
        ui.doorOpen = Kit.Art("DoorOpen");
        ui.doorClose = Kit.Art("DoorClose");
        ui.durabilityStatus = new[] { Kit.Picture("Durability", game.transform, true) };
        ui.halo = Kit.Picture("HaloIcon", game.transform);
        ui.SpeedInfo = Kit.Picture("SpeedInfo", game.transform);
        // The sign starts hidden with its number label as a child, so hiding the sign hides the
        // number too.
        ui.speedLimitImage = Kit.Hidden("SpeedLimitSign", game.transform);
        ui.speedLimitText = Kit.Label("SpeedLimit", ui.speedLimitImage.transform);
        ui.semaforImage = Kit.Picture("SemaforIcon", game.transform);
        ui.semaforGreen = Kit.Art("SemaforGreen");
        ui.semaforRed = Kit.Art("SemaforRed");
        ui.cabin = Kit.Picture("Cabin", game.transform);
        ui.cabinSprites = new[] { Kit.Art("Cabin0"), Kit.Art("Cabin1") };
        ui.arrowImage = new[] { Kit.Picture("ArrowLeft", game.transform), Kit.Picture("ArrowRight", game.transform) };
        ui.arrowSpriteActive = new[] { Kit.Art("ArrowOn0"), Kit.Art("ArrowOn1") };
        ui.arrowSpriteInActive = new[] { Kit.Art("ArrowOff0"), Kit.Art("ArrowOff1") };
        ui.isColorChoise = true;
        ui.activeColor = Color.green;
        ui.inactiveColor = Color.white;
        // These slider names are the ones the "slider" command looks up.
        ui.accelerationSlider = new[] { Kit.Add<Slider>("AccelerationSlider", game.transform) };
        ui.breakSlider = new[] { Kit.Add<Slider>("BrakeSlider", game.transform) };

        InfoGroup info = Kit.Add<InfoGroup>("InfoGroup", canvas);
        GameObject infoPrefab = EngineHost.CreatePrefab("Info");
        info.infoPrefab = infoPrefab.AddComponent<InfoObject>();
        // Both popup prefabs, plain and money, have a three-second lifeTime.
        info.infoPrefab.lifeTime = 3;
        info.infoPrefab.textInfo = Kit.Label("InfoText", infoPrefab.transform, "", "");
        GameObject moneyPrefab = EngineHost.CreatePrefab("InfoMoney");
        info.infoPrefabMoney = moneyPrefab.AddComponent<InfoObjectMoney>();
        info.infoPrefabMoney.lifeTime = 3;
        info.infoPrefabMoney.textInfo = Kit.Label("InfoMoneyText", moneyPrefab.transform);
        info.infoPrefabMoney.moneyText = Kit.Label("InfoMoney", moneyPrefab.transform);
        info.infoPrefabMoney.xpText = Kit.Label("InfoXp", moneyPrefab.transform);
        info.infoPrefabMoney.durabilityText = Kit.Label("InfoDurability", moneyPrefab.transform);
        return ui;
    }

    static GameObject Screen(CanvasManager ui, Transform canvas, string name, bool active)
    {
        ScreenUI screen = Kit.Add<ScreenUI>(name, canvas);
        // The screen is registered in the list before Hud wires anything onto it.
        screen.name = name;
        screen.gameObject.SetActive(active);
        ui.screens.Add(screen);
        return screen.gameObject;
    }

    /// <summary>
    /// A locomotive or wagon prefab: the car is its own startTrain, with its engine and end marker as children, and for
    /// the player's cars a door trigger, door obstacle and door animator.
    /// </summary>
    static Carriedge Car(string name, bool wagon, bool bot = false)
    {
        GameObject root = EngineHost.CreatePrefab(name);
        Carriedge car = root.AddComponent<Carriedge>();
        car.startTrain = root.transform;
        // The end marker is 12 units behind the car origin.
        car.endTraind = Kit.Obj("End", root.transform).transform;
        car.endTraind.localPosition = new Vector3(0, 0, -12);
        car.bigObstacleStart = Kit.Obj("ObstacleStart", root.transform).transform;
        car.bigObstacleEnd = Kit.Obj("ObstacleEnd", root.transform).transform;
        car.particleSmallDamage = Kit.Hidden("SmallDamage", root.transform);
        car.particleBigDamage = Kit.Hidden("BigDamage", root.transform);
        Kit.Obj("Engine", root.transform).AddComponent<TrainEngine>();
        // Bot cars stop here: engine and markers, but no doors or riders.
        if (bot)
        {
            return car;
        }
        GameObject door = Kit.Obj("Door", root.transform);
        door.tag = "MoneyTrigger";
        // The door trigger sits 2 to the side and 6 back, halfway along the 12-unit car.
        door.transform.localPosition = new Vector3(2, 0, -6);
        Kit.Trigger(door, 2);
        GameObject obstacle = Kit.Obj("DoorObstacle", root.transform);
        obstacle.tag = "DoorObstacle";
        obstacle.AddComponent<NavMeshObstacle>();
        GameObject doors = Kit.Obj("Doors", root.transform);
        doors.tag = "TrainAnimator";
        doors.AddComponent<Animator>();
        // Only player wagons carry riders, with two seats and one standing point.
        if (wagon)
        {
            GameObject rider = EngineHost.CreatePrefab("Rider");
            rider.AddComponent<AiInTrain>();
            car.spawnPrefabs = new[] { rider };
            car.isSpawnPeople = true;
            car.isSit = true;
            car.isStay = true;
            car.sitWp = new[] { Kit.Obj("Seat0", root.transform).transform, Kit.Obj("Seat1", root.transform).transform };
            car.stayWp = new[] { Kit.Obj("Stand0", root.transform).transform };
        }
        return car;
    }

    static void Stations(PathParent mainPath)
    {
        StationManager manager = Kit.Add<StationManager>("StationManager");
        GameObject passenger = EngineHost.CreatePrefab("Passenger");
        passenger.AddComponent<NavMeshAgent>();
        passenger.AddComponent<SphereCollider>().radius = 0.5f;
        Kit.Obj("Body", passenger.transform).AddComponent<Animator>();
        StationPeopleAI ai = passenger.AddComponent<StationPeopleAI>();
        ai.usualSpeed = 3;
        ai.stayTimer = 2;
        // The two chances add up to 100: walk 60, stay 40.
        ai.statCollect.Add(Chance(Status.walk, 60));
        ai.statCollect.Add(Chance(Status.stay, 40));

        Transform parent = Kit.Obj("Stations").transform;
        for (int s = 0; s < StationPoints.Length; s++)
        {
            int k = StationPoints[s];
            // For the first station, k = 100 gives ≈ 71.4 degrees.
            float angle = k * Step;
            Station station = Kit.Add<Station>("Station" + (s + 1), parent);
            // The station sits 10 units inside the track and the platform 6 inside.
            station.transform.position = OnCircle(angle, Radius - 10);
            station.minPeople = 3;
            station.maxPeople = 6;
            station.propabilitySpawn = 50;
            station.isLeft = false;
            station.peoplePrefabs.Add(passenger);
            Kit.Obj("Platform", station.transform, OnCircle(angle, Radius - 6)).AddComponent<NavMeshObstacle>();
            Transform wp = Kit.Obj("WP", station.transform).transform;
            wp.gameObject.AddComponent<BotInGroup>();
            for (int i = 0; i < 4; i++)
            {
                // Offsets of -1.5 to 1.5 steps put the four waiting points 6 and 2 units either
                // side along the track, alternating 6 and 8 units inside it.
                Kit.Obj("WP" + i, wp, OnCircle(angle + (i - 1.5f) * Step, Radius - 6 - i % 2 * 2));
            }
            Transform exits = Kit.Obj("WPOut", station.transform).transform;
            exits.gameObject.AddComponent<BotOutGroup>();
            for (int i = 0; i < 2; i++)
            {
                // The two exits are 3 steps (12 units) before and after the station and 20 units
                // inside the track.
                GameObject exit = Kit.Obj("Exit" + i, exits, OnCircle(angle + (i * 2 - 1) * 3 * Step, Radius - 20));
                exit.tag = "Exit";
                Kit.Trigger(exit, 1);
            }
            for (int i = 0; i < 2; i++)
            {
                // Cameras are 4 steps (16 units) before and after the station, 15 units inside.
                Kit.Obj("StationCamera" + i, station.transform, OnCircle(angle + (i * 2 - 1) * 4 * Step, Radius - 15)).AddComponent<CameraPlace>();
            }
            MapMark mark = station.gameObject.AddComponent<MapMark>();
            mark.id = s;
            mark.MarkSprite = Kit.Art("StationMark");

            Transform activators = Kit.Obj("Activators", station.transform).transform;
            // Main-path points 25 and 20 before the station (100 and 80 units) and 12 after it (48
            // units); for stations 100 to 300 these indices stay within 0 to 420.
            Activate(activators, "Fill", mainPath, k - 25, false);
            Activate(activators, "Switch", mainPath, k - 20, true);
            Activate(activators, "Leave", mainPath, k + 12, false);
        }
        // The manager gathers and wires stations, activators and waypoints only after the loop has
        // made all of them, each Get before its Setup.
        manager.GetAllStations();
        manager.GetAllActivators();
        manager.SetupActivators();
        manager.GetAllWpIn();
        manager.GetAllWpOut();
        manager.SetupBotIn();
        manager.SetupBotOut();
    }

    static StatusCollector Chance(Status status, int prob)
    {
        StatusCollector chance = new StatusCollector();
        chance.status = status;
        chance.prob = prob;
        return chance;
    }

    static void Activate(Transform parent, string name, PathParent path, int point, bool isSwitch)
    {
        Activator activator = Kit.Add<Activator>(name, parent);
        // A main-path child's position, the same as MainPoint(point).
        activator.transform.position = path.transform.GetChild(point).position;
        activator.isStationSwitch = isSwitch;
        Kit.Trigger(activator.gameObject, 3);
    }

    static void Signs(List<Vector3> main)
    {
        GameObject[] signs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The string and product concatenate to Sign20, Sign40 and so on up to Sign100.
            signs[i] = EngineHost.CreatePrefab("Sign" + (i + 1) * 20);
        }
        GameObject textIn = EngineHost.CreatePrefab("SignTextIn");
        Kit.Obj("Text", textIn.transform).AddComponent<TextMesh>();
        GameObject textOut = EngineHost.CreatePrefab("SignTextOut");
        Kit.Obj("Text", textOut.transform).AddComponent<TextMesh>();
        // Both signs share one set of prefabs and both have isFirst set.
        foreach (int point in new[] { FirstSign, SecondSign })
        {
            SpeedLimit sign = Kit.Add<SpeedLimit>("SpeedSign" + point);
            sign.transform.position = main[point];
            Kit.Trigger(sign.gameObject, 3);
            sign.isFirst = true;
            sign.prefab = signs;
            sign.prefabTextMeshIn = textIn;
            sign.prefabTextMeshOut = textOut;
            sign.distance = 10;
            sign.timerDelay = 3;
            sign.timerDelayUI = 0.5f;
        }
    }

    static void Semafors(List<Vector3> main)
    {
        SemaforManager manager = Kit.Add<SemaforManager>("SemaforManager");
        manager.greenTimer = 8;
        manager.redTimer = 8;
        Semafor light = Kit.Add<Semafor>("Semafor");
        // The light is at point 150; it starts with the red panel shown and the green one hidden,
        // on 8-second timers each.
        light.transform.position = main[SemaforPoint];
        Kit.Trigger(light.gameObject, 3);
        light.greenPanel = new[] { Kit.Hidden("Green", light.transform) };
        light.redpanel = new[] { Kit.Obj("Red", light.transform) };
        foreach (int point in new[] { SemaforNearPoint, SemaforPassedPoint })
        {
            SemaforNear near = Kit.Add<SemaforNear>("SemaforNear");
            near.transform.position = main[point];
            Kit.Trigger(near.gameObject, 3);
        }
    }

    /// <summary>
    /// The computer trains' path: an arc beside the main path, ending after 60 points.
    /// </summary>
    static void Bots()
    {
        // At most one bot, with a 90-second delay between create checks.
        BotManager bots = Kit.Add<BotManager>("BotManager");
        bots.maxBot = 1;
        bots.delayChekCreate = 90;
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < 60; i++)
        {
            // From 200 degrees, 15 units outside the main path.
            points.Add(OnCircle(200 + i * Step, Radius + 15));
        }
        // No parent, so the bot path sits at the scene root.
        bots.wayPoints = Path("BotPath", null, points);
        // Built with bot set, so neither car gets doors or riders.
        bots.botTrainPrefab = new[] { Car("BotLocomotive", false, true).gameObject };
        bots.botCarriedgePrefab = new[] { Car("BotWagon", false, true).gameObject };
        bots.botTrigger = EngineHost.CreatePrefab("BotTrigger");
    }

    static MissionObject MissionRow(GameObject reselect)
    {
        GameObject row = EngineHost.CreatePrefab("Mission");
        MissionObject mission = row.AddComponent<MissionObject>();
        mission.fon = Kit.Picture("MissionFon", row.transform);
        mission.okFon = Kit.Art("OkFon");
        mission.neOkFon = Kit.Art("NeOkFon");
        mission.selectFon = Kit.Art("SelectFon");
        mission.targetMission = Kit.Picture("MissionTarget", row.transform);
        mission.missionName = Kit.Label("MissionName", row.transform);
        mission.goodName = Kit.Label("MissionGoods", row.transform);
        mission.carriedgeCount = Kit.Label("MissionWagons", row.transform);
        mission.rewardGoldText = Kit.Label("MissionGold", row.transform);
        mission.rewardXpText = Kit.Label("MissionXp", row.transform);
        // Every mission row shares the one reselect screen passed in.
        mission.reselectScreen = reselect;
        return mission;
    }
}
