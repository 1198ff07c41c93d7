/*
 * Turns this object's child transforms into an ordered waypoint path and hands it out oriented
 * toward the caller. Awake collects the children and, when isBackGromStart is set, passes them
 * once through Helper.SetBackward and Helper.SetLookAt.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathParent : MonoBehaviour {
    public List<Transform> path;
    public bool isBackGromStart;
    public bool isCircle;
    private void Awake() {


        SetPath();

        if (isBackGromStart) {
            Transform[] tempPath = path.ToArray();
            tempPath = Helper.SetBackward(tempPath);
            path.Clear();
            path.AddRange(tempPath);
            Helper.SetLookAt(tempPath, true, isCircle);
        }
    }

    void SetPath() {
        path = new List<Transform>();
        // Iterates direct children only, in hierarchy order.
        foreach (Transform t in transform) {
            path.Add(t);
        }
    }

    public Transform[] GetPath(Vector3 trPos) {
        Transform[] tempPath = path.ToArray();
        Vector3 dirToFirst = trPos - tempPath[0].position;
        // When trPos is nearer the last point than the first, the array goes through
        // Helper.SetBackward. The result also replaces the stored path, so the next call compares
        // against that order.
        if (dirToFirst.sqrMagnitude > (trPos - tempPath[tempPath.Length - 1].position).sqrMagnitude) {
            tempPath = Helper.SetBackward(tempPath);
            path.Clear();
            path.AddRange(tempPath);
        }
        Helper.SetLookAt(tempPath, true, false);
        return tempPath;

    }

}
