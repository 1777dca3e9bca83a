using UnityEngine;

/// <summary>
/// Sits in the win layer with its ParticlesPlayer; WinScript starts and stops the continuous
/// particles through the static calls, which act on the layer that woke last.
/// </summary>
public class OverlayParticles : MonoBehaviour {

	public ParticlesPlayer particlesPlayer;

	private static OverlayParticles instance;

	void Awake(){
		instance = this;
	}

	public static void ShowContinuousParticles(){
		instance.particlesPlayer.StartContinuousEmission ();
	}

	public static void StopContinuousParticles(){
		instance.particlesPlayer.StopEmission ();
	}
}
