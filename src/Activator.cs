/*
 * Drives one station visit from an activator placed under it. A first hit spawns passengers and,
 * through StationManager, marks the station's other activators as second, so the next hit clears
 * the station and re-arms isFirst. Switch-type activators start the stop through the station
 * instead.
 */
using UnityEngine;

public class Activator : MonoBehaviour {
    public Station target;
    public bool isStationSwitch;
    public bool isFirst = true;

    public void FindTarget() {
        // FindTarget must run before Interract, since every other method uses target.
        target = GetComponentInParent<Station>();
        target.activatorParent = transform.parent.gameObject;
    }

    public void Interract() {
        if (isStationSwitch == false) {
            
            if (isFirst) {
                if (MissionController.Instance.isUseMission) {
                    TrainContol.Instance.StopObject(0.5f);
                }
                TrainContol.Instance.FindAnimators();
                ActiveStation();
            }
            else {
                DeActiveStation();
            }
        }
        else {
            target.ActiveStation();
        }
    }

    public void ActiveStation() {
        TrainContol.Instance.MakeDay();
        target.GenStation();
        // Marks the station's other activators as non-first, leaving this one unchanged.
        SetSecond();
    }

    public void SetSecond() {
        StationManager.Instance.SetSecondActivator(target, this);
    }

    public void DeActiveStation() {
        GBNHZshow.Instance.Show("missiontrigger1");
        TrainContol.Instance.MakeBlack();
        target.DeactivateStation();
        target.ClearStation();
        isFirst = true;
        if (MissionController.Instance.isUseMission) {
            target.gameObject.SetActive(false);
        }
    }
}
