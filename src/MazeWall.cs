/// <summary>
/// A closed side, either between two cells or on the border.
/// </summary>
public class MazeWall : MazeCellEdge {}
