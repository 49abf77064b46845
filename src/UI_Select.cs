/*
 * Sets up the select screen. When Lua is in use it creates a Lua-driven object and disables this
 * component, then starts the music and hooks click and hover handlers on each button. It also
 * shows or hides the guide popup and keeps a guest's register prompt flag. Clicks are matched to
 * buttons by name, and the handled buttons start a quick action, log out to the login scene, or
 * load the farm scene. Hovering shows a child effect on one button at a time.
 */
using UnityEngine;
using SimpleFramework;

public class UI_Select : Select
{
	public GameObject[] button;
	public static bool IsHaveUI = false;
	//预置弹窗
	public GameObject panel_guide;
	GameObject clone;
	void Start ()
	{

		if (Global.useLua)
		{
			var go = new GameObject("FKBY_Select");
			go.AddComponent<LuaBehaviour>();
			// Disabling the component only stops later Update calls; the rest of Start still runs.
			enabled = false;
		}

		Global.instance.StartMuisc("dating", 0.9f);

		//设置监听事件处理
		for (int i = 0; i < button.Length; i++) {
			UIEventListener.Get(button[i]).onClick = ButtonOptionskHandle;
			UIEventListener.Get(button[i]).onHover = ButtonHoverHandle;
		}

		//功能说明弹窗初始化
		initGuide ();

		Cursor.visible = true;



		if (!Global.IsClient)
		{
			initStart();
		}
		//游客登录时记录注册提示状态

		if(ZentezaUser.Instance.isGuest){
			// For a guest, the Global prompt flag is cleared when a previous visit already stored
			// 1 and the flag is still set. Otherwise 1 is stored for the next visit.
			if (PlayerPrefs.GetInt ("RegisterPrompt", 0) == 1 && Global.RegisterPrompt) {
				Global.RegisterPrompt = false;
			} else {
				PlayerPrefs.SetInt ("RegisterPrompt", 1);
			}
		}

	}

	public void initGuide()
	{
		// A completed guide always turns NewGuide off, so the guide popup is hidden.
		if (Global.CompleteGuide) 
		{
			Global.NewGuide = false;
		}

		if (Global.NewGuide) 
		{	
			NGUITools.SetActive (panel_guide, true);
			UI_Guide guide = panel_guide.GetComponent<UI_Guide> ();
			UI_Guide.uiSelect = this;
			guide.StartAnimation (true);
		}
		else
		{
			NGUITools.SetActive (panel_guide, false);
		}

	}

	public void ButtonOptionskHandle(GameObject go)
	{
		//播放点击音效
		AudioHelper.getInstance().PlayOnClickAudio("onClick");

		// Only the branches for indices 6, 7 and 12 do anything; the other matched buttons just
		// play the click sound.
		if (button [0].name.Equals (go.name)) {

		} else if (button [1].name.Equals (go.name)) {

		} else if (button [2].name.Equals (go.name)) {

		}else if (button [3].name.Equals (go.name)) {
		} else if (button [4].name.Equals (go.name)) {
		} else if (button [5].name.Equals (go.name)) {
		} else if (button [6].name.Equals (go.name)) {
			OnClickButtonQuick();
		} else if (button [7].name.Equals (go.name)) {
			//退出账号
			ZentezaUser.Instance.Logout ();
			BYResourceManager.LoadLevel ("FKBY_Login");
		} else if (button [8].name.Equals (go.name)) {
		} else if (button [9].name.Equals (go.name)) {
		} else if (button [10].name.Equals (go.name)) {
		} else if (button [11].name.Equals (go.name)) {
		} else if (button [12].name.Equals (go.name)) {
			//金蝉花钱
			BYResourceManager.LoadLevel ("FKBY_GameFarm");
		} else if (button [13].name.Equals (go.name)) {
		} else if (button [14].name.Equals (go.name)) {
		} else if (button [15].name.Equals (go.name)) {
		}
 
	}

    Transform last_uieffect;
	void ButtonHoverHandle(GameObject go,bool isHover){
		// Only one hover effect shows at a time. Hovering a new button turns its UIUI child on and
		// the previous one off, and leaving any button hides the last effect.
		Transform transChild=go.transform.FindChild ("UIUI");
		if (isHover) {

			if (transChild != null) {
				if (last_uieffect != null) {
					if (last_uieffect != transChild) {
						transChild.gameObject.SetActive (true);
						last_uieffect.gameObject.SetActive (false);
					}
				} else {
					transChild.gameObject.SetActive (true);
				}
				last_uieffect = transChild;
			}
		} else {
			if (last_uieffect != null) {
				last_uieffect.gameObject.SetActive (false);
				last_uieffect = null;
			}
		}
	}
}
