using UnityEngine;

/// <summary>
/// Sides of a cell in the index order that Game_Maze reads from MazeCell.edges: 0 is the south
/// side, 1 west, 2 north and 3 east. Row z 0 is the top, so south steps z by +1.
/// </summary>
public enum MazeDirection
{
	South,
	West,
	North,
	East
}

public static class MazeDirections
{
	public const int Count = 4;

	private static IntVector2[] vectors = {
		new IntVector2(0, 1),
		new IntVector2(-1, 0),
		new IntVector2(0, -1),
		new IntVector2(1, 0)
	};

	public static IntVector2 ToIntVector2 (this MazeDirection direction)
	{
		return vectors[(int)direction];
	}

	/// <summary>
	/// The opposite side is two indexes away, so a shared side is the same edge seen from both cells.
	/// </summary>
	public static MazeDirection GetOpposite (this MazeDirection direction)
	{
		return (MazeDirection)(((int)direction + 2) % Count);
	}

	public static Quaternion ToRotation (this MazeDirection direction)
	{
		return Quaternion.Euler(0f, (int)direction * 90f, 0f);
	}
}
