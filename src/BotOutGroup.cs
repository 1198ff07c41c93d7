using UnityEngine;

/// <summary>
/// The group of exit points that a station's leaving passengers walk to.
/// </summary>
public class BotOutGroup : MonoBehaviour {

    public void FindTarget() {
        // Needs a Station among the parents.
        GetComponentInParent<Station>().wpOutGroup = gameObject;
    }
}
