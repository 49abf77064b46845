using UnityEngine;

/// <summary>
/// Must be attached to a GameObject; Start and Update hold no logic.
/// </summary>
public sealed class MtaConfig : MonoBehaviour
{
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
