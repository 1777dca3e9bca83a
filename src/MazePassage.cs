/// <summary>
/// An open side between two cells; it adds nothing to MazeCellEdge.
/// </summary>
public class MazePassage : MazeCellEdge { }
