/*
 * Polls the touches each frame and raises static events with the position and fingerId of each
 * touch. Touches that begin, move or end raise their own event; stationary touches raise nothing.
 */
using UnityEngine;

public class TouchScript : MonoBehaviour {

	public delegate void OnClickEvent(object[] sendObject);
	public static event OnClickEvent OnTouchBegin;
	public static event OnClickEvent OnTouchMove;
	public static event OnClickEvent OnTouchEnd;


	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		// One array is reused for every touch in a frame, so a subscriber that keeps the reference
		// sees it overwritten by the next touch.
		object[] arraySend = new object[2];

		if (Input.touchCount > 0){
			Touch[] myTouches = Input.touches;
			for(int i = 0;i < Input.touchCount;i++)
			{
				arraySend[0] = myTouches[i].position;
				arraySend[1] = myTouches[i].fingerId; 

				if(myTouches[i].phase.Equals(TouchPhase.Began)){ 
					OnTouchBegin(arraySend);
				}else if(myTouches[i].phase.Equals(TouchPhase.Moved)){ 
					OnTouchMove(arraySend);
				}else if(myTouches[i].phase.Equals(TouchPhase.Stationary)){ 
					continue;
				}else{
					// Both Ended and Canceled touches reach this branch.
					OnTouchEnd(arraySend);
				}
			}
		}

	}
}
