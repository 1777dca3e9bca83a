/*
 * Builds a grid maze sized by difficulty and screen shape, shows it as UI cells on a board, and
 * runs a round in which a ball goes from an entrance in the left column to an exit in the right
 * column. Start generates a Maze, copies each cell's walls into a field prefab, destroys the Maze,
 * then places the entrance, exit, exit trigger and ball before clearing _STOP_GAME. The ball moves
 * by touch, which steers a TargetJoint2D toward the tracked finger, or by tilt or keyboard input,
 * which FixedUpdate adds to its velocity. GameHelper.GAME_CONTROL picks the mode. Entering the
 * exit trigger plays a sound and opens WinLayer after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_Maze : MonoBehaviour
{
    public	GameObject			WinLayer = null;
    /// <summary>
    /// Stays true until Start has built the board, and turns true again on a win; the touch
    /// handlers ignore input while it is set.
    /// </summary>
    private bool 					_STOP_GAME = true;
    /// <summary>
    /// Latches on the first exit trigger so the win runs only once.
    /// </summary>
    private bool 					_WIN_GAME = false;
    private Rigidbody2D 			rigidBall;
	/// <summary>
	/// Per-step push added to the ball's velocity; Update fills it from the accelerometer, or
	/// FixedUpdate fills it from the axes on desktop.
	/// </summary>
	private float 					dirX;
	private float 					dirY;
    public 	Maze					mazePrefab;
	private Maze					mazeInstance;
    public 	GameObject 				field2d;
    public 	GameObject 				board;
    public 	GameObject 				IN;
    public 	GameObject 				OUT;
    /// <summary>
    /// Side of one square cell in board units, set in Start to 570 divided by the row count.
    /// </summary>
    private float 					sizeCell = 0;
	private bool 					DOOR_OPEN = false;
	public 	GameObject 				ball;
	/// <summary>
	/// Pulls the ball toward a target point; touch mode moves that point and tilt mode disables the
	/// joint.
	/// </summary>
	private TargetJoint2D 			ballTarget;

	public AudioClip soundTouch;
    public AudioClip soundAcierto;
    public AudioClip soundComplete;
    private AudioSource audioSrc; 

	[Range(1f, 50f)]
	public float moveSpeedModifierX = 0.5f;
	[Range(1f, 50f)]
	public float moveSpeedModifierY = 0.5f;
    public int width = 7;
    public int height = 7;

	/// <summary>
	/// Id of the finger steering the ball, or -1 while no finger is tracked.
	/// </summary>
	int fingerID = -1;

    void Start () 
	{	
		audioSrc 	= GetComponent<AudioSource>();
        ballTarget 	= ball.GetComponent<TargetJoint2D>();
        rigidBall 	= ball.GetComponent<Rigidbody2D>();

		// These 4s are kept only when DIFICULTAD is outside 1 to 3; width is recomputed from the
		// screen below.
		width 	= 4;
		height 	= 4;
        
        if( GameHelper.GAME_CONTROL == 1 )
            ballTarget.enabled = false;

        // DIFTICULES
        float screenRatio	= (float)Screen.width / (float)Screen.height;
        if( GameHelper.DIFICULTAD == 1 ) height 	= 5;
        else if( GameHelper.DIFICULTAD == 2 ) height 	= 7;
        else if( GameHelper.DIFICULTAD == 3 ) height 	= 11;
        // Columns follow the screen aspect so cells stay square, and the count is truncated: a
        // 1920x1080 screen with height 7 gives 1.78 * 7 = 12.44, so 12 columns, and sizeCell = 570
        // / 7 ≈ 81.4.
        width	= (int)( height * screenRatio );
        float screen_height_px	= 570;
        sizeCell				= screen_height_px / height;
        float personalized_width	= sizeCell * width ;
        float personalized_height	= sizeCell * height ;
        // The grid's cell size and the board's size must both match sizeCell so the fields tile
        // the board exactly.
        board.GetComponent<GridLayoutGroup>().constraintCount 	= height;
        board.GetComponent<GridLayoutGroup>().cellSize 			= new Vector2( sizeCell , sizeCell );
        board.GetComponent<RectTransform>().sizeDelta  			= new Vector2( personalized_width , personalized_height );	

		// The Maze's x runs over columns and z over rows.
		mazeInstance 			= Instantiate(mazePrefab);
		mazeInstance.size.x 	= width;
		mazeInstance.size.z 	= height;
		mazeInstance.Generate();  

		int[] arrayPareds		= new int[4];

		// Rows are outer and columns inner, so fields are added to the board in row-major order,
		// which is the order the grid layout places its children.
		for( int i=0 ; i<mazeInstance.size.z ; i++ )
		{
			for( int j=0 ; j<mazeInstance.size.x ; j++ )
			{
				// The array is reused, so every slot is reset to open before each cell.
				arrayPareds[0]		= 0;
				arrayPareds[1]		= 0;
				arrayPareds[2]		= 0;
				arrayPareds[3]		= 0;
				
				// A side counts as walled only when its edge is a copy of a prefab named Maze
				// Wall, since Instantiate appends "(Clone)"; any other edge is treated as open.
				// Edge 2 feeds N, 0 feeds S, 3 feeds E and 1 feeds W.
				if( mazeInstance.cells[j,i].edges[2].name == "Maze Wall(Clone)" )
					arrayPareds[0]		= 1;
				if( mazeInstance.cells[j,i].edges[0].name == "Maze Wall(Clone)" )
					arrayPareds[1]		= 1;
				if( mazeInstance.cells[j,i].edges[3].name == "Maze Wall(Clone)" )
					arrayPareds[2]		= 1;
				if( mazeInstance.cells[j,i].edges[1].name == "Maze Wall(Clone)" )
					arrayPareds[3]		= 1;
				
				CreateMazeField( arrayPareds, i, j );
			}
		}

		// The walls are now copied into the UI, so the Maze object is destroyed along with its
		// cell and edge children.
		mazeInstance.Delete();
        CreateInOut();
		_STOP_GAME	= false;
    }

	void Update()
	{

        // In mode 0 the ball is steered by touch, so the accelerometer is not read.
        if (GameHelper.GAME_CONTROL == 0)
            return;
		
        // Sampled every frame but applied in FixedUpdate, so each physics step uses the latest
        // reading.
        dirX = Input.acceleration.x * moveSpeedModifierX;
        dirY = Input.acceleration.y * moveSpeedModifierY;
    
	}

	 void FixedUpdate()
	{
        // On desktop the Horizontal and Vertical axes replace the accelerometer, whatever
        // GAME_CONTROL is.
        if( SystemInfo.deviceType == DeviceType.Desktop )
        {
            float horizontalR 	= Input.GetAxis("Horizontal");
            float verticalR 	= Input.GetAxis("Vertical");
            dirX  				= horizontalR * moveSpeedModifierX;
            dirY  				= verticalR * moveSpeedModifierY;
            // The push is added to the current velocity instead of replacing it, so holding a
            // direction keeps speeding the ball up.
            rigidBall.velocity 	= new Vector2( rigidBall.velocity.x + dirX, rigidBall.velocity.y + dirY );
        }
        else
        {
            rigidBall.velocity 	= new Vector2( rigidBall.velocity.x + dirX, rigidBall.velocity.y + dirY );
        }
	}

	void CreateMazeField( int[] arrayPareds, int i , int j )
	{
		// Adds one cell to the board; i is its row and j its column.
		GameObject newField2d 								= Instantiate( field2d , new Vector3(0,0,0) , Quaternion.identity );    
        newField2d.transform.SetParent(board.transform);    
        // SetParent keeps the world transform by default, which can leave a non-unit scale under
        // the board, so the scale is reset.
        newField2d.transform.localScale   					= new Vector3( 1, 1, 1);

		// An open side hides its wall image and makes its collider a trigger, so the ball passes
		// through.
		if( arrayPareds[0]==0 )
		{
			newField2d.transform.Find("N").gameObject
				.GetComponent<RawImage>().enabled 			= false;
			newField2d.transform.Find("N").gameObject
				.GetComponent<BoxCollider2D>().isTrigger 	= true;
		}
		if( arrayPareds[1]==0 )
		{
			newField2d.transform.Find("S").gameObject
                .GetComponent<RawImage>().enabled 			= false;
			newField2d.transform.Find("S").gameObject
                .GetComponent<BoxCollider2D>().isTrigger 	= true;
		}
		if( arrayPareds[2]==0 )
		{
			newField2d.transform.Find("E").gameObject
                .GetComponent<RawImage>().enabled 			= false;
			newField2d.transform.Find("E").gameObject
                .GetComponent<BoxCollider2D>().isTrigger 	= true;
		}
		if( arrayPareds[3]==0 )
		{
			newField2d.transform.Find("W").gameObject
                .GetComponent<RawImage>().enabled 			= false;
			newField2d.transform.Find("W").gameObject
                .GetComponent<BoxCollider2D>().isTrigger 	= true;
		}

        // Each wall collider is 10 units longer than a cell and 5 thick, so neighbouring walls
        // overlap past the corners; with sizeCell 81.4 a wall is 91.4 by 5.
        newField2d.transform.Find("N").GetComponent<BoxCollider2D>().size    = new Vector2( sizeCell+10 , 5 );
        newField2d.transform.Find("S").GetComponent<BoxCollider2D>().size    = new Vector2( sizeCell+10 , 5 );
        newField2d.transform.Find("E").GetComponent<BoxCollider2D>().size    = new Vector2( 5 , sizeCell+10 );
        newField2d.transform.Find("W").GetComponent<BoxCollider2D>().size    = new Vector2( 5 , sizeCell+10 );

        // The name "row,column", for example "2,5", is unique among the board's children.
        newField2d.name 									= i + "," + j ;
	}

    void CreateInOut()
	{
		// Both are row indices in 0..height-1, one for the entrance and one for the exit.
		int rowIn 		= Random.Range( 0, height );
		int rowOut 		= Random.Range( 0, height );

		// posX holds the leftmost column centre's distance from the middle plus one cell, because
		// the entrance line adds sizeCell back. With width 7, posX = 4 * sizeCell and the entrance
		// lands at -3 * sizeCell + 10. With width 12 the half-cell form gives -5.5 * sizeCell +
		// 10.
		float posX 			= ( sizeCell * ( width  / 2 + 1 ) );
		if( width % 2 == 0 )	posX 	= ( sizeCell * ( width  / 2 + 0.5f ) );
		// Row 0 is at the top: with height 7, row 0 gives 3 * sizeCell and row 6 gives -3 *
		// sizeCell. An even height shifts by half a cell, so with height 4, row 0 gives 1.5 *
		// sizeCell.
		float posY 			= -( sizeCell * ( rowIn - (height / 2) ) );
		if( height % 2 == 0 ) 	posY 	= -( sizeCell * ( rowIn - (height / 2) + 0.5f ) );
		
        IN.GetComponent<RectTransform>().sizeDelta = new Vector2( sizeCell-10 , sizeCell-10 );
		IN.GetComponent<RectTransform>().localPosition = new Vector2( -posX+10+sizeCell , posY );

		// The exit uses the rightmost column centre, 3 * sizeCell for width 7 or 5.5 * sizeCell
		// for width 12, moved 10 inward.
		posX 				= ( sizeCell * ( width  / 2 ) );
		if( width % 2 == 0 )	posX 	= ( sizeCell * ( width  / 2 - 0.5f ) );
		posY 				= -( sizeCell * ( rowOut - (height / 2) ) );
		if( height % 2 == 0 ) 	posY 	= -( sizeCell * ( rowOut - (height / 2) + 0.5f ) );
		
        OUT.GetComponent<RectTransform>().sizeDelta = new Vector2( sizeCell-10 , sizeCell-10 );
		OUT.GetComponent<RectTransform>().localPosition = new Vector2( posX-10 , posY );

        // The exit trigger is this object's own collider, a full cell square placed at the exit
        // row, and it is what fires OnTriggerEnter2D.
        gameObject.GetComponent<BoxCollider2D>().size   = new Vector2( sizeCell , sizeCell ) ;
        gameObject.GetComponent<BoxCollider2D>().offset = new Vector2( (posX+10) , posY );

        // The ball is 95% of the icon size; with sizeCell 81.4 that is (81.4 - 10) * 0.95 ≈ 67.9.
        float ballSize 		= (sizeCell-10) * 0.95f;
		ball.GetComponent<RectTransform>().sizeDelta 	= new Vector2( ballSize , ballSize );
		ball.GetComponent<CircleCollider2D>().radius 	= ballSize / 2;

		// The ball starts on the entrance, and the joint's target gets the entrance's world
		// position so the joint holds the ball there until a touch moves the target.
		ball.GetComponent<RectTransform>().localPosition= IN.GetComponent<RectTransform>().localPosition;
		ballTarget.target 								= IN.GetComponent<RectTransform>().position;

	}

	/// <summary>
	/// Any collider entering the exit trigger ends the round, and later entries return at the flag
	/// check. The string form of StartCoroutine passes 1.5 as openWinLayer's delay.
	/// </summary>
	private void 	OnTriggerEnter2D( Collider2D other )
	{
		if( _WIN_GAME == true )
			return;
		
		audioSrc.PlayOneShot( soundComplete );
		_WIN_GAME 		= true;
		_STOP_GAME 		= true;
		StartCoroutine(  "openWinLayer" , 1.5f );
	}

	
	/// <summary>
	/// TouchScript's events are static, so OnDisable removes the handlers to keep a disabled or
	/// destroyed game from receiving touches.
	/// </summary>
	void OnEnable()
    {
        TouchScript.OnTouchBegin 	+= OnTouchBegin;
        TouchScript.OnTouchMove 	+= OnTouchMove;
        TouchScript.OnTouchEnd 		+= OnTouchEnd;
    }

    void OnDisable()
    {
        TouchScript.OnTouchBegin 	-= OnTouchBegin;
        TouchScript.OnTouchMove 	-= OnTouchMove;
        TouchScript.OnTouchEnd 		-= OnTouchEnd;
    }

    /// <summary>
    /// eventData[0] is the touch position as a Vector2 and eventData[1] is the finger id. A second
    /// finger is ignored while another is tracked, and tilt mode ignores touches.
    /// </summary>
    private void OnTouchBegin(object[] eventData)
    {
		if( _STOP_GAME == true || GameHelper.GAME_CONTROL == 1 )
            return;

		if( fingerID != -1 && fingerID != (int)eventData[1] )
			return;
		// Moving the target drags the ball through the joint's physics rather than setting its
		// position.
		ballTarget.target 	= (Vector2)eventData[0];
		fingerID 			= (int)eventData[1];
	}
	private void OnTouchMove(object[] eventData)
    {
		if( _STOP_GAME == true || (int)eventData[1] != fingerID || GameHelper.GAME_CONTROL == 1 )
            return;
		ballTarget.target 	= (Vector2)eventData[0];
	}
	private void OnTouchEnd(object[] eventData)
    {
		if( _STOP_GAME == true || GameHelper.GAME_CONTROL == 1 )
            return;
		if( (int)eventData[1] != fingerID )
			return;
		// Releasing the tracked finger frees the slot for the next touch, while the target stays
		// where it was.
		fingerID 			= -1;
	}

    /// <summary>
    /// Runs after the delay passed by OnTriggerEnter2D and keeps input off while the win layer
    /// shows.
    /// </summary>
    IEnumerator openWinLayer( float time )
	{
		yield return new WaitForSeconds( time );
		_STOP_GAME 		= true;
		WinLayer.SetActive( true );
	}
}
