/*
 * Draws the player's trail as cell objects' triggers are entered. The static anteriorPos holds the
 * name of the last cell entered and is shared by every instance. Entering a new cell paints the
 * centres and facing arms of both cells. If the new cell is already painted, it instead erases the
 * previous cell's centre and the arms that join the two, so backing up undoes the trail.
 */
using UnityEngine;
using Firebase.Analytics;

public class PaintPath : MonoBehaviour
{
	public	static string 	anteriorPos = null;
	private string 			actualPos;

    void Start ()
    {
        // Each instance's Start clears the shared previous cell, so the trail restarts when a
        // board is built.
        anteriorPos 	= null;
        actualPos 		= gameObject.name;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject 	actual 		= null;
        GameObject 	anterior 	= null;

        // Re-entering the current cell does nothing.
        if( anteriorPos == actualPos )
			return;

		// The first cell entered only becomes the start point.
		if( anteriorPos == null )
		{
			anteriorPos 	= actualPos;
		}
		else
		{
			// Both cells are found by name among the same parent's children.
			actual 			= transform.parent.Find( actualPos ).gameObject;
			anterior 		= transform.parent.Find( anteriorPos ).gameObject;

			// An already painted centre means the move goes back along the trail.
			if( actual.transform.Find("center").gameObject.activeSelf == true )
			{
				anterior.transform.Find("center").gameObject.SetActive(false);

				// Local positions choose the arms: if the new cell is higher, the previous cell's
				// up arm and the new cell's down arm join them. x is compared the same way, and
				// both axes are checked independently.
				if( actual.transform.localPosition.y > anterior.transform.localPosition.y )
				{
					anterior.transform.Find("up").gameObject.SetActive(false);
					actual.transform.Find("down").gameObject.SetActive(false);
				}
				else if( actual.transform.localPosition.y < anterior.transform.localPosition.y )
				{
					anterior.transform.Find("down").gameObject.SetActive(false);
					actual.transform.Find("up").gameObject.SetActive(false);
				}

				if( actual.transform.localPosition.x > anterior.transform.localPosition.x )
				{
					anterior.transform.Find("right").gameObject.SetActive(false);
					actual.transform.Find("left").gameObject.SetActive(false);
				}
				else if( actual.transform.localPosition.x < anterior.transform.localPosition.x )
				{
					anterior.transform.Find("left").gameObject.SetActive(false);
					actual.transform.Find("right").gameObject.SetActive(false);
				}
			}
			else
			{
				anterior.transform.Find("center").gameObject.SetActive(true);
				actual.transform.Find("center").gameObject.SetActive(true);

				if( actual.transform.localPosition.y > anterior.transform.localPosition.y )
				{
					anterior.transform.Find("up").gameObject.SetActive(true);
					actual.transform.Find("down").gameObject.SetActive(true);
				}
				else if( actual.transform.localPosition.y < anterior.transform.localPosition.y )
				{
					anterior.transform.Find("down").gameObject.SetActive(true);
					actual.transform.Find("up").gameObject.SetActive(true);
				}

				if( actual.transform.localPosition.x > anterior.transform.localPosition.x )
				{
					anterior.transform.Find("right").gameObject.SetActive(true);
					actual.transform.Find("left").gameObject.SetActive(true);
				}
				else if( actual.transform.localPosition.x < anterior.transform.localPosition.x )
				{
					anterior.transform.Find("left").gameObject.SetActive(true);
					actual.transform.Find("right").gameObject.SetActive(true);
				}
			}
			// The new cell becomes the previous one for the next entry.
			anteriorPos 	= actualPos;
		}
    }
}
