/*
 * Component whose Awake is empty, so it has no effect.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour
{
    void Awake()
    {
    }
}
