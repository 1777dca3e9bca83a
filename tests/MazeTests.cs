/*
 * Checks both maze games by reading the board back from the scene. Cells are named "row,col" under
 * a grid whose constraintCount is the row count. Each cell has N, S, E and W walls, shown by an
 * enabled RawImage, and trail pieces switched on as the ball passes. Reach runs a breadth-first
 * search through open sides. PathToExit follows its back links from the cell nearest the exit to
 * the cell nearest the ball, giving the route the tests drive by drag or by tilt. Difficulty sets
 * the board size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MazeTests
{
    static Transform Board { get { return Play.Find("Canvas/Board").transform; } }
    static Transform Ball { get { return Play.Find("Canvas/Ball").transform; } }
    static int Rows { get { return Board.GetComponent<GridLayoutGroup>().constraintCount; } }
    static Transform Cell(int r, int c) { return Board.Find(r + "," + c); }
    /// <summary>
    /// A side is open when its wall image is disabled.
    /// </summary>
    static bool Open(Transform cell, string side) { return !cell.Find(side).GetComponent<RawImage>().enabled; }
    static bool On(Transform cell, string piece) { return cell.Find(piece).gameObject.activeSelf; }

    static string Link(Transform a, Transform b)
    {
        Vector3 d = b.position - a.position;
        // Names the direction from a to b by the larger axis; a tie goes to left or right.
        return Math.Abs(d.y) > Math.Abs(d.x) ? d.y > 0 ? "up" : "down" : d.x > 0 ? "right" : "left";
    }

    static Transform Nearest(Vector3 p)
    {
        // Casting to Vector2 drops z, so only x and y distances count.
        return Enumerable.Range(0, Board.childCount).Select(Board.GetChild)
            .OrderBy(c => ((Vector2)(c.position - p)).magnitude).First();
    }

    /// <summary>Cells reachable through openings from the start, each with the cell it was reached from.</summary>
    static Dictionary<Transform, Transform> Reach(Transform start)
    {
        // The start maps to null, which marks the end of the back links in PathToExit. A cell is
        // added to the map once, so it is queued once.
        var from = new Dictionary<Transform, Transform> { [start] = null };
        var queue = new Queue<Transform>(new[] { start });
        while (queue.Count > 0)
        {
            Transform cell = queue.Dequeue();
            int[] rc = cell.name.Split(',').Select(int.Parse).ToArray();
            foreach (var (side, dr, dc) in new[] { ("N", -1, 0), ("S", 1, 0), ("E", 0, 1), ("W", 0, -1) })
            {
                // Cell gives null where no child has that name, so sides on the board's edge are
                // never followed.
                Transform next = Cell(rc[0] + dr, rc[1] + dc);
                if (Open(cell, side) && next != null && !from.ContainsKey(next)) { from[next] = cell; queue.Enqueue(next); }
            }
        }
        return from;
    }

    static List<Transform> PathToExit()
    {
        var from = Reach(Nearest(Ball.position));
        var path = new List<Transform>();
        // Inserting at the front reverses the back links, so path[0] is the ball's cell and the
        // last entry is the exit's.
        for (Transform c = Nearest(Play.Find("Canvas/OUT").transform.position); c != null; c = from[c]) path.Insert(0, c);
        return path;
    }

    /// <summary>
    /// Invariant formatting keeps a decimal point in the coordinates whatever the current culture.
    /// </summary>
    static string At(string command, Vector3 p) { return FormattableString.Invariant($"{command} {p.x} {p.y}"); }

    [Fact]
    public void BoardCellsAgreeOnSharedSidesAndAllAreReachable()
    {
        Play.Start(3);
        Play.Run("tap game 3");
        int rows = Rows, cols = Board.childCount / rows;
        Assert.Equal((11, 19), (rows, cols));
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < cols; c++)
            {
                // Every shared side must agree between its two cells, and the outer edge is
                // closed, since a side can be open only where a neighbour exists.
                Assert.Equal(Cell(r, c + 1) != null && Open(Cell(r, c + 1), "W"), Open(Cell(r, c), "E"));
                Assert.Equal(Cell(r + 1, c) != null && Open(Cell(r + 1, c), "N"), Open(Cell(r, c), "S"));
                Assert.Equal(r > 0 && Open(Cell(r - 1, c), "S"), Open(Cell(r, c), "N"));
                Assert.Equal(c > 0 && Open(Cell(r, c - 1), "E"), Open(Cell(r, c), "W"));
            }
        // All 11 × 19 = 209 cells are reachable from 0,0.
        Assert.Equal(rows * cols, Reach(Cell(0, 0)).Count);
    }

    [Fact]
    public void DraggedBallFollowsTheFingerPaintsItsTrailAndWins()
    {
        Play.Start(1);
        Play.Run("tap game 3");
        // Difficulty 1 gives 5 × 8. The route starts in column 0 and leaves from column 7.
        Assert.Equal((5, 8), (Rows, Board.childCount / Rows));
        List<Transform> path = PathToExit();
        Assert.EndsWith(",0", path[0].name);
        Assert.EndsWith(",7", path[^1].name);
        // After a drag 300 px left, the ball ends no more than 57 px left of its cell's centre
        // instead of following the finger.
        Play.Run(At("touch", Ball.position), At("move", Ball.position - new Vector3(300, 0)), "wait 0.5");
        Assert.InRange(Ball.position.x, path[0].position.x - 57, path[0].position.x);
        for (int i = 1; i < path.Count; i++)
        {
            Play.Run(At("move", path[i].position), "wait 0.5");
            // At step 2 the finger goes back one cell. The trail into path[2] is cleared, while
            // path[1] keeps its centre and its link toward path[0].
            if (i == 2)
            {
                Play.Run(At("move", path[1].position), "wait 0.5");
                Assert.False(On(path[2], "center") || On(path[1], Link(path[1], path[2])));
                Assert.True(On(path[1], "center") && On(path[1], Link(path[1], path[0])));
                Play.Run(At("move", path[2].position), "wait 0.5");
            }
        }
        // After the whole route, each cell has its centre lit and both halves of every link lit.
        for (int i = 1; i < path.Count; i++)
            Assert.True(On(path[i], "center") && On(path[i - 1], Link(path[i - 1], path[i])) && On(path[i], Link(path[i], path[i - 1])));
        // complete is logged exactly once.
        Assert.Single(Play.Log.Split('\n'), l => l == "[sound] complete");
        Assert.False(Play.Find("Canvas/WinLayer").activeSelf);
        Play.Run("wait 1.5");
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }

    [Fact]
    public void TiltAcceleratesTheBallIgnoresTouchesAndWins()
    {
        Play.Start(2);
        // Difficulty 2 gives 7 × 12. "tilt 0 0" holds the ball, and the touch and drag below leave
        // it exactly where it was.
        Play.Run("tap game 7", "tilt 0 0");
        Assert.Equal((7, 12), (Rows, Board.childCount / Rows));
        Vector3 start = Ball.position;
        Play.Run(At("touch", start + new Vector3(0, 100)), At("move", start + new Vector3(100, 100)), "wait 0.5");
        Assert.Equal(start, Ball.position);
        Rigidbody2D body = Ball.GetComponent<Rigidbody2D>();
        List<Transform> path = PathToExit();
        Play.Run("tilt -1 0", "wait 0.5");
        // Tilting left for 0.5 s brings the ball to within 41 px left of its cell's centre, where
        // its x velocity is 0.
        Assert.InRange(Ball.position.x, path[0].position.x - 41, path[0].position.x);
        Assert.Equal(0, body.velocity.x);
        foreach (Transform target in path)
            for (int frame = 0; frame < 100 && ((Vector2)(target.position - Ball.position)).magnitude > 3; frame++)
            {
                // Steers toward each route cell: aim for 5 × the offset as velocity, subtract the
                // current velocity, scale by 1/20 and clamp each axis to ±1. For example, a target
                // 60 px right with the ball at rest gives 300/20 = 15, clamped to 1. Each cell
                // gets up to 100 frames of 0.02 s, until the ball is within 3 px.
                Vector2 tilt = ((Vector2)(target.position - Ball.position) * 5 - body.velocity) * (1 / 20f);
                Play.Run(At("tilt", new Vector2(Math.Clamp(tilt.x, -1, 1), Math.Clamp(tilt.y, -1, 1))), "wait 0.02");
            }
        // A level tilt and 1.5 s let the win play out.
        Play.Run("tilt 0 0", "wait 1.5");
        Assert.Contains("[sound] complete", Play.Log);
        Assert.All(path, c => Assert.True(On(c, "center")));
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }
}
