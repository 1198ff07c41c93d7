/*
 * Places a randomly chosen speed-limit sign ahead on the train's path and, after a delay, reports
 * overspeed through the game's event system. The first Interact activates it and marks every
 * SpeedLimit as non-first, so the next Interact, from any of them, deactivates all of them,
 * destroys their spawned signs and hides the UI image. While active, the UI image blinks until
 * timer runs out, then stays shown while the speed is compared each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedLimit : MonoBehaviour {
    public bool isFirst;
    public bool isTextMesh;
    [Header("генерация через меш")]
    public GameObject[] prefab;
    [Header("генерация через текстмеш")]
    public GameObject prefabTextMeshIn;
    public GameObject prefabTextMeshOut, tempInstanceFromOther;
    public int distance;
    GameObject instance;
    public float timer, timerDelay;
    public bool isActive;
    public float speedLimit;
    public Sign sign;
    public float timerDelayUI, timerUI;
    public int id;

    public void Update() {
        if (isActive) {
            timer -= Time.deltaTime;
            // timer starts at timerDelay in Activate. Until it runs out the image blinks;
            // afterwards it stays on and the speed check runs every frame.
            if (timer < 0f) {
                if (CanvasManager.Instance.speedLimitImage.activeSelf == false) {
                    CanvasManager.Instance.speedLimitImage.SetActive(true);
                }
                // Only an overspeed is reported here; SpeedOk is set true again in Deactivate.
                if (speedLimit < TrainStastController.Instance.status.speed) {
                    GameManager.Instance.GetEvent("SpeedNotOk").AddBool(true, GetType().Name);
                    GameManager.Instance.GetEvent("SpeedOk").AddBool(false, GetType().Name);
                }
            }
            else {
                // With timerDelayUI 1, a reset to 2 shows the image for 1.5 seconds and then hides
                // it for 0.5.
                timerUI -= Time.deltaTime;
                // The image shows while timerUI is above half of timerDelayUI and hides below it.
                // Once timerUI runs out, it is set back to twice timerDelayUI.
                if (timerUI > timerDelayUI / 2f) {
                    if (CanvasManager.Instance.speedLimitImage.activeSelf == false) {
                        CanvasManager.Instance.speedLimitImage.SetActive(true);
                    }
                }
                else {
                    if (CanvasManager.Instance.speedLimitImage.activeSelf == true) {
                        CanvasManager.Instance.speedLimitImage.SetActive(false);
                    }
                    if (timerUI < 0f) {
                        timerUI = 2f * timerDelayUI;
                    }
                }
            }

        }
    }

    public void Interact(Transform[] path, int current) {
        if (isFirst) {
            Activate(path, current);
        }
        else {
            Deactivate();
        }
    }

    public List<int> GetPossibleSign() {
        return GameManager.Instance.saver.GetPossibleSign();
    }

    public void Activate(Transform[] path, int current) {
        timer = timerDelay;
        isActive = true;
        // The sign goes distance waypoints ahead of current, clamped to the last waypoint; with 10
        // waypoints, current 8 and distance 5 it lands on index 9.
        int i = distance + current;
        if (i >= path.Length) {
            i = path.Length - 1;
        }
        List<int> listSpeeds = GetPossibleSign();
        // The entry drawn from the saved list is both the prefab index and the limit source: 0
        // gives 20 and 2 gives 60. The list must be non-empty, or indexing throws.
        int rnd = listSpeeds[UnityEngine.Random.Range(0,listSpeeds.Count)];
        speedLimit = (rnd + 1) * 20;
        CanvasManager.Instance.UpdateSpeedLimit((int)speedLimit);
        if (isTextMesh == false) {
            // The mesh sign uses the waypoint's local rotation plus a fixed offset. The text sign
            // below uses world rotation and sits 3 units higher.
            instance = Instantiate(prefab[rnd], path[i].position, path[i].localRotation * Quaternion.Euler(-90f, 180f, 0f));
        }
        else {
            instance = Instantiate(prefabTextMeshIn, path[i].position + Vector3.up * 3f, path[i].rotation * Quaternion.Euler(0f, 90f, 0f));
            instance.GetComponentInChildren<TextMesh>().text = speedLimit.ToString();
        }
        // Each other SpeedLimit gets a copy of this limit at the waypoint nearest to itself; when
        // isNeedChoise is set, only those sharing this id get one. Every instance, this one
        // included, becomes non-first.
        foreach (var item in FindObjectsOfType<SpeedLimit>()) {
            if(item != this) {
                if (TrainContol.Instance.isNeedChoise) {
                    if (item.id == id) {
                        int pos2 = item.GetClose(path);
                        item.tempInstanceFromOther = Instantiate(prefabTextMeshOut, path[pos2].position + Vector3.up * 3f, path[pos2].rotation * Quaternion.Euler(0f, 90f, 0f));
                        item.tempInstanceFromOther.GetComponentInChildren<TextMesh>().text = speedLimit.ToString();
                        
                    }
                }
                else {
                    int pos2 = item.GetClose(path);
                    item.tempInstanceFromOther = Instantiate(prefabTextMeshOut, path[pos2].position + Vector3.up * 3f, path[pos2].rotation * Quaternion.Euler(0f, 90f, 0f));
                    item.tempInstanceFromOther.GetComponentInChildren<TextMesh>().text = speedLimit.ToString();
                }
            }
            item.isFirst = false;
        }
    }

    public void SelectLimit() {
        
    }

    /// <summary>
    /// Linear scan for the nearest waypoint; ties keep the earlier index, and if every waypoint is
    /// 1000000 or more away, index 0 is returned.
    /// </summary>
    public int GetClose(Transform[] path) {
        float minD = 1000000;
        int result = 0;
        for(int i = 0; i < path.Length; i++) {
            float d = (path[i].position - transform.position).magnitude;
            if(d < minD) {
                minD = d;
                result = i;
            }
        }
        return result;
    }
    public void Deactivate() {
        CanvasManager.Instance.speedLimitImage.SetActive(false);
        // SpeedNotOk is cleared with no final value, while SpeedOk is set true just before its
        // Clear.
        GameManager.Instance.GetEvent("SpeedNotOk").Clear();
        GameManager.Instance.GetEvent("SpeedOk").AddBool(true, GetType().Name);
        GameManager.Instance.GetEvent("SpeedOk").Clear();
        // Resets every SpeedLimit, not just this one, destroying both the sign each spawned and
        // the copy another placed on it.
        foreach (var item in FindObjectsOfType<SpeedLimit>()) {
            item.isFirst = true;
            item.isActive = false;
            if(item.instance != null) {
                Destroy(item.instance);
            }
            if(item.tempInstanceFromOther != null) {
                Destroy(item.tempInstanceFromOther);
            }
        }
    }
}
