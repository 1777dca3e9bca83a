/*
 * Saves the image's world position in Awake, so ResetPosition can return it there after
 * MoveToPosition has moved it.
 */
using UnityEngine;

public class ParticlesDisplayer : MonoBehaviour {

	public RectTransform imageTransform;

	private Vector3 startPosition;

	void Awake(){
		startPosition = imageTransform.position;
	}

	public void ResetPosition(){
		imageTransform.position = startPosition;
	}

	public void MoveToPosition(Vector3 pos){
		imageTransform.position = pos;
	}
}
