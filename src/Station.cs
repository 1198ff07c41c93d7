/*
 * Runs one station's passenger simulation. On Awake it gathers waypoints and camera places; it
 * then spawns boarding passengers at spawn points and alighting ones at the train's MoneyTrigger
 * objects, tracking both in lists so ClearStation can destroy them. ActiveStation and
 * DeactivateStation switch the camera places, station sound, NavMeshObstacles and
 * TrainContol.isStations on and off together, and DeactivateStation also settles the station
 * events. StationPeopleAI removes passengers from these lists when they board or exit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class Station : MonoBehaviour {
    public string Name;
    public int maxPeople;
    public int minPeople;
    public int currentPeople;
    public int propabilitySpawn;
    public List<GameObject> peoplePrefabs, spawnedPrefabs, spawnedOutPrefabs;
    public List<Transform> spawnPoints;
    public List<CameraPlace> cameras;
    public List<Transform> exitPoints;
    public GameObject activatorParent;
    public GameObject wpGroup, wpOutGroup,  original;
    public int Type;
    public bool isActive;
    public bool isLeft;
 

    public void Awake() {
        Name = gameObject.name;
        // Reparents the first NavMeshObstacle found to this station's root; if there is none, the
        // call throws.
        GetComponentInChildren<NavMeshObstacle>().transform.parent = transform;
        GetWP();
        GetCameras();

    }

    public void GetOriginal() {
        original = gameObject;
    }

    

    public void GetCameras() {
        // Collects only when the list is null or empty, so camera places assigned in the inspector
        // are kept.
        if(cameras == null || cameras.Count < 1) {
            if (cameras == null) {
                cameras = new List<CameraPlace>();
            }
            cameras.AddRange(transform.GetComponentsInChildren<CameraPlace>());
        }
    }
    public void GetWP() {
        if (wpGroup != null) {
            // Only spawnPoints is emptied before refilling; exitPoints keeps whatever it already
            // holds and is appended to.
            spawnPoints.Clear();
            // Only direct children of the group become waypoints, in hierarchy order.
            foreach (Transform item in wpGroup.transform) {
                spawnPoints.Add(item);
            }
        }
        else {
            Debug.LogError("Будь любезен, укажи группу точек для Ai " + gameObject.name);
        }
        if (wpOutGroup != null) {
            foreach (Transform item in wpOutGroup.transform) {
                exitPoints.Add(item);
            }
        }
        else {
            Debug.LogError("Будь любезен, укажи группу точек для AiOut " + gameObject.name);
        }
    }

    public void GenOutPeople() {
        // Runs once per visit, because ClearStation empties spawnedOutPrefabs and so allows it
        // again.
        if (spawnedOutPrefabs.Count < 1) {
            List<GameObject> spawnOut = new List<GameObject>();
            var temp = InstanceManager.Instance.playerParent.GetComponentsInChildren<Transform>();
            foreach (var tran in temp) {
                if (tran.CompareTag("MoneyTrigger")) {
                    spawnOut.Add(tran.gameObject);
                }
            }
            // Integer Random.Range excludes its upper bound: minPeople 4 and maxPeople 10 give 2
            // to 4 passengers.
            for (int i = Random.Range(minPeople / 2, maxPeople / 2); i > 0; i--) {
                InstOut(spawnOut);
            }
        }
        else {
            Debug.LogError("Мы уже выпускали бычка");
        }
    }
    public void GenStation() {
        // Fills up to minPeople unconditionally, then keeps adding while a roll of 0 to 99 falls
        // below propabilitySpawn, stopping at maxPeople; a value of 50 continues on half the
        // rolls.
        while (currentPeople < minPeople) {
            Inst();
        }
        while (currentPeople < maxPeople && propabilitySpawn > Random.Range(0, 100)) {
            Inst();
        }
    }

    public void Inst() {
        // Parenting to the station lets StationPeopleAI find it later with GetComponentInParent.
        var temp = Instantiate(peoplePrefabs[Random.Range(0, peoplePrefabs.Count)], spawnPoints[Random.Range(0, spawnPoints.Count)].position, Quaternion.identity, transform);
        spawnedPrefabs.Add(temp);
        var tempAi = temp.GetComponent<StationPeopleAI>();
        // The AI gets this same list instance, not a copy.
        tempAi.wpList = spawnPoints;
        currentPeople++;
    }

    public void InstOut(List<GameObject> spawnOut) {
        // A float between 10% of current and 50% of total capacity is truncated, then
        // integer-divided by 10: capacity 100, total 200 and a roll of 57.3 give 5.
        int deltaCap = (int)Random.Range(0.1f * TrainStastController.Instance.status.capacity, 0.5f * TrainStastController.Instance.stats.totalCapacity) / 10;
        TrainStastController.Instance.status.capacity -= deltaCap;
        var temp = Instantiate(peoplePrefabs[Random.Range(0, peoplePrefabs.Count)], spawnOut[Random.Range(0, spawnOut.Count)].transform.position, Quaternion.identity, transform);
        var tempAi = temp.GetComponent<StationPeopleAI>();
        spawnedOutPrefabs.Add(temp);
        tempAi.isOut = true;
        tempAi.isconstOut = true;
        tempAi.wpList = exitPoints;
    }
    /// <summary>
    /// Skips entries already destroyed and resets currentPeople so GenStation refills from zero.
    /// </summary>
    public void ClearStation() {
        foreach (var item in spawnedPrefabs) {
            if (item != null) {
                Destroy(item);
            }
        }
        spawnedPrefabs.Clear();
        foreach (var item in spawnedOutPrefabs) {
            if (item != null) {
                Destroy(item);
            }
        }
        spawnedOutPrefabs.Clear();
        currentPeople = 0;
    }

    public void ActiveStation() {
        // Without camera places nothing is activated; only an error is logged.
        if (cameras != null && cameras.Count > 0) {
            isActive = true;
            SndGameManager.Instance.sndStation.Play();
            // Obstacles stay disabled while active and are re-enabled in DeactivateStation.
            foreach (var item in GetComponentsInChildren<NavMeshObstacle>()) {
                item.enabled = false;
            }
            CameraControl.Instance.AddCameraPlaces(cameras.ToArray());
            CameraControl.Instance.ChangePlaceDir(CameraControl.Instance.constIndex + 1);
            TrainContol.Instance.isStations = true;
        }
        else {
            Debug.LogError("Будь любезен, добавь точки для камер на станцию");
        }
    }

    public void DeactivateStation() {
        isActive = false;
        // StationNotOk and GudokOK are set true just before being cleared, while StationOk is
        // cleared without being set.
        GameManager.Instance.GetEvent("StationNotOk").AddBool(true, GetType().Name);
        GameManager.Instance.GetEvent("StationNotOk").Clear();
        GameManager.Instance.GetEvent("StationOk").Clear();
        GameManager.Instance.GetEvent("GudokOK").AddBool(true, GetType().Name);
        GameManager.Instance.GetEvent("GudokOK").Clear();
        SndGameManager.Instance.sndStation.Stop();
        CameraControl.Instance.ChangePlaceDir(0);
        CameraControl.Instance.RemoveCameraPlaces(cameras.ToArray());
        foreach (var item in GetComponentsInChildren<NavMeshObstacle>()) {
            item.enabled = true;
        }
        TrainContol.Instance.isStations = false;

    }
    
}
