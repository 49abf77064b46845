/*
 * init starts a 10-second timeout. If the object is still active after that, it sends oncomplete
 * to target when target is set, then recycles itself.
 */
using UnityEngine;
using System.Collections;


//资源下载加调滚动条
public class UIprogress : MonoBehaviour {
	//修正ui面板
	public GameObject target;
	public string oncomplete;
	// Use this for initialization
	public void init () {
		StartCoroutine ("checkOverTime");
	}
	
	IEnumerator checkOverTime () {
		yield return new WaitForSeconds (10f);
		if (this.gameObject.activeSelf) {
			if(target != null)
				target.SendMessage(oncomplete);
			this.gameObject.Recycle();
		}
	}
}
