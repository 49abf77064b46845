using UnityEngine;
using DG.Tweening;
using SimpleFramework;

public class UI_Select_Popup : MonoBehaviour {
	[SerializeField] 

	public TweenRotation btn_popup;

	public GameObject popupBox;
	public GameObject[] btns;

	public void OnClick()
	{
		// State is read from the rotation: 0 opens, 180 closes (to float precision, as the tween's
		// angle reads back), and a click at any angle in between does nothing.
		if (Mathf.Approximately(btn_popup.transform.eulerAngles.z, 0)) {
			//播放点击音效
			AudioHelper.getInstance().PlayOnClickAudio("onClick");

			popupBox.transform.DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack);
			btn_popup.PlayForward ();
			btnItween (true);
		} else if (Mathf.Approximately(btn_popup.transform.eulerAngles.z, 180)) {
			//播放点击音效
			AudioHelper.getInstance().PlayOnClickAudio("onClick");

			popupBox.transform.DOScale (Vector3.zero, 0.3f).SetDelay (0.2f).SetEase (Ease.InBack);
			btnItween (false);
			btn_popup.PlayReverse ();
		}
	}

	//按钮动画
	private void btnItween(bool isPopup)
	{
		for (int i = 0;i<btns.Length;i++)
		{
			// Gives each completion closure its own index instead of the shared loop variable.
			int index = i; 
			// Delay grows by 0.1s per button; with 3 buttons, the last starts at 0.3s and finishes
			// at 0.5s.
			if (isPopup) 
			{
				//放大, 时间与延时时间成正比, 随着按钮数量增加而增加
				btns [i].transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutBack).SetDelay (0.1f + i * 0.1f).OnComplete (() => {
					onFinished (index);
				});
				
			} 
			else 
			{
				//缩放, 时间与延时时间成正比, 随着按钮数量增加而增加
				btns [btns.Length - i - 1].transform.DOScale (Vector3.zero, 0.2f).SetEase (Ease.InBack).SetDelay (0.1f + i * 0.1f);
			}
		}
	}

	/// <summary>
	/// UIButtonScale is added only after the grow tween completes, and never twice.
	/// </summary>
	private void onFinished(int index){
		GameObject go= btns [index];
		if (go.GetComponent<UIButtonScale> () == null) {
			go.AddComponent<UIButtonScale> ();
		}
	}
}
