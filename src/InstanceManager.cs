/*
 * Builds the player's train when a level starts. StartOut runs Load, which reads the saved train
 * and location indices, then InitTrain, which chains the lead train and carriageCount carriages
 * under PlayerParent, then mission generation. Each group also gets a bonus train placed at its
 * end. Every engine shares the lead engine's path and start index. GameManager.MakeChoise reads
 * the engine lists filled here.
 */
using System.Collections.Generic;
using UnityEngine;


public class InstanceManager : MonoBehaviour
{
    static InstanceManager _instance;
    public static InstanceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InstanceManager>();
            }
            return _instance;
        }
    }

    public TrainEngine trainStart;
    public Carriedge[] trainPrefab;
    public Carriedge[] carriedgePrefab;

    public GameObject[] LocationsPrefab;
    public GameObject bonusTrainPrefab;
    public GameObject stationPrefab;

    public List<Transform> endTrainsList;
    public List<TrainEngine> trainsEngine;
    public List<TrainEngine> btrains;

    public GameObject stopLine;
    public GameObject activeStopLine;
    /// <summary>
    /// Running total of segment lengths that GetDistance adds to on each call; nothing here resets
    /// it.
    /// </summary>
    float summ;

    int trainNumber;
    int locationNumber;

    [HideInInspector]
    public GameObject playerParent;

    public void StartOut()
    {
        Load();
        InitTrain();
        MissionController.Instance.StartGenerate();
    }

    void Update()
    {

    }

    public void Load()
    {
        trainNumber = GameManager.Instance.saver.trainIndex;
        // Two train indices share a cabin sprite, and indices past the array use the last one.
        // With three sprites, train 7 gives 7/2 = 3, which is clamped to sprite 2.
        CanvasManager.Instance.cabin.sprite = CanvasManager.Instance.cabinSprites[trainNumber / 2 >= CanvasManager.Instance.cabinSprites.Length ? CanvasManager.Instance.cabinSprites.Length - 1 : trainNumber / 2];

        locationNumber = GameManager.Instance.saver.locationIndex;
    }

    public void IntanceStopLine()
    {
        activeStopLine = Instantiate(stopLine, trainStart.path[trainStart.currentIndex + 20].position, Quaternion.identity, trainStart.path[trainStart.currentIndex+40]);
        activeStopLine.transform.localEulerAngles = new Vector3(-90, 0, 0);
        
    }

    public void DeactivateStopline()
    {
        if (activeStopLine != null)
        {
            Destroy(activeStopLine);
        }
    }


    /// <summary>
    /// Each loop pass builds one group, carriageCount + 1 in total. The first pass, while
    /// endTrainsList is empty, sets up the lead train. Later passes add carriages, each starting at
    /// the end marker of the group before it.
    /// </summary>
    public void InitTrain()
    {
        trainsEngine = new List<TrainEngine>();
        endTrainsList = new List<Transform>();

        if (playerParent == null)
        {
           playerParent = new GameObject("PlayerParent");
        } 

        for (int t = 0; t < TrainStastController.Instance.stats.carriageCount + 1; t++)
        {
            GameObject groupBtrain = Instantiate(bonusTrainPrefab, playerParent.transform);
            btrains.Add(groupBtrain.GetComponent<TrainEngine>());
            if (endTrainsList.Count < 1)
            {
                GameObject startTrainGroup = Instantiate(trainPrefab[trainNumber].gameObject, playerParent.transform);
                trainStart.currentIndex = GameManager.Instance.saver.startPoint;
                trainStart.SetPath(true);

                // The path is reordered so the saved start point becomes index 0; startIndex keeps
                // the index from before, and currentIndex is reset to match the new order.
                trainStart.startIndex = trainStart.currentIndex;
                trainStart.path = Helper.SetNewStartPoint(trainStart.pathCurrentParent.path.ToArray(), trainStart.currentIndex);
                trainStart.currentIndex = 0;
                SetPath();

                trainStart.Init();

                Carriedge curr = startTrainGroup.GetComponent<Carriedge>();
                curr.startTrain.position = trainStart.transform.position;
                curr.startTrain.rotation = trainStart.transform.rotation;
				curr.bigObstacleStart.gameObject.SetActive(true);
				curr.bigObstacleEnd.gameObject.SetActive(false);
                curr.Init();
                // End markers are moved under PlayerParent, out of their group's hierarchy.
                curr.endTraind.parent = playerParent.transform;
                curr.isSpawnPeople = false;

                trainStart.carriedge = curr.startTrain.gameObject;
                trainStart.endtrain = groupBtrain;

                endTrainsList.Add(curr.endTraind);
                btrains[btrains.Count - 1].transform.position = curr.endTraind.position;
                btrains[btrains.Count - 1].path = trainStart.path;
                btrains[btrains.Count - 1].pathCurrentParent = trainStart.pathCurrentParent;
                btrains[btrains.Count - 1].startIndex = trainStart.currentIndex;

                // The prefab's own engine is removed because trainStart drives this group.
                Destroy(startTrainGroup.GetComponentInChildren<TrainEngine>().gameObject);

            } else
            {
                GameObject trainGroup = Instantiate(carriedgePrefab[trainNumber].gameObject, playerParent.transform);
                trainsEngine.Add(trainGroup.GetComponentInChildren<TrainEngine>());
                trainsEngine[trainsEngine.Count - 1].transform.parent = playerParent.transform;

                trainsEngine[trainsEngine.Count - 1].pathCurrentParent = trainStart.pathCurrentParent;
                trainsEngine[trainsEngine.Count - 1].path = trainStart.path;
                trainsEngine[trainsEngine.Count - 1].transform.position = endTrainsList[endTrainsList.Count - 1].transform.position;
                trainsEngine[trainsEngine.Count - 1].transform.rotation = endTrainsList[endTrainsList.Count - 1].transform.rotation;
 
                trainsEngine[trainsEngine.Count - 1].startIndex = trainStart.currentIndex;
                
                Carriedge curr = trainGroup.GetComponent<Carriedge>();
                curr.startTrain.position = trainsEngine[trainsEngine.Count - 1].transform.position;
                curr.startTrain.rotation = trainsEngine[trainsEngine.Count - 1].transform.rotation;
                curr.Init();
                // Moves the end marker back from the previous group's end, against the lead
                // train's facing, by this carriage's length.
                curr.endTraind.position = GetDistance(curr.startTrain.position, curr.endTraind.position, t + 1, false);
                curr.endTraind.parent = playerParent.transform;
                curr.bigObstacleStart.gameObject.SetActive(false);
                curr.bigObstacleEnd.gameObject.SetActive(false);
                curr.isSpawnPeople = false;

                trainsEngine[trainsEngine.Count - 1].carriedge = curr.startTrain.gameObject;
                trainsEngine[trainsEngine.Count - 1].endtrain = groupBtrain;

                endTrainsList.Add(curr.endTraind);
                btrains[btrains.Count - 1].gameObject.transform.position = curr.endTraind.position; 
                
                btrains[btrains.Count - 1].path = trainStart.path;
                btrains[btrains.Count - 1].pathCurrentParent = trainStart.pathCurrentParent;
                btrains[btrains.Count - 1].startIndex = trainStart.currentIndex;
                // Only the last carriage shows the end obstacle, just as only the lead group shows
                // the start obstacle.
                if (t == TrainStastController.Instance.stats.carriageCount)
                {
                    curr.bigObstacleStart.gameObject.SetActive(false);
                    curr.bigObstacleEnd.gameObject.SetActive(true);
                }
            }

        }
        DetectStartIndex();

        BotManager.Instance.SpawnBot();
    }

    public void SetPath()
    {
        Helper.SetLookAt(trainStart.path, true);
    }
    

    public void DetectStartIndex()
    {
    }

    /// <summary>
    /// Returns the nearest waypoint at index i or later, and a tie keeps the earlier index. With
    /// distances 5, 3 and 3 from index i, the result is i + 1.
    /// </summary>
    public int FindSoClosePoint(int i, Vector3 tr)
    {
        float d = (WaypointCircuit.Instance.waypointList.items[i].position - tr).magnitude;
        for (int t = i + 1; t < WaypointCircuit.Instance.waypointList.items.Count; t++)
        {
            float d2 = (WaypointCircuit.Instance.waypointList.items[t].position - tr).magnitude;
            if (d > d2)
            {
                d = d2;
                i = t;
            }
        }
        return i;
    }

    /// <summary>
    /// Each call adds the distance from start to end to summ, and the spline branch maps that total
    /// to a route position. Without the spline, the result is the last end marker moved back along
    /// the lead train's forward by that distance: from (0,0,-10) with forward (0,0,1) and length 8
    /// it gives (0,0,-18).
    /// </summary>
    public Vector3 GetDistance(Vector3 start, Vector3 end, int i, bool isUseSpline)
    {
        summ += (end - start).magnitude;
        if (isUseSpline)
        {
            return WaypointCircuit.Instance.GetRoutePosition(summ);
        }

        return endTrainsList[endTrainsList.Count - 1].transform.position - trainStart.transform.forward * (end - start).magnitude;
    }
}
