using System.Collections.Generic;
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
	/// One of the sides that have no edge yet, picked at random. Maze asks only while one is free.
	/// </summary>
	public MazeDirection RandomUninitializedDirection
	{
		get
		{
			List<MazeDirection> free = new List<MazeDirection>();
			for (int i = 0; i < edges.Length; i++)
			{
				if (edges[i] == null)
					free.Add((MazeDirection)i);
			}
			return free[Random.Range(0, free.Count)];
		}
	}
}
