using UnityEngine;
using System.Collections;

/// <summary>
/// Only holds speed and path points set in the inspector; nothing here moves an object.
/// </summary>
public class iTweenPath : MonoBehaviour {
	public float speed;
	public Transform[] paths;

	// Use this for initialization
	void Start () {
	}

	void OnDrawGizmos () {
	}
}
