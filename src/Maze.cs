/*
 * Generates a maze on a size.x by size.z grid by growing a tree from a random cell. Generate keeps
 * a stack of active cells, and each step works on the newest one: it carves a passage to an empty
 * neighbour, which is then pushed, or it places a wall toward an existing neighbour or the border.
 * A cell is popped once it reports IsFullyInitialized. Every passage and inner wall is created
 * twice, once on each of the two cells. Callers set size, call Generate, read cells, then call
 * Delete.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public struct IntVector2 
{
	public int x, z;
	public IntVector2 (int x, int z) {
		this.x = x;
		this.z = z;
	}
	/// <summary>
	/// a is a copy of the left operand, so adding into it returns a new sum and leaves the caller's
	/// value unchanged.
	/// </summary>
	public static IntVector2 operator + (IntVector2 a, IntVector2 b) {
		a.x += b.x;
		a.z += b.z;
		return a;
	}
}

public class Maze : MonoBehaviour {

    public			IntVector2 	size;
	public			MazeCell 	cellPrefab;
	public 			float 		generationStepDelay;
	public 			MazePassage 	passagePrefab;
	public 			MazeWall 		wallPrefab;
    
	public MazeCell[,] cells;

    // Use this for initialization
    void Start () 
	{	

	}
	
	public void	Delete()
	{
		Destroy( gameObject );
	}
	
	public IntVector2 RandomCoordinates 
	{
		get 
		{
			return new IntVector2(UnityEngine.Random.Range(0, size.x), UnityEngine.Random.Range(0, size.z));
		}
	}
	
	public bool ContainsCoordinates (IntVector2 coordinate) 
	{
		// Bounds are half-open: x runs from 0 to size.x - 1 and z from 0 to size.z - 1.
		return coordinate.x >= 0 && coordinate.x < size.x && coordinate.z >= 0 && coordinate.z < size.z;
	}
	
	public MazeCell GetCell (IntVector2 coordinates) 
	{
		return cells[coordinates.x, coordinates.z];
	}
	
	public void Generate()
	{
		cells = new MazeCell[size.x, size.z];

		List<MazeCell> activeCells = new List<MazeCell>();
        DoFirstGenerationStep(activeCells);

        while( activeCells.Count > 0 )
        {
            DoNextGenerationStep(activeCells);
        }
	}
	
	private void DoFirstGenerationStep (List<MazeCell> activeCells) 
	{
		activeCells.Add(CreateCell(RandomCoordinates));
	}
	
	private void DoNextGenerationStep (List<MazeCell> activeCells) 
	{
        // Always taking the last cell makes this a depth-first walk that backtracks once a cell
        // has no directions left.
        int 		activeCellIndex = activeCells.Count - 1;
        MazeCell 	cell 			= activeCells[ activeCellIndex ];       

		if ( cell.IsFullyInitialized) 
		{
			activeCells.RemoveAt( activeCellIndex );
			return;
		}

		MazeDirection 	direction 		= cell.RandomUninitializedDirection;
		IntVector2 		coordinates 	= cell.coordinates + direction.ToIntVector2();

		if ( ContainsCoordinates( coordinates )) 
		{
			MazeCell neighbor = GetCell( coordinates );

			// A null slot means no cell has been made there yet.
			if (neighbor == null) 
			{

				neighbor = CreateCell(coordinates);
				CreatePassage(cell, neighbor, direction);
				activeCells.Add(neighbor);
			} 
			else 
			{
				CreateWall(cell, neighbor, direction);
			}
		}
		else 
		{
			CreateWall(cell, null, direction);
		}
	}
	
	private MazeCell CreateCell (IntVector2 coordinates) 
	{
		MazeCell newCell 							= Instantiate(cellPrefab);
		cells[coordinates.x, coordinates.z] 		= newCell;
		newCell.coordinates 						= coordinates;
		newCell.name 								= "Maze Cell " + coordinates.x + ", " + coordinates.z;
		newCell.transform.parent 					= transform;
		// Centres the grid on the Maze: with size.x 4, column 0 sits at -1.5 and column 3 at 1.5.
		newCell.transform.localPosition 			= new Vector3(coordinates.x - size.x * 0.5f + 0.5f, 0f, coordinates.z - size.z * 0.5f + 0.5f);
		return newCell;
	}
	
	private void CreatePassage (MazeCell cell, MazeCell otherCell, MazeDirection direction) 
	{
		MazePassage passage 		= Instantiate( passagePrefab );
		passage.Initialize(cell, otherCell, direction);
		// The second edge faces back from the neighbour, so each cell holds its own record of the
		// shared side.
		passage 					= Instantiate( passagePrefab );
		passage.Initialize(otherCell, cell, direction.GetOpposite());
	}
	
	private void CreateWall (MazeCell cell, MazeCell otherCell, MazeDirection direction) 
	{
		MazeWall wall 				= Instantiate(wallPrefab);
		wall.Initialize(cell, otherCell, direction);
		if ( otherCell != null ) 
		{
			wall 					= Instantiate(wallPrefab);
			wall.Initialize( otherCell, cell, direction.GetOpposite());
		}
	}

}
