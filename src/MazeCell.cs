using UnityEngine;

/// <summary>
/// One cell of the generated Maze. edges holds one edge per MazeDirection, by its index.
/// </summary>
public class MazeCell : MonoBehaviour {

	public IntVector2 coordinates;
	public MazeCellEdge[] edges = new MazeCellEdge[MazeDirections.Count];

	public void SetEdge (MazeDirection direction, MazeCellEdge edge)
	{
		edges[(int)direction] = edge;
	}

	public bool IsFullyInitialized
	{
		get
		{
			for (int i = 0; i < edges.Length; i++)
			{
				if (edges[i] == null)
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// A random side that has no edge yet. Maze only asks while the cell is not fully initialized.
	/// </summary>
	public MazeDirection RandomUninitializedDirection
	{
		get
		{
			int free = 0;
			for (int i = 0; i < edges.Length; i++)
			{
				if (edges[i] == null)
					free++;
			}
			int skips = Random.Range(0, free);
			for (int i = 0; i < edges.Length; i++)
			{
				if (edges[i] == null)
				{
					if (skips == 0)
						return (MazeDirection)i;
					skips--;
				}
			}
			throw new System.InvalidOperationException("MazeCell has no uninitialized directions left.");
		}
	}
}
