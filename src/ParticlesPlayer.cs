/*
 * Wraps one particle system, giving one-off bursts of a given count (10 by default) or looping
 * emission started and stopped on demand.
 */
using UnityEngine;

public class ParticlesPlayer : MonoBehaviour {

	public ParticleSystem particles;


	public void ShowParticles(int count = 10){
			particles.Emit (count);
	}


	public void StartContinuousEmission(){
			particles.loop = true;
			particles.Play ();
	}

	public void StopEmission(){
			particles.loop = false;
			particles.Stop ();
	}


}
