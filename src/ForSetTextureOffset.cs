/*
 * Scrolls the main texture of this object's material in steps along one axis. On enable, after
 * deltaTime seconds, it starts a call that repeats every time seconds and moves the offset forward
 * by offset. Disabling the object cancels the call.
 */
using UnityEngine;

public class ForSetTextureOffset : MonoBehaviour {
	private Material myMaterial;
	private float offsetTime;
	public float time = 1.0F;
	public float offset = 0.25f;
	public bool loop = true;
	public enum dirEnum{v,h};
	public dirEnum dir = dirEnum.h;
	public float deltaTime = 0.0F;

	void Awake ()
	{
		Renderer renderer = gameObject.GetComponent<Renderer> ();
		myMaterial = renderer.material;
	}
		
	void OnEnable()
	{
		Invoke ("OffsetEnable", deltaTime);
	}

	void OnDisable()
	{
		OffsetDisable ();
	}

	void OffsetEnable()
	{
		offsetTime = 0;
		if (dir == dirEnum.h) {
			InvokeRepeating ("SetOffsetX", 0.1f, time);
		} else {
			InvokeRepeating ("SetOffsetY", 0.1f, time);
		}
	}

	void OffsetDisable()
	{
		if (dir == dirEnum.h) {
			CancelInvoke ("SetOffsetX");
		} else {
			CancelInvoke ("SetOffsetY");
		}
	}

	void SetOffsetX ()
	{
		myMaterial.SetTextureOffset ("_MainTex", new Vector2 (NextOffset (), 0));
	}

	void SetOffsetY ()
	{
		myMaterial.SetTextureOffset ("_MainTex", new Vector2 (0, NextOffset ()));
	}

	/// <summary>
	/// With offset 0.25 the steps give 0.25, 0.5, 0.75 and then 0 when loop is on. Without loop,
	/// the fourth step returns 1 and the repeating call is cancelled.
	/// </summary>
	float NextOffset()
	{
		offsetTime += 1;
		if (offset * offsetTime >= 1) {
			if (loop) {
				offsetTime = 0;
			} else {
				OffsetDisable ();
			}
		}
		return offset * offsetTime;
	}
}
