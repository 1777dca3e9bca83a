/*
 * Scrolls a renderer's texture sideways by changing its offset each frame, unless paused. The
 * speed multiplier starts at 1 and can be changed at runtime.
 */
using UnityEngine;

public class ScrollingLayer : MonoBehaviour {
	public Renderer mainRenderer;
	public float startingSpeed;
	private float speedMultiplier;
	private bool paused;
	Vector2 offset;


	// Use this for initialization
	void Start () {
		speedMultiplier = 1;
		paused = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (paused) {
			return;
		}
		offset = mainRenderer.material.mainTextureOffset;
		// At startingSpeed 0.1 and multiplier 2, the offset moves 0.2 texture widths per second,
		// whatever the frame rate.
		offset.x += startingSpeed * speedMultiplier * Time.deltaTime;
		mainRenderer.material.mainTextureOffset = offset;
	}

	public void SetPauseState(bool state){
		paused = state;
	}

	public void UpdateSpeedMultiplier(float n){
		speedMultiplier = n;
	}

}
