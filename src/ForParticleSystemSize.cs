/*
 * Scales each listed particle system's start size by the main camera's aspect times 0.5625, so
 * sizes stay unchanged on a 16:9 screen.
 */
using UnityEngine;

public class ForParticleSystemSize : MonoBehaviour {
	public ParticleSystem[] particleSystems;

	void Awake () {
		float scale = Camera.main.aspect * 0.5625f;
		for (int i = 0, imax = particleSystems.Length; i < imax; i++) {
			float startSize = particleSystems [i].startSize;
			particleSystems [i].startSize = startSize * scale;
		}
	}
}
