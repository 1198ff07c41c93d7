/*
 * Spawns computer-driven trains on a shared waypoint path and tears them all down again. Update
 * adds frame time and, every delayChekCreate seconds, calls SpawnBot while currentBot is below
 * maxBot. SpawnBot uses FindCloseTarget to pick a start waypoint near a point ahead of the
 * player's train, then builds the bot car by car. Each car gets a TrainEngine and a trailing
 * engine. The btrains, trainsEngine and endTrainsList lists gain one entry per car and are read by
 * index Count - 1, so their order ties each car's parts together. DestoyBot destroys every tracked
 * object and clears the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BotManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled lazily by Instance.
    /// </summary>
    static BotManager _instance;

    public int maxBot;
    /// <summary>
    /// Counts SpawnBot calls, which is one per bot rather than one per car; only DestoyBot resets
    /// it.
    /// </summary>
    public int currentBot;

    /// <summary>
    /// The same random index selects from both arrays: this one gives a bot's first car,
    /// botCarriedgePrefab gives the rest.
    /// </summary>
    public GameObject[] botTrainPrefab;
    public GameObject[] botCarriedgePrefab;


    /// <summary>
    /// Shared path for every bot; each engine receives its own array copy via ToArray.
    /// </summary>
    public PathParent wayPoints;


    /// <summary>
    /// Created on the first spawn and reused as the root for all bot objects.
    /// </summary>
    private GameObject botParent;


    public List<Carriedge> bots;
    /// <summary>
    /// btrains, trainsEngine and endTrainsList each gain exactly one entry per spawned car, so
    /// entry k in each list belongs to the same car.
    /// </summary>
    public List<TrainEngine>btrains;
    public List<TrainEngine> trainsEngine;
    public List<Transform> endTrainsList;

    public GameObject botTrigger;


    /// <summary>
    /// Seconds between spawn checks; the timer resets after every check, even when the cap blocks
    /// the spawn.
    /// </summary>
    public float delayChekCreate;
    private float timer;

    /// <summary>
    /// The first access searches the scene and caches the result; if no BotManager exists it
    /// returns null and searches again on the next access.
    /// </summary>
    public static BotManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BotManager>();
            }
            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // With delayChekCreate = 2, a check runs once the timer passes 2 s, and the overshoot is
        // dropped when the timer returns to 0.
        if (timer > delayChekCreate)
        {
            if(currentBot < maxBot)
            {
                SpawnBot();
            }
            timer = 0;
        }
    }

    /// <summary>
    /// The count goes back to 0, as every spawned bot object is destroyed after 5 seconds and all
    /// lists are cleared.
    /// </summary>
    public void DestoyBot()
    {
        currentBot = 0;
        if(currentBot < 0)
        {
            currentBot = 0;
        }

        // Destroy with a 5 s delay only schedules removal, and Clear empties the lists at once, so
        // the objects stay in the scene for 5 s but are no longer tracked.
        for (int i = 0; i < btrains.Count; i++)
        {
            Destroy(btrains[i].gameObject, 5);
        }
        btrains.Clear();

        for (int i = 0; i < trainsEngine.Count; i++)
        {
            Destroy(trainsEngine[i].gameObject, 5);
        }
        trainsEngine.Clear();

        for (int i = 0; i < endTrainsList.Count; i++)
        {
            Destroy(endTrainsList[i].gameObject, 5);
        }
        endTrainsList.Clear();

        for (int i = 0; i < bots.Count; i++)
        {
            Destroy(bots[i].gameObject, 5);
        }
        bots.Clear();


    }

    public void SpawnBot()
    {
        // A disabled component neither spawns a bot nor raises the count.
        if (this.enabled)
        {
            currentBot++;
            // Bots start at the waypoint nearest the player's path point 300 ahead, counted round
            // the end of the player's path.
            Transform startPoint = FindCloseTarget(InstanceManager.Instance.trainStart.path[(InstanceManager.Instance.trainStart.currentIndex + 300) % InstanceManager.Instance.trainStart.path.Length]);
            // Every car of the bot gets this index as both startIndex and currentIndex.
            int newIndex = wayPoints.path.FindIndex(0, a => a == startPoint);
            if(botParent == null)
            {
                botParent = new GameObject("BotParent");
            }
            // A bot has 1 to 4 cars, because the upper bound is exclusive. prefabIndex also indexes
            // botTrainPrefab, so botTrainPrefab needs at least as many entries as
            // botCarriedgePrefab.
            int carCount = Random.Range(1, 5);
            // For example, with 3 carriage prefabs prefabIndex is 0, 1 or 2.
            int prefabIndex = Random.Range(0, botCarriedgePrefab.Length);
            for (int i = 0; i < carCount; i++)
            {
                GameObject trainPrefab;
                if (i < 1)
                {
                    trainPrefab = Instantiate(botTrainPrefab[prefabIndex].gameObject, botParent.transform);
                }
                else
                {
                    trainPrefab = Instantiate(botCarriedgePrefab[prefabIndex].gameObject, botParent.transform);
                }

                // Each car gets its own trailing engine from InstanceManager's bonus prefab.
                GameObject btrain = Instantiate(InstanceManager.Instance.bonusTrainPrefab, botParent.transform);
                btrains.Add(btrain.GetComponent<TrainEngine>());

                // The engine found inside the car prefab is moved to botParent, and at 161 the car
                // is re-parented under that engine, which flips the hierarchy.
                trainsEngine.Add(trainPrefab.GetComponentInChildren<TrainEngine>());
                trainsEngine[trainsEngine.Count - 1].transform.parent = botParent.transform;
                trainsEngine[trainsEngine.Count - 1].pathCurrentParent = wayPoints;
                trainsEngine[trainsEngine.Count - 1].path = wayPoints.path.ToArray();
                // Only while endTrainsList is empty does a car start at startPoint; otherwise it
                // takes the last recorded end transform, and this also applies to the first car of
                // a later bot.
                if (endTrainsList.Count < 1)
                {
                    trainsEngine[trainsEngine.Count - 1].transform.position = startPoint.position;
                    trainsEngine[trainsEngine.Count - 1].transform.rotation = startPoint.rotation;
                    trainsEngine[trainsEngine.Count - 1].startIndex = newIndex;
                    trainsEngine[trainsEngine.Count - 1].currentIndex = newIndex;
                }
                else
                {
                    trainsEngine[trainsEngine.Count - 1].transform.position = endTrainsList[endTrainsList.Count - 1].transform.position;
                    trainsEngine[trainsEngine.Count - 1].transform.rotation = endTrainsList[endTrainsList.Count - 1].transform.rotation;
                    trainsEngine[trainsEngine.Count - 1].startIndex = newIndex;
                    trainsEngine[trainsEngine.Count - 1].currentIndex = newIndex;
                }

                GameObject botEvent = Instantiate(botTrigger, trainsEngine[trainsEngine.Count - 1].transform);
                botEvent.transform.localPosition = Vector3.zero;
                botEvent.transform.localRotation = Quaternion.identity;

                Carriedge car = trainPrefab.GetComponent<Carriedge>();
                car.transform.parent = trainsEngine[trainsEngine.Count - 1].transform;
                car.startTrain.localPosition = Vector3.zero;
                car.startTrain.localRotation = Quaternion.identity;
                // Set before Init so the flag is already in place when Init runs.
                car.isSpawnPeople = false;
                car.Init();
                // Detached from the car after Init and recorded at 172, so it marks where the next
                // car is placed.
                car.endTraind.parent = botParent.transform;
                car.bigObstacleStart.gameObject.SetActive(false);
                car.bigObstacleEnd.gameObject.SetActive(false);

                trainsEngine[trainsEngine.Count - 1].carriedge = car.startTrain.gameObject;
                trainsEngine[trainsEngine.Count - 1].endtrain = btrain;
                endTrainsList.Add(car.endTraind);

                btrains[btrains.Count - 1].gameObject.transform.position = car.endTraind.position;
                btrains[btrains.Count - 1].path = wayPoints.path.ToArray();
                btrains[btrains.Count - 1].pathCurrentParent = wayPoints;
                btrains[trainsEngine.Count - 1].startIndex = newIndex;
                btrains[trainsEngine.Count - 1].currentIndex = newIndex;
            }
        }
    }

    /// <summary>
    /// Linear scan comparing squared distances, which ranks points the same way as true distances
    /// without square roots. Returns null for an empty path. The strict comparison keeps the
    /// earlier point on ties: if point 0 and point 4 are both 2 units away, point 0 wins.
    /// </summary>
    public Transform FindCloseTarget(Transform target)
    {
        List<Transform> allObjects = wayPoints.path;

        if(allObjects.Count < 1)
        {
            return null;
        }

        Transform bestTarget = allObjects[0].transform;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = target.position;
        Vector3 directionToTarget = currentPosition - bestTarget.position;
        closestDistanceSqr = directionToTarget.sqrMagnitude;

        // инструкция для проверки всех объектов в сцене
        for (int i = 1; i < allObjects.Count; i++)
        {
            // точка проверки расстояния до точки
            float dSqrToTarget = (target.position - allObjects[i].transform.position).sqrMagnitude;

            // расстояние между текущей точкой и целью
            if (closestDistanceSqr > dSqrToTarget)
            {
                bestTarget = allObjects[i].transform;
                closestDistanceSqr = dSqrToTarget;
            }
        }
        return bestTarget;
    }
}
