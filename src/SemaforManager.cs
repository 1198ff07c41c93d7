/*
 * Runs one shared green/red cycle for every Semafor in the scene and mirrors it on a HUD image.
 * Update advances the timer every frame. Semafor and SemaforNear only toggle isActive, which
 * decides whether the HUD image shows, while isGreen is the state that Semafor checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SemaforManager : MonoBehaviour {
    private static SemaforManager _instance;
    public float greenTimer;
    public float redTimer;
    float timer;
    public bool isGreen;
    public bool isActive;
    public List<Semafor> semaforList;

    public static SemaforManager Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<SemaforManager>();
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start() {
        // Appends the scene's lights to whatever the list already holds from the inspector.
        semaforList.AddRange(FindObjectsOfType<Semafor>());
    }

    // Update is called once per frame
    void Update() {
        UpdateState();
    }

    public void UpdateState() {
        timer += Time.deltaTime;
        CanvasManager.Instance.semaforImage.enabled = isActive;
        if (isActive) {
            CanvasManager.Instance.semaforImage.sprite = isGreen == false ? CanvasManager.Instance.semaforRed : CanvasManager.Instance.semaforGreen;
        }
        // Each phase lasts its own timer: with greenTimer 5 and redTimer 3, green holds for 5
        // seconds and red for 3. Resetting to 0 drops the overshoot of the frame that crossed the
        // limit. The panels only change on the frame that switches phase.
        if (isGreen) {
            if (timer > greenTimer) {
                isGreen = false;
                timer = 0;
                foreach (var item in semaforList) {
                    for (int i = 0; i < item.greenPanel.Length; i++) {
                        item.greenPanel[i].SetActive(isGreen);
                    }
                    for (int i = 0; i < item.redpanel.Length; i++) {
                        item.redpanel[i].SetActive(!isGreen);
                    }
                }
            }
        } else {
            if (timer > redTimer) {
                isGreen = true;
                timer = 0;
                foreach (var item in semaforList) {
                    for (int i = 0; i < item.greenPanel.Length; i++) {
                        item.greenPanel[i].SetActive(isGreen);
                    }
                    for (int i = 0; i < item.redpanel.Length; i++) {
                        item.redpanel[i].SetActive(!isGreen);
                    }
                }
            }
        }
    }
}
