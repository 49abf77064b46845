/*
 * Emits one particle from each listed particle system on every Emit call. When the list is empty,
 * it uses every child particle system instead.
 */
using UnityEngine;

public class ForParticleSystemEmit : MonoBehaviour {
	public ParticleSystem[] particleSystems;
	int particleSystemLength;

	void Awake () {
		if (particleSystems.Length == 0) {
			particleSystems = gameObject.GetComponentsInChildren<ParticleSystem> ();
		}

		particleSystemLength = particleSystems.Length;
	}

	public void Emit()
	{
		for (int i = 0; i < particleSystemLength; i++) {
			particleSystems [i].Emit (1);
		}
	}
}
