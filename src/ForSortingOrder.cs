/*
 * On Awake, copies the inspector values into this object's renderer as its sorting order and
 * sorting layer.
 */
using UnityEngine;

public class ForSortingOrder : MonoBehaviour {
	public int order;
	public string layerName;

	void Awake () 
	{
		Renderer renderer = gameObject.GetComponent<Renderer> ();
		renderer.sortingOrder = order;
		renderer.sortingLayerName = layerName;
	}
}
