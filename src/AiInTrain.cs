using UnityEngine;

/// <summary>
/// A passenger inside a wagon, standing (isStay) or sitting.
/// </summary>
public class AiInTrain : MonoBehaviour
{
    public bool isStay;
}
