/*
 * Lays out the tank panels 380 units apart. Each frame it scales each panel by its horizontal
 * screen distance from the center. A panel's animator and its first child's button are enabled
 * only when the panel is near the center.
 */
using UnityEngine;

public class UI_Select_ScrollView : MonoBehaviour {

	//鱼缸图片列表
	public GameObject[] pannel_list;
	//动画列表
	public Animator[] ani_list;

	public Camera uiCamera;

	// Use this for initialization
	void Start () {
		//初始化鱼缸位置
		for (int i = 0; i < pannel_list.Length; i++) {
			pannel_list [i].transform.localPosition = new Vector3(-380 + i * 380, -12, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//放大倍数
		float scaleNum = 1.1f;
		float widthFactor = 2f;
		int half_width=Screen.width/2;
		for (int i = 0; i < pannel_list.Length; i++) {
			//取得每个面板的世界坐标,然后转成屏幕坐标,一会用于计算距离
			Vector3 screenPosition=uiCamera.WorldToScreenPoint(pannel_list[i].transform.position);
			// The int cast truncates the pixel distance before the division. On a 1920-wide
			// screen, a panel 480px from the center gets 1.1 - 480/1920 = 0.85, which is below the
			// 0.9 cutoff.
			float new_scale=scaleNum-(int)System.Math.Abs(screenPosition.x-half_width)/(half_width*widthFactor);
			//动态放大鱼缸
			pannel_list[i].transform.localScale = new Vector3(new_scale, new_scale, new_scale);
			//动态显示鱼
			if (new_scale > scaleNum - 0.2) {
				ani_list [i].enabled = true;
				pannel_list [i].transform.GetChild (0).GetComponent<UIButton> ().enabled = true;
			} else {
				ani_list [i].enabled = false;
				pannel_list [i].transform.GetChild (0).GetComponent<UIButton> ().enabled = false;
			}
		}
	}

}
