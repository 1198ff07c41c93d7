/*
 * Keeps scene-wide lists of stations, activators and bot waypoint groups found with
 * FindObjectsOfType, and runs setup passes over them. GetAllStations must run before the Instance
 * methods, because they read stations[i].original, which FindAllOriginals sets. GetAllActivators
 * must run before SetupActivators and SetSecondActivator. The InstanceActivators and InstanceWP
 * overloads clone a prefab under every station, or under one station by index, and record the
 * clone on that station; the Remove methods destroy these with DestroyImmediate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StationManager : MonoBehaviour {
	private static StationManager _instance;

	/// <summary>
	/// Searches the scene again on each access until a StationManager exists, returning null before
	/// then.
	/// </summary>
	public static StationManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<StationManager>();
			}
			return _instance;
		}
	}
    public List<Station> stations;
    public List<Activator> activators;
    public List<BotInGroup> botInGroup;
    public List<BotOutGroup> botOutGroup;
    public List<GameObject> activatorsParent, wpGroups;

	void Start () {
	    
	}
    
	void Update () {

	}

    public void GetAllStations() {
        // Replaces the list rather than appending, so stations destroyed since the last call drop
        // out.
        stations = new List<Station>();
        stations.AddRange(FindObjectsOfType<Station>());
        FindAllOriginals();
    }

    /// <summary>
    /// Only empties this list; unlike SwitchOffStations, it destroys no passengers.
    /// </summary>
    public void ClearStation() {
        stations = new List<Station>();
    }

    public void ClearActivator() {
        activators = new List<Activator>();
    }

    public void GetAllActivators() {
        activators = new List<Activator>();
        activators.AddRange(FindObjectsOfType<Activator>());
    }

    public void SetupActivators() {
        foreach (var item in activators) {
            item.FindTarget();
        }
    }

    public void GetAllWpIn() {
        botInGroup = new List<BotInGroup>();
        botInGroup.AddRange(FindObjectsOfType<BotInGroup>());
    }

    public void GetAllWpOut() {
        botOutGroup = new List<BotOutGroup>();
        botOutGroup.AddRange(FindObjectsOfType<BotOutGroup>());
    }

    public void SetupBotIn() {
        foreach (var item in botInGroup) {
            item.FindTarget();
        }
    }

    public void SetupBotOut() {
        foreach (var item in botOutGroup) {
            item.FindTarget();
        }
    }

    /// <summary>
    /// Destroys spawned passengers at every station but leaves camera places and isActive as they
    /// are.
    /// </summary>
    public void SwitchOffStations() {
        foreach (var item in stations) {
            item.ClearStation();
        }
    }

    /// <summary>
    /// Every other activator with the same target becomes non-first, so its next Interract
    /// deactivates the station; source keeps its own isFirst.
    /// </summary>
    public void SetSecondActivator(Station target, Activator source) {
        for (int i = 0; i < activators.Count; i++) {
            if(activators[i].target == target && source != activators[i]) {
                activators[i].isFirst = false;
            }
        }
    }

    public void FindAllOriginals() {
        foreach (var item in stations) {
            item.GetOriginal();
        }
    }

    public void InstanceActivators(GameObject inst) {
        // The list is recreated only when it is null or empty; otherwise new clones are appended.
        if(activatorsParent == null || activatorsParent.Count < 1) {
            activatorsParent = new List<GameObject>();
        }
        for (int i = 0; i < stations.Count; i++) {
            // Each clone sits at the station origin with unit scale and takes the local rotation
            // of the station's original, which FindAllOriginals sets to the station itself.
            activatorsParent.Add(Instantiate(inst, stations[i].transform));
            activatorsParent[activatorsParent.Count - 1].transform.localPosition = Vector3.zero;
            activatorsParent[activatorsParent.Count - 1].transform.localScale = Vector3.one;
            activatorsParent[activatorsParent.Count - 1].transform.localRotation = stations[i].original.transform.localRotation;
            stations[i].activatorParent = activatorsParent[activatorsParent.Count - 1];
        }
    }

    /// <summary>
    /// Same as the overload above, but for the station at index i only; i must be a valid index
    /// into stations.
    /// </summary>
    public void InstanceActivators(GameObject inst, int i) {
        if (activatorsParent == null || activatorsParent.Count < 1) {
            activatorsParent = new List<GameObject>();
        }
        
            activatorsParent.Add(Instantiate(inst, stations[i].transform));
            activatorsParent[activatorsParent.Count - 1].transform.localPosition = Vector3.zero;
            activatorsParent[activatorsParent.Count - 1].transform.localScale = Vector3.one;
            activatorsParent[activatorsParent.Count - 1].transform.localRotation = stations[i].original.transform.localRotation;
            stations[i].activatorParent = activatorsParent[activatorsParent.Count - 1];
        
    }

    


    /// <summary>
    /// Mirrors InstanceActivators but stores each clone as the station's wpGroup, which
    /// Station.GetWP reads for spawn points.
    /// </summary>
    public void InstanceWP(GameObject inst) {
        if (wpGroups == null || wpGroups.Count < 1) {
            wpGroups = new List<GameObject>();
        }
        for (int i = 0; i < stations.Count; i++) {
            wpGroups.Add(Instantiate(inst, stations[i].transform));
            wpGroups[wpGroups.Count - 1].transform.localPosition = Vector3.zero;
            wpGroups[wpGroups.Count - 1].transform.localScale = Vector3.one;
            wpGroups[wpGroups.Count - 1].transform.localRotation = stations[i].original.transform.localRotation;
            stations[i].wpGroup = wpGroups[wpGroups.Count - 1];
        }
    }

    public void InstanceWP(GameObject inst, int i) {
        if (wpGroups == null || wpGroups.Count < 1) {
            wpGroups = new List<GameObject>();
        }

        wpGroups.Add(Instantiate(inst, stations[i].transform));
        wpGroups[wpGroups.Count - 1].transform.localPosition = Vector3.zero;
        wpGroups[wpGroups.Count - 1].transform.localScale = Vector3.one;
        wpGroups[wpGroups.Count - 1].transform.localRotation = stations[i].original.transform.localRotation;
        stations[i].wpGroup = wpGroups[wpGroups.Count - 1];
        
    }

    /// <summary>
    /// The list is not cleared, so destroyed entries stay in it and later Instance calls append
    /// after them.
    /// </summary>
    public void RemoveAllActivators() {
        foreach (var item in activatorsParent) {
                DestroyImmediate(item);
        }
        
    }

    public void RemoveAllWP() {
        foreach (var item in wpGroups) {
            DestroyImmediate(item);
        }
        
    }

    /// <summary>
    /// Destroys whatever the station references, which may be a clone from InstanceActivators or
    /// the parent recorded by Activator.FindTarget.
    /// </summary>
    public void RemoveThisActivators(int i) {
        DestroyImmediate(stations[i].activatorParent);
        
    }

    public void RemoveThisWP(int i) {
        DestroyImmediate(stations[i].wpGroup);

    }



    /// <summary>
    /// Returns the first station in list order with isActive set, or null if there is none.
    /// </summary>
    public Station GetActiveStation() {
        for (int i = 0; i < stations.Count; i++) {
            if (stations[i].isActive) {
                return stations[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches against Name, which Awake copies from the GameObject name; the first match wins.
    /// </summary>
    public Station GetStationByName(string nameStation) {
        for (int i = 0; i < stations.Count; i++) {
            if (stations[i].Name == nameStation) {
                return stations[i];
            }
        }
        return null;
    }

}
