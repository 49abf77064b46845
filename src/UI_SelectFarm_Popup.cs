/*
 * Toggles an expanding button bar. A click is ignored until the main tween's onFinished fires,
 * which also flips the direction for the next click. Opening widens the box to 450 over 0.3s,
 * plays the tweens forward and pops the buttons in one by one. Closing shrinks the box to 50 and
 * hides the buttons in reverse order.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SimpleFramework;

public class UI_SelectFarm_Popup : MonoBehaviour {

	[SerializeField] 
	public UITweener btn_popup;

	public UISprite popupBox;

	public GameObject[] btns;

	private bool isFinished = true;
	private bool isForward = true;//是否展开

	void Start () 
	{
		EventDelegate.Add (btn_popup.onFinished,OnFinished);
	}

	public void OnClick()
	{
		if (!isFinished) 
		{
			return;
		}

		//是否展开
		if (isForward) 
		{
			isFinished = false;
			//播放点击音效
			AudioHelper.getInstance().PlayOnClickAudio("onClick");
			DOTween.To (() => popupBox.width, x => popupBox.width = x, 450, 0.3f); 
			btn_popup.PlayForward ();
			StartCoroutine (btnItween (true));
			GetComponent<TweenRotation> ().PlayForward ();

		} 
		else
		{
			isFinished = false;
			//播放点击音效
			AudioHelper.getInstance().PlayOnClickAudio("onClick");

			DOTween.To (() => popupBox.width, x => popupBox.width = x, 50, 0.3f).SetDelay(0.1f);
			StartCoroutine (btnItween (false));
			btn_popup.PlayReverse ();
			GetComponent<TweenRotation> ().PlayReverse ();
		}

	}

	//按钮动画
	private IEnumerator btnItween(bool isPopup)
	{
		// Each button waits 0.05s after the previous one, so with 4 buttons the last one starts
		// scaling at 0.2s.
		for (int i = 0;i<btns.Length;i++)
		{
			//延时显示
			yield return new WaitForSeconds (0.05f);if (isPopup) 
			{
				//放大
				btns[i].transform.DOScale (Vector3.one, 0.1f).SetEase(Ease.OutBack);
			}
			else 
			{
				//缩放
				btns [btns.Length - i - 1].transform.DOScale (Vector3.zero, 0.1f).SetEase(Ease.InBack);
			}
		}
	}

	private void SetValue(float value)
	{
		popupBox.width = (int)value;
	}

	private void OnFinished()
	{
		isFinished = true;
		isForward = !isForward;
	}
}
