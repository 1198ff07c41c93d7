// Stand-in for Unity's standard-assets WaypointCircuit: a closed route through its points, straight
// between them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaypointCircuit : MonoBehaviour
{
    static WaypointCircuit instance;

    public static WaypointCircuit Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<WaypointCircuit>();
            }
            return instance;
        }
    }

    [Serializable]
    public class WaypointList
    {
        public List<Transform> items = new List<Transform>();
    }

    public WaypointList waypointList = new WaypointList();

    /// <summary>
    /// The point at dist along the items' positions; the last point joins the first, and dist goes
    /// round the circuit.
    /// </summary>
    public Vector3 GetRoutePosition(float dist)
    {
        List<Vector3> points = new List<Vector3>();
        foreach (Transform item in waypointList.items)
        {
            if (item != null)
            {
                points.Add(item.position);
            }
        }
        if (points.Count == 0)
        {
            return Vector3.zero;
        }

        float length = 0;
        for (int i = 0; i < points.Count; i++)
        {
            length += Vector3.Distance(points[i], points[(i + 1) % points.Count]);
        }
        if (length <= 0)
        {
            return points[0];
        }

        dist = dist % length;
        if (dist < 0)
        {
            dist += length;
        }
        for (int i = 0; i < points.Count; i++)
        {
            Vector3 a = points[i];
            Vector3 b = points[(i + 1) % points.Count];
            float step = Vector3.Distance(a, b);
            if (dist <= step && step > 0)
            {
                return Vector3.Lerp(a, b, dist / step);
            }
            dist -= step;
        }
        return points[0];
    }
}
