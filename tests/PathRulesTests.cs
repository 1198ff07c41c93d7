/*
 * Checks Helper's reordering and facing of path points and PathParent's choice of direction.
 * Points creates named objects at given positions, optionally under a parent. Faces asserts that a
 * point's forward axis lies within 1e-3 of a normalized direction. On the bent line the path turns
 * right and then forward again, so the expected facings show which neighbour each point looks at.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Helper's path orders and turns, and PathParent.GetPath starting at the nearest end.
/// </summary>
public class PathRulesTests : HostTest
{
    /// <summary>
    /// A bent line: 10 along z, 10 along x, 10 along z.
    /// </summary>
    static readonly Vector3[] bent = { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, 20) };

    static Transform[] Points(Vector3[] at, Transform parent = null)
    {
        // The names P0, P1 and so on show up in the failure messages from Faces.
        return at.Select((p, i) => Kit.Obj("P" + i, parent, p).transform).ToArray();
    }

    static Transform[] Points(int count)
    {
        return Points(Enumerable.Range(0, count).Select(i => new Vector3(0, 0, 10 * i)).ToArray());
    }

    static void Faces(Vector3 direction, Transform point)
    {
        Assert.True(Vector3.Distance(direction.normalized, point.forward) < 1e-3f, point.name + " faces " + point.forward);
    }

    [Fact]
    public void SetBackwardReversesACopy()
    {
        Transform[] points = Points(5);
        Transform[] copy = points.ToArray();
        // Comparing the input with its untouched copy afterwards shows that SetBackward returns a
        // new reversed array and leaves its input's order alone.
        Assert.Equal(copy.Reverse(), Helper.SetBackward(points));
        Assert.Equal(copy, points);
    }

    [Fact]
    public void SetNewStartPointRotatesTheOrder()
    {
        Transform[] p = Points(5);
        // The point at the given index comes first, and the points before it are moved to the end.
        Assert.Equal(new[] { p[2], p[3], p[4], p[0], p[1] }, Helper.SetNewStartPoint(p, 2));
    }

    [Fact]
    public void SetNewStartPointCutEndDropsTheFirstPoints()
    {
        Transform[] p = Points(5);
        Assert.Equal(new[] { p[2], p[3], p[4] }, Helper.SetNewStartPointCutEnd(p, 2));
    }

    [Theory]
    [InlineData(false, 0, 1)]
    [InlineData(true, -1, -1)]
    public void SetLookAtForwardFacesTheNextPoint(bool circle, float lastX, float lastZ)
    {
        Transform[] p = Points(bent);
        Helper.SetLookAt(p, true, circle);
        Faces(Vector3.forward, p[0]);
        Faces(Vector3.right, p[1]);
        Faces(Vector3.forward, p[2]);
        // Without circle the last point keeps the direction of the segment into it (forward). With
        // circle it is expected to turn toward (-1, 0, -1) instead.
        Faces(new Vector3(lastX, 0, lastZ), p[3]);
    }

    [Fact]
    public void SetLookAtForwardTurnsANearPointLikeItsPredecessor()
    {
        // P3 is only 1 unit past P2, and the test expects it to copy P2's facing rather than look
        // 10 units along z toward P4.
        Transform[] p = Points(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(11, 0, 10), new Vector3(11, 0, 20) });
        Helper.SetLookAt(p, true);
        Faces(Vector3.right, p[2]);
        Faces(Vector3.right, p[3]);
    }

    [Fact]
    public void SetLookAtBackwardLeavesTheFirstTwoPoints()
    {
        Transform[] p = Points(bent);
        // P1 is aimed by hand first. The backward pass must leave P0 and P1 as they are and turn
        // P2 and P3 toward their predecessors.
        p[1].LookAt(p[2]);
        Helper.SetLookAt(p, false);
        Faces(-Vector3.forward, p[3]);
        Faces(-Vector3.right, p[2]);
        Faces(Vector3.right, p[1]);
        Faces(Vector3.forward, p[0]);
    }

    [Fact]
    public void GetPathStartsAtTheNearestEnd()
    {
        GameObject obj = Kit.Obj("Path");
        Transform[] p = Points(bent, obj.transform);
        PathParent path = obj.AddComponent<PathParent>();
        Vector3 nearLast = new Vector3(10, 0, 25);

        // The query point is nearest the last point, so GetPath returns the order reversed, stores
        // it in path and turns the points backward. Asking again with the same point gives the
        // same order, and a point before P0 gives the original order.
        Assert.Equal(p.Reverse(), path.GetPath(nearLast));
        Assert.Equal(p.Reverse(), path.path);
        Faces(-Vector3.forward, p[3]);
        Assert.Equal(p.Reverse(), path.GetPath(nearLast));
        Assert.Equal(p, path.GetPath(new Vector3(0, 0, -5)));
    }
}
