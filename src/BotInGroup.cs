using UnityEngine;

/// <summary>
/// The group of waypoints that a station's passengers walk between.
/// </summary>
public class BotInGroup : MonoBehaviour {

    public void FindTarget() {
        // Needs a Station among the parents.
        GetComponentInParent<Station>().wpGroup = gameObject;
    }
}
