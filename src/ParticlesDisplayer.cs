using UnityEngine;

public class ParticlesDisplayer : MonoBehaviour {

	public RectTransform imageTransform;

	public void ResetPosition(){

	}

	public void MoveToPosition(Vector3 pos){
		// This sets the world position, so the image lands there whatever its anchors are.
		imageTransform.position = pos;
	}
}
