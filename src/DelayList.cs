using UnityEngine;

public class DelayList : MonoBehaviour {
	public GameObject[] delayShowObjs;
	public float[] delayTimes;

	private int curIndex = 0;

	void Start () {
		for (int i=0; i<delayShowObjs.Length; i++) {
			GameObject go = delayShowObjs[i];
			if (go != null) {
				go.SetActive(false);
			}
			// Every slot, an empty one too, gets its timer, since Show steps over each slot in turn.
			float time = 0.0f;
			// Objects beyond the end of delayTimes get no delay.
			if (i < delayTimes.Length) {
				time = delayTimes[i];
			}
			Invoke("Show", time);
		}
	}

	/// <summary>
	/// Each expired timer reveals the next object in array order, not the one that scheduled it, so
	/// times should ascend.
	/// </summary>
	void Show() {
		if (curIndex < delayShowObjs.Length) {
			GameObject go = delayShowObjs[curIndex];
			if (go != null) {
				go.SetActive(true);
			}
		}
		curIndex++;
	}
}
