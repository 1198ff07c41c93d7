/*
 * Acts as the trigger for a traffic light: Interact hides the HUD light and, if the light is red,
 * raises the "Semafor" event.
 */
using UnityEngine;

public class Semafor : MonoBehaviour {
    public GameObject[] greenPanel;
    public GameObject[] redpanel;
    void Start() {

    }

    public void Interact() {
        SemaforManager.Instance.isActive = false;
        if (!SemaforManager.Instance.isGreen) {
            GameManager.Instance.GetEvent("Semafor").AddBool(true, GetType().Name);
        }
    }
}
