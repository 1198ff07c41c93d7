using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Returns a new reversed array and leaves the input unchanged.
    /// </summary>
    public static Transform[] SetBackward(Transform[] points)
    {
        Transform[] temp = new Transform[points.Length];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = points[points.Length - 1 - i];
        }
        return temp;
    }

    /// <summary>
    /// Turns each point to face the next one when forward is set, or the previous one otherwise. A
    /// point closer than 1.5 to its predecessor takes the predecessor's rotation. Circle mode aims
    /// the end at path[1], skipping point 0. Going backward, points 0 and 1 are left unturned unless
    /// circle is set.
    /// </summary>
    public static void SetLookAt(Transform[] path, bool forward, bool circle = false)
    {
        if (forward)
        {
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (i > 1 && Vector3.Distance(path[i].position, path[i - 1].position) < 1.5f)
                {
                    path[i].rotation = path[i - 1].rotation;
                }
                else
                {
                    path[i].LookAt(path[i + 1]);
                }
            }

            if (circle)
            {
                path[path.Length - 1].LookAt(path[1]);
            }
            else
            {
                path[path.Length - 1].rotation = path[path.Length - 2].rotation;
            }
        }
        else
        {
            for (int i = path.Length - 1; i > 1; i--)
            {
                if (i < path.Length - 1 && Vector3.Distance(path[i].position, path[i + 1].position) < 1f)
                {
                    path[i].rotation = path[i + 1].rotation;
                }
                else
                {
                    path[i].LookAt(path[i - 1]);
                }
            }

            if (circle)
            {
                path[1].LookAt(path[path.Length - 1]);
            }
        }
    }

    /// <summary>
    /// Rotates the order. Example: 5 points with indexStart 2 give p2, p3, p4, p0, p1.
    /// </summary>
    public static Transform[] SetNewStartPoint(Transform[] points, int indexStart)
    {
        Transform[] temp = new Transform[points.Length];

        for (int i = indexStart; i < points.Length; i++)
        {
            temp[i - indexStart] = points[i];
        }

        for (int i = 0; i < indexStart; i++)
        {
            temp[temp.Length - 1 - i] = points[indexStart - 1 - i];
        }

        return temp;
    }

    /// <summary>
    /// Drops the points before indexStart. Example: 5 points with indexStart 2 give p2, p3, p4.
    /// </summary>
    public static Transform[] SetNewStartPointCutEnd(Transform[] points, int indexStart)
    {
        Transform[] temp = new Transform[points.Length - indexStart];
        for (int i = indexStart; i < points.Length; i++)
        {
            temp[i - indexStart] = points[i];
        }

        return temp;
    }
}
