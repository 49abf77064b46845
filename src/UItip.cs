/*
 * Shows a message tip. Init sets the text and both tween durations, and each enable recycles the
 * object after the position tween's duration. Init therefore has to run before the object is
 * enabled for the new time to apply.
 */
using UnityEngine;
using System.Collections;
using SimpleFramework;


public class UItip : MonoBehaviour {
	//提示语
	public UILabel label;
	public TweenPosition tweenP;
	public TweenAlpha tweenA;
	public void Init(string message,float time)
	{
		label.text = message;
		tweenP.duration = tweenA.duration = time;
	}

	void OnEnable()
	{
		StartCoroutine (waitRecycle (tweenP.duration));
	}

	IEnumerator waitRecycle(float time)
	{
		yield return new WaitForSeconds (time);
		this.gameObject.Recycle ();
	}
}
