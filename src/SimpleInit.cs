using UnityEngine;

/// <summary>
/// Each instance spawns one copy of the prefab when it wakes.
/// </summary>
public class SimpleInit : MonoBehaviour
{
    public GameObject prefab;
    void Awake()
    {
        Instantiate(prefab);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
