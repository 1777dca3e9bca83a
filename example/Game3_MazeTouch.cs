/*
 * Both maze scenes share one build. It creates a background, a grid-layout board, an entrance, an
 * exit, a physics ball, and a Game_Maze script on an object with a trigger collider. Prefab turns
 * each named root into an asset before adding its component, so the maze gets component references
 * that point to assets. The board cell is built the same way: four wall sides with colliders, five
 * hidden trail pieces, and a small central trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game3_MazeTouch() { MazeGame(); }

    static void Game7_MazeAccel() { MazeGame(); }

    /// <summary>Both maze scenes: Game_Maze reads GameHelper.GAME_CONTROL (0 touch, 1 tilt).</summary>
    static void MazeGame()
    {
        Transform canvas = Canvas();
        Node("Background", canvas).AddComponent<RawImage>().texture = Texture("maze_background");
        GameObject board = Node("Board", canvas);
        board.AddComponent<GridLayoutGroup>();
        GameObject entrance = Node("IN", canvas);
        entrance.AddComponent<RawImage>().texture = Texture("maze_in");
        GameObject exit = Node("OUT", canvas);
        exit.AddComponent<RawImage>().texture = Texture("maze_out");
        GameObject ball = Node("Ball", canvas);
        ball.AddComponent<RawImage>().texture = Texture("ball");
        // The ball gets a Rigidbody2D so physics moves it, and a TargetJoint2D that can pull it
        // toward a target point.
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<TargetJoint2D>();
        ball.AddComponent<CircleCollider2D>();

        GameObject goal = Node("Game_Maze", canvas);
        goal.AddComponent<AudioSource>();
        // Being a trigger, this collider reports overlaps without blocking the ball.
        goal.AddComponent<BoxCollider2D>().isTrigger = true;
        Game_Maze game = goal.AddComponent<Game_Maze>();
        game.board = board;
        game.IN = entrance;
        game.OUT = exit;
        game.ball = ball;
        game.soundTouch = Clip("touch");
        game.soundAcierto = Clip("acierto");
        game.soundComplete = Clip("complete");
        // The same value of 20 goes to both axes.
        game.moveSpeedModifierX = game.moveSpeedModifierY = 20;

        Maze maze = Prefab<Maze>("Maze");
        maze.cellPrefab = Prefab<MazeCell>("Maze Cell");
        maze.passagePrefab = Prefab<MazePassage>("Maze Passage");
        maze.wallPrefab = Prefab<MazeWall>("Maze Wall");
        game.mazePrefab = maze;

        // A board cell: its sides on its edges, the trail pieces hidden, a small trigger at its centre.
        GameObject cell = Node("field2d");
        cell.AddComponent<PaintPath>();
        BoxCollider2D centre = cell.AddComponent<BoxCollider2D>();
        centre.isTrigger = true;
        centre.size = new Vector2(10, 10);
        // Each tuple anchors a part at a fraction of the cell; for example, N sits at the top
        // middle (0.5, 1) and "up" sits halfway between the centre and N (0.5, 0.75).
        foreach (var (name, x, y) in new[] { ("N", .5f, 1f), ("S", .5f, 0f), ("E", 1f, .5f), ("W", 0f, .5f),
            ("center", .5f, .5f), ("up", .5f, .75f), ("down", .5f, .25f), ("left", .25f, .5f), ("right", .75f, .5f) })
        {
            GameObject part = Node(name, cell.transform);
            RectTransform rect = (RectTransform)part.transform;
            rect.anchorMin = rect.anchorMax = new Vector2(x, y);
            rect.anchoredPosition = Vector2.zero;
            // Only the one-letter names N, S, E and W are sides: each gets the "wall" texture and
            // a collider, while every longer name gets path_name and is left inactive.
            bool side = name.Length == 1;
            part.AddComponent<RawImage>().texture = Texture(side ? "wall" : "path_" + name);
            if (side) part.AddComponent<BoxCollider2D>();
            else part.SetActive(false);
        }
        Host.MakeAsset(cell);
        game.field2d = cell;

        Node("TouchScript", canvas).AddComponent<TouchScript>();
        game.WinLayer = WinLayer(canvas);
    }

    /// <summary>
    /// The constraint allows any Component with a parameterless constructor; the root is made an
    /// asset first, and its new component is returned.
    /// </summary>
    static T Prefab<T>(string name) where T : Component, new()
    {
        GameObject go = Node(name);
        Host.MakeAsset(go);
        return go.AddComponent<T>();
    }
}
