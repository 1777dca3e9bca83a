/*
 * Base for a cell side: Initialize records both cells and the direction, registers the edge with
 * its cell, and places it under that cell, rotated for the direction.
 */
using UnityEngine;

public abstract class MazeCellEdge : MonoBehaviour {

	/// <summary>
	/// otherCell is null for a wall on the maze border.
	/// </summary>
	public MazeCell cell, otherCell;
	public MazeDirection direction;
	
	public void Initialize (MazeCell cell, MazeCell otherCell, MazeDirection direction) 
	{
		this.cell 						= cell;
		this.otherCell 					= otherCell;
		this.direction 					= direction;
		cell.SetEdge(direction, this);
		transform.parent 				= cell.transform;
		transform.localPosition 		= Vector3.zero;
		transform.localRotation 		= direction.ToRotation();
	}
}
