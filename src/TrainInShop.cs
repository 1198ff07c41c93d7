using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop train on its line. It waits hidden at the line's start point, drives to target when
/// ShopManager shows it, and on reaching the out point hides and goes back to the start.
/// </summary>
public class TrainInShop : MonoBehaviour
{
    public Transform target;
    public int countCarriedge;
    public GameObject carriedgePrefab;
    public float carriedgeLength = 10;
    public float speed = 10;

    TrainLine line;
    List<GameObject> carriedges = new List<GameObject>();

    void Update()
    {
        if (target == null)
        {
            return;
        }

        Vector3 direction = target.position - transform.position;
        // Turns only toward a target ahead, so a train sent back in reverses without spinning round.
        if (direction.sqrMagnitude > 0.0001f && Vector3.Dot(direction, transform.forward) >= 0)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

        if (target == line.outPoint.transform && Vector3.Distance(transform.position, target.position) < 0.01f)
        {
            gameObject.SetActive(false);
            ToStart();
        }
    }

    /// <summary>
    /// Parks the train hidden at the line's start point with count wagons behind it (count is the
    /// Count level, so countCarriedge becomes count + 1 with the locomotive).
    /// </summary>
    public void Init(int index, int count, TrainLine line)
    {
        this.line = line;
        gameObject.SetActive(false);
        ToStart();
        countCarriedge = count + 1;
        AddCarriedge();
    }

    /// <summary>
    /// Lets the train drive to the target ShopManager sets. A hidden train first goes back to the
    /// start point; a shown one drives on from where it is.
    /// </summary>
    public void Init()
    {
        if (!gameObject.activeSelf)
        {
            ToStart();
        }
    }

    /// <summary>
    /// Adds wagons until countCarriedge - 1 stand behind the locomotive, each carriedgeLength further
    /// back.
    /// </summary>
    public void AddCarriedge()
    {
        while (carriedges.Count < countCarriedge - 1)
        {
            GameObject carriedge = Instantiate(carriedgePrefab, transform);
            carriedge.transform.localPosition = -Vector3.forward * carriedgeLength * (carriedges.Count + 1);
            carriedge.transform.localRotation = Quaternion.identity;
            carriedges.Add(carriedge);
        }
    }

    void ToStart()
    {
        transform.position = line.startPoint.transform.position;
        transform.rotation = line.startPoint.transform.rotation;
    }
}
