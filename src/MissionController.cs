/*
 * Builds the delivery offers the player chooses from and tracks the active one. StartGenerate
 * first turns the scene's stations and the saved goods table into price multipliers for each
 * station. It then spawns one MissionObject for every station other than the origin, plus extra
 * offers that ask for more carriages. Picking an offer goes through SelectMission and
 * ApplyMission, which store the destination index in currentStations and keep the reward;
 * EndMission pays that reward and shifts the destination's multipliers. currentStations is shared
 * state: GenerateMissions reads it as the origin, and ApplyMission overwrites it with the
 * destination.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionController : MonoBehaviour {
    private static MissionController _instance;
    public bool isUseMission;
    public List<StationInfoMission> stations;
    public MissionObject prefabMission;
    public List<MissionObject> missionObjects;
    public Transform parentGenerate;
    public int currentStations;
    public int targetStation;
    public int targetGoods;
    public int countFakeMissions;
    public int cost;
    public int costXP;
    public int goodsCount;
    /// <summary>
    /// Holds the reward passed to ApplyMission; EndMission converts it back to int when paying.
    /// </summary>
    public float currentReward;

    public static MissionController Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<MissionController>();
            }
            return _instance;
        }
    }

    public void StartGenerate() {
        GenerateStations();
        GenerateMissions();
    }
    /// <summary>
    /// Uses the position of the smallest value in the station's GetIntList result as an index into
    /// that same station's goods list.
    /// </summary>
    public string GetGoodsName(int index) {
        return stations[index].goods[GetMin(stations[index].GetIntList())].name;
    }

    /// <summary>
    /// Returns the index, not the value, of the smallest entry, and ties keep the earliest: [3,1,1]
    /// gives 1. The list must have at least one element, since temp[0] is read first.
    /// </summary>
    public int GetMin(List<int> temp) {
        int min = temp[0];
        int index = 0;
        for (int i = 0; i < temp.Count; i++) {
            if (min > temp[i]) {
                index = i;
                min = temp[i];
            }
        }
        return index;
    }

    public int GetNumberStation(string nameStation) {
        for (int i = 0; i < stations.Count; i++) {
            if (stations[i].name == nameStation) {
                return i;
            }
        }
        // When no name matches, this falls back to station 0.
        return 0;
    }

    public Goods FindGoodsByName(string name, int index) {
        for (int i = 0; i < stations[index].goods.Count; i++) {
            if (stations[index].goods[i].name == name) {
                return stations[index].goods[i];
            }
        }
        return null;
    }

    public void GenerateStations() {
        stations.Clear();
        List<Station> stationsList = StationManager.Instance.stations;
        for (int i = 0; i < stationsList.Count; i++) {
            StationInfoMission info = new StationInfoMission();
            info.name = stationsList[i].Name;
            info.goods = new List<Goods>();
            for (int j = 0; j < goodsCount; j++) {
                Goods goods = new Goods();
                goods.name = GameManager.Instance.saver.goods[j].name;
                // The saved goods table is flat, with goodsCount entries per station: with
                // goodsCount 4, station 2's goods j 2 reads index 10. Names, however, always come
                // from the first goodsCount entries.
                goods.costsMulti = GameManager.Instance.saver.goods[i * goodsCount + j].goods;
                info.goods.Add(goods);
            }
            stations.Add(info);
        }
    }
    public void GenerateMissions() {
        // Read before the old entries are destroyed. Real and extra missions for every station
        // carry this one goods name and are priced against it.
        string goodsName = GetGoodsName(currentStations);
        // Destroys the previous offers so that repeated calls don't stack objects under
        // parentGenerate.
        if (missionObjects != null && missionObjects.Count > 0) {
            foreach (var item in missionObjects) {
                Destroy(item.gameObject);
            }
        }
        missionObjects = new List<MissionObject>();
        // Adds one real offer per station except the origin; these come first in missionObjects,
        // and the random pick at the end relies on that.
        for (int i = 0; i < stations.Count; i++) {
            if (i != currentStations) {
                MissionObject mission = Instantiate(prefabMission, parentGenerate);
                mission.gameObject.transform.localScale = Vector3.one;
                Goods goodsInfo = FindGoodsByName(goodsName, i);

                // The carriage count truncates a float drawn from 1 to carriageCount + 1, so a
                // 3-carriage train gets requests of about 1 to 3, which pass MissionObject.Check.
                // The gold and XP bases scale with the destination's multiplier for this goods.
                mission.Init(
                    null,
                    goodsName,
                    stations[i].name,
                    (int)Random.Range(1f, TrainStastController.Instance.stats.carriageCount + 1f),
                    goodsInfo.costsMulti * cost,
                    goodsInfo.costsMulti * costXP);

                missionObjects.Add(mission);
            }
        }

        // i only advances when the draw lands on a station other than the origin, so the loop ends
        // with exactly countFakeMissions extra offers.
        for (int i = 0; i < countFakeMissions;) {
            int stationIndex = Random.Range(0, stations.Count);
            if (stationIndex != currentStations) {
                MissionObject mission = Instantiate(prefabMission, parentGenerate);
                mission.gameObject.transform.localScale = Vector3.one;
                Goods goodsInfo = FindGoodsByName(goodsName, stationIndex);
                // Extra offers ask for more carriages than the train has, from carriageCount + 1
                // up to the last paramValues entry's carriedge, so Check paints them as not
                // possible yet.
                mission.Init(
                 null,
                 goodsName,
                 stations[stationIndex].name,
                 (int)Random.Range(TrainStastController.Instance.stats.carriageCount + 1f, GameManager.Instance.saver.paramValues[GameManager.Instance.saver.paramValues.Length - 1].carriedge),
                 goodsInfo.costsMulti * cost,
                 goodsInfo.costsMulti * costXP);
                i++;
                missionObjects.Add(mission);
            }
        }

        // Integer Random.Range excludes its max, so the index covers only the first stations.Count
        // - 1 entries, which are the real offers. OnClick then selects one, including the
        // ApplyMission call.
        missionObjects[Random.Range(0, stations.Count - 1)].OnClick();
    }

    /// <summary>
    /// Clears the highlight on every offer and repaints it, then highlights the chosen one, so only
    /// current shows selectFon.
    /// </summary>
    public void SelectMission(MissionObject current) {
        for (int i = 0; i < missionObjects.Count; i++) {
            missionObjects[i].isSelected = false;
            missionObjects[i].Init();
        }
        current.isSelected = true;
        current.Init();
    }

    public void ApplyMission(string nameStation, string nameGoods, int reward) {
        Station stat = StationManager.Instance.GetStationByName(nameStation);

        // Hides every station not flagged isActive; the destination is then shown even if its own
        // flag is false.
        for (int i = 0; i < StationManager.Instance.stations.Count; i++) {
            if (!StationManager.Instance.stations[i].isActive) {
                StationManager.Instance.stations[i].gameObject.SetActive(false);
            }
        }
        CanvasManager.Instance.UpdateMissionText(nameGoods, nameStation);
        stat.gameObject.SetActive(true);
        // From here on, currentStations points at the destination, so RebuildMulti and the next
        // GenerateMissions use it.
        currentStations = GetNumberStation(nameStation);
        currentReward = reward;
    }
    public void EndMission() {
        GameManager.Instance.AddMoney((int)currentReward);
        RebuildMulti();
    }
    /// <summary>
    /// Steps each multiplier of the current station up by one and wraps to 1 once it reaches the
    /// goods count. With 4 goods, 3 becomes 1 and 1 becomes 2, so values cycle through 1 to 3.
    /// </summary>
    public void RebuildMulti() {
        for (int i = 0; i < stations[currentStations].goods.Count; i++) {
            stations[currentStations].goods[i].costsMulti = stations[currentStations].goods[i].costsMulti + 1;
            if (stations[currentStations].goods[i].costsMulti >= stations[currentStations].goods.Count) {
                stations[currentStations].goods[i].costsMulti = 1;
            }
        }
    }

}
