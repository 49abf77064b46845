/*
 * Holds one sound's Inspector-editable settings, plus a DOTween tweener and AudioSource that are
 * hidden from the Inspector.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class MySound
{
	public string name;
	public AudioClip clip;
	/// <summary>
	/// The Inspector shows volume as a slider from 0 to 1.
	/// </summary>
	[Range(0, 1f)]
	public float volume;
	public int max;
	public float lastTimestamp;
	public float minInterval;
	public bool loop;

	[HideInInspector]
	public Tweener tween;

	[HideInInspector]
	public AudioSource source;

}
