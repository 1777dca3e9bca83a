/*
 * Checks three rules with no play scripting. A generated maze must be a spanning tree with walls
 * on its border and matching edges on both sides of each link. A material replacer chain must ask
 * its members in ascending order and return the first answer it gets. The seeded shuffle must
 * repeat for the same seed, and both shuffles must return a permutation of their input.
 */
using System.Collections.Generic;
using System.Linq;
using SoftMasking;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void MazeGenerateMakesAFullyWalledSpanningTree()
    {
        Play.Start();
        Maze maze = new GameObject("Maze").AddComponent<Maze>();
        maze.cellPrefab = new GameObject("Maze Cell").AddComponent<MazeCell>();
        maze.passagePrefab = new GameObject("Maze Passage").AddComponent<MazePassage>();
        maze.wallPrefab = new GameObject("Maze Wall").AddComponent<MazeWall>();
        // A 9 by 5 grid has 45 cells, so a tree over it has 44 passages, which are counted 88
        // times.
        maze.size = new IntVector2(9, 5);
        maze.Generate();

        int passages = 0;
        foreach (MazeCell cell in maze.cells)
        {
            Assert.True(cell.IsFullyInitialized);
            for (int d = 0; d < MazeDirections.Count; d++)
            {
                IntVector2 next = cell.coordinates + ((MazeDirection)d).ToIntVector2();
                // A step that leaves the grid must end in a wall.
                if (!maze.ContainsCoordinates(next))
                {
                    Assert.IsType<MazeWall>(cell.edges[d]);
                    continue;
                }
                // The neighbour's opposite edge must be the same kind and must point back to this
                // cell.
                MazeCellEdge other = maze.GetCell(next).edges[(int)((MazeDirection)d).GetOpposite()];
                Assert.Equal(cell.edges[d].GetType(), other.GetType());
                Assert.Same(cell, other.otherCell);
                if (cell.edges[d] is MazePassage) passages++;
            }
        }
        // Each passage is counted from both sides; a tree over n cells has n - 1 links.
        Assert.Equal(2 * (maze.cells.Length - 1), passages);
        // A breadth-first search that crosses only passages, starting at the corner, must reach
        // every cell. Together with the passage count, this proves the maze is a tree.
        HashSet<MazeCell> reached = new HashSet<MazeCell> { maze.cells[0, 0] };
        Queue<MazeCell> queue = new Queue<MazeCell>(reached);
        while (queue.Count > 0)
            foreach (MazeCellEdge edge in queue.Dequeue().edges)
                if (edge is MazePassage && reached.Add(edge.otherCell)) queue.Enqueue(edge.otherCell);
        Assert.Equal(maze.cells.Length, reached.Count);
    }

    /// <summary>
    /// Writes its order to the shared list each time it is asked and returns its answer, which is
    /// null when none is set.
    /// </summary>
    class Replacer : IMaterialReplacer
    {
        public int order { get; set; }
        public Material answer;
        public List<int> asked;

        public Material Replace(Material material)
        {
            asked.Add(order);
            return answer;
        }
    }

    [Fact]
    public void MaterialReplacerChainAsksByOrderAndTheFirstAnswerWins()
    {
        List<int> asked = new List<int>();
        Material first = new Material(), second = new Material();
        // The lowest order among the members is 3. That member answers null, so the member with
        // order 4 is asked next and its material is returned, and the member with order 5 is never
        // asked.
        MaterialReplacerChain chain = new MaterialReplacerChain(
            new[] { new Replacer { order = 5, answer = second, asked = asked }, new Replacer { order = 3, asked = asked } },
            new Replacer { order = 4, answer = first, asked = asked });
        Assert.Equal(3, chain.order);
        Assert.Same(first, chain.Replace(new Material()));
        Assert.Equal(new[] { 3, 4 }, asked);
        // When the only member answers null, the chain returns null.
        Assert.Null(new MaterialReplacerChain(new IMaterialReplacer[0], new Replacer { asked = asked }).Replace(first));
    }

    [Fact]
    public void ShuffleRepeatsBySeedAndBothShufflesPermute()
    {
        int[] a = GameHelper.Shuffle(Enumerable.Range(0, 20).ToArray(), new System.Random(7));
        int[] b = GameHelper.Shuffle(Enumerable.Range(0, 20).ToArray(), new System.Random(7));
        Assert.Equal(a, b);
        // With seed 7, the result must differ from the original order and sort back to 0 through
        // 19.
        Assert.NotEqual(Enumerable.Range(0, 20), a);
        Assert.Equal(Enumerable.Range(0, 20), a.OrderBy(x => x));
        int[] c = Enumerable.Range(0, 20).ToArray();
        // This shuffle works in place and takes no seed, so only the change and the permutation
        // are checked.
        GameHelper.RandomizeArray(c);
        Assert.NotEqual(Enumerable.Range(0, 20), c);
        Assert.Equal(Enumerable.Range(0, 20), c.OrderBy(x => x));
    }
}
