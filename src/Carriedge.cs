/*
 * Places a train carriage at its start transform and can fill it with random passengers. Each
 * passenger is spawned from a random prefab at a sitting or standing waypoint and parented to it.
 * Each passenger's AiInTrain flag records whether it stands.
 */
using UnityEngine;

public class Carriedge : MonoBehaviour
{
    public Transform startTrain, endTraind,
    bigObstacleEnd, bigObstacleStart;

    public GameObject particleSmallDamage, particleBigDamage;

    public Transform[] sitWp, stayWp;

    public bool isSpawnPeople, isSit, isStay;


    public GameObject[] spawnPrefabs;


    /// <summary>
    /// Moves to startTrain first, so spawned passengers are placed on waypoints that have already
    /// moved with the carriage. isSit and isStay are checked separately, so both kinds can spawn.
    /// </summary>
    public void Init()
    {
        transform.position = startTrain.position;
        transform.rotation = startTrain.rotation;

        if ( isSpawnPeople )
        {
            if (isSit)
            {
                for (int i = 0; i < sitWp.Length; i++)
                {
                    // Random.Range with ints excludes the maximum, giving 0 to 99. Values 61 to 99
                    // pass, so each seat is filled about 39% of the time.
                    if (Random.Range(0, 100) > 60)
                    {
                        GameObject go = Instantiate(spawnPrefabs[Random.Range(0, spawnPrefabs.Length)], sitWp[i].transform.position, sitWp[i].transform.rotation, sitWp[i].transform);
                        go.GetComponent<AiInTrain>().isStay = false;
                    }
                }
            }
            if (isStay)
            {
                for (int i = 0; i < stayWp.Length; i++)
                {
                    // Values 21 to 99 pass, so each standing spot gets a passenger about 79% of
                    // the time.
                    if (Random.Range(0, 100) > 20)
                    {
                        GameObject go = Instantiate(spawnPrefabs[Random.Range(0, spawnPrefabs.Length)], stayWp[i].transform.position, stayWp[i].transform.rotation, stayWp[i].transform);
                        go.GetComponent<AiInTrain>().isStay = true;
                    }
                }
            }
        }
    }
}
