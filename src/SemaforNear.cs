/*
 * Marks the approach to a light. Interact flips a flag shared by all SemaforNear objects: the
 * first call turns on the HUD light and shows the "SemaforNear" info, and the next call only
 * resets the flag, so the two alternate.
 */
using UnityEngine;

public class SemaforNear : MonoBehaviour {
    public bool isFirst;
    // Use this for initialization
    void Start() {
        isFirst = true;
    }

    public void Interact() {
        if (isFirst) {
            foreach (var item in FindObjectsOfType<SemaforNear>()) {
                item.isFirst = false;
            }
            SemaforManager.Instance.isActive = true;
            InfoGroup.Instance.SpawnInfo(GameManager.Instance.GetInfo("SemaforNear"), "SemaforNear");
        } else {
            foreach (var item in FindObjectsOfType<SemaforNear>()) {
                item.isFirst = true;
            }
        }
    }
}
