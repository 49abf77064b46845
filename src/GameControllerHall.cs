/*
 * Fills the hall screen from the user singleton on start: profile labels, level progress, one VIP
 * icon per VIP level, and up to four notices fetched over HTTP. Each game button assigns a new
 * game entity to PlatformGameDefine.game and then loads the rooms scene. Menu buttons send guests
 * to registration instead of the chosen module. On start the code also maps each child of vGames
 * to a lowercase module name and to that child's first child, then hands the map to the game
 * manager. The map is cleared when this object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class GameControllerHall : BaseScene
{
	public UILabel nickname;
	public UILabel bagMoney;
	public UILabel bankMoney;
	public UILabel uid;
	public UISprite avatar;

	public UILabel kLevel;
	public UILabel kLevelExp;
	public UISlider kLevelSlider;
	public UILabel kVipLevel;
	public Transform kVipIconContent;
	public GameObject kVipIconPrefab;

	public Transform vNotices;
	public GameObject kNoticePrefab;

	public GameObject iosMenuObjs;
	public GameObject menuObjs;

	public Transform vGames;

	public Dictionary<string, Transform> _GameModuleDownloadParentTransMap = new Dictionary<string, Transform>();		//游戏模块名，下载进度条的挂接Transform

	void Start()
	{
		ZentezaUser pUser = ZentezaUser.Instance;

		nickname.text = pUser.nickname;
		bagMoney.text = pUser.bagMoney;
		bankMoney.text = pUser.bankMoney;
		uid.text = "ID:" + pUser.uid;
		avatar.spriteName = "avatar_" + pUser.avatarNo;

		kLevel.text = "Lv." + pUser.level;
		kLevelExp.text = pUser.levelExp + "/" + pUser.nextLevelExp;
		// The guard avoids dividing by zero, so a nextLevelExp of 0 shows an empty slider; 30 of
		// 120 gives 0.25.
		kLevelSlider.value = pUser.nextLevelExp > 0 ? (float)pUser.levelExp / (float)pUser.nextLevelExp : 0;
		kVipLevel.text = "VIP." + pUser.vipLevel;

		for (int i=0; i< pUser.vipLevel; i++)
		{
			GameObject vipIcon = GameObject.Instantiate(kVipIconPrefab) as GameObject;
			vipIcon.transform.parent = kVipIconContent;
			// Icons sit in one row 70 units apart from x 400, so VIP level 3 places them at 400,
			// 470 and 540.
			vipIcon.transform.localPosition = new Vector3(400 + i * 70, 0, 0);
			vipIcon.transform.localScale = Vector3.one;
		}

		menuObjs.SetActive(true);

		StartCoroutine(LoadNotices());

		ZentezaUserUpdate.Instance.UpdateInfoStart();

		//写入版本号
		PlatformGameDefine.game.VersionName = PlatformGameDefine.CLIENT_VERSION;

		// With more than 12 game icons, the list bounces down from y 500 to 280 over 1.5 seconds,
		// and AfterTime waits that same time.
		if(vGames.childCount > 12)
		{
			vGames.localPosition = new Vector3(-410f, 500, 0);
			iTween.MoveTo(vGames.gameObject, iTween.Hash("islocal", true, "position", new Vector3(-410f, 280, 0), "easetype", iTween.EaseType.easeOutBounce, "time", 1.5f, "loopType", "none")); 
			StartCoroutine(AfterTime());
		}

		CheckDownloadParentTrans();
	}

	IEnumerator AfterTime()
	{
		yield return new WaitForSeconds(1.5f);
		// GetComponentInParent looks on vGames itself and then up its parents for the scroll view.
		vGames.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	void OnDestroy()
	{
		if (_GameModuleDownloadParentTransMap != null)
		{
			_GameModuleDownloadParentTransMap.Clear();
		}
	}

	void OnClickLogout()
	{
		ZentezaUser.Instance.Logout();
		ZentezaLoadLevel("Login");
	}

	void OnClickRooms()
	{
		ZentezaLoadLevel("Module_Rooms");
	}

	void OnClickMenu(string menuTag)
	{
		// A guest is sent to Register whatever menuTag was asked for.
		if(ZentezaUser.Instance.isGuest)
		{
			ZentezaLoadLevel("Register");
		}
		else
		{
			ZentezaLoadLevel(menuTag);
		}	
	}

	void OnClickMenuUpdateAvatar()
	{
		OnClickMenu("Module_UpdateAvatar");
	}

	void OnClickMenuMail()
	{
		OnClickMenu("Module_Mail");
	}
	
	void OnClickMenuGameRecord()
	{
		OnClickMenu("Module_GameRecord");
	}
	
	void OnClickMenuBank()
	{
		OnClickMenu("Module_Bank");
	}
	
	void OnClickMenuRecharge()
	{
		OnClickMenu("Module_Recharge");
	}
	
	void OnClickMenuGift()
	{
		OnClickMenu("Module_Gift");
	}
	
	void OnClickSetting()
	{
		ZentezaLoadLevel("Module_Setting");
	}

	void OnClickFeedback()
	{
		ZentezaLoadLevel("Module_Feedback");
	}

	void OnClickGuide()
	{
		PlatformGameDefine.game.ShowGameGuide();
	}

	IEnumerator LoadNotices()
	{
		List<JSONObject> notices = new List<JSONObject>();
		
		WWW www = HttpConnect.Instance.HttpRequestAli(PlatformGameDefine.playform.GameNoticeURL());
		yield return www;
		HttpResult httpResult = HttpConnect.Instance.BaseResult(www);
		// On any other result, notices stays the empty list, so the single default notice below is
		// shown instead.
		if (httpResult.resultType == HttpResult.ResultType.Sucess) {
			notices = ((JSONObject)httpResult.resultObject).list;
		}
		if (notices.Count == 0) {
			//没有公告，显示默认公告
			JSONObject defaultNotice = new JSONObject();
			defaultNotice.AddField("title", ZPLocalization.Instance.Get("HallNotice"));
			defaultNotice.AddField("time", string.Empty);
			defaultNotice.AddField("url", ConnectDefine.HOME_URL);
			notices.Add(defaultNotice);
		}
		int i = 0;
		foreach (JSONObject noticeInfo in notices) {
			GameObject notice = GameObject.Instantiate(kNoticePrefab) as GameObject;
			notice.transform.parent = vNotices;
			notice.transform.localScale = Vector3.one;
			// Notices stack downward 45 units apart, so the third sits at y -90.
			notice.transform.localPosition = new Vector3(0, i * -45, 0);
			
			((UILabel)notice.transform.Find("Label_Title").GetComponent(typeof(UILabel))).text = Regex.Unescape(noticeInfo["title"].str);
			((UILabel)notice.transform.Find("Label_Time").GetComponent(typeof(UILabel))).text = string.Empty;
			((UILabel)notice.transform.Find("Label_URL").GetComponent(typeof(UILabel))).text = noticeInfo["url"].str;
			
			// OnClickNotice reads the link back from the Label_URL text set above, so that label
			// is where each notice keeps its URL.
			UIButtonMessage buttonMessage = (UIButtonMessage)notice.GetComponent(typeof(UIButtonMessage));
			buttonMessage.target = this.gameObject;
			buttonMessage.functionName = "OnClickNotice";
			
			i++;
			// Only the first four notices are shown; the rest of the list is skipped.
			if (i >= 4) {
				break;
			}
		}
	}
	
	void OnClickNotice(GameObject notice) {
		string noticeURL = ((UILabel)notice.transform.Find("Label_URL").GetComponent(typeof(UILabel))).text;
		Application.OpenURL(noticeURL);
	}

	void OnClickNNTB()
	{
		// Every game handler below follows this pattern: set the shared game entity first, then
		// load Module_Rooms through OnClickRooms.
		PlatformGameDefine.game = new GameEntityNNTB();
		OnClickRooms();
	}

	void OnClickNNJQ()
	{
		PlatformGameDefine.game = new GameEntityNNJQ();
		OnClickRooms();
	}

	void OnClickNNSR()
	{
		PlatformGameDefine.game = new GameEntityNNSR();
		OnClickRooms();
	}
	
	void OnClickNNBR()
	{
		PlatformGameDefine.game = new GameEntityNNBR();
		OnClickRooms();
	}

	void OnClickNNDZ()
	{
		PlatformGameDefine.game = new GameEntityNNDZ();
		OnClickRooms();
	}

	void OnClick30M()
	{
		PlatformGameDefine.game = new GameEntity30M();
		OnClickRooms();
	}

	void OnClickBRLZ()
	{
		PlatformGameDefine.game = new GameEntityBRLZ();
		OnClickRooms();
	}

	void OnClickHPLZ()
	{
		PlatformGameDefine.game = new GameEntityHPLZ();
		OnClickRooms();
	}

	void OnClickXJ()
	{
		PlatformGameDefine.game = new GameEntityXJ();
		OnClickRooms();
	}

	void OnClickNNKP()
	{
		PlatformGameDefine.game = new GameEntityNNKP();
		OnClickRooms();
	}

	void OnClickNNBBDZ()
	{
		PlatformGameDefine.game = new GameEntityBBDZ();
		OnClickRooms();
	}

	void OnClickTBWZ()
	{
		PlatformGameDefine.game = new GameEntityTBWZ();
		OnClickRooms();
	}

	void OnClickFTWZ()
	{
		PlatformGameDefine.game = new GameEntityFTWZ();
		OnClickRooms();
	}

	void OnClickFTWZBS()
	{
		PlatformGameDefine.game = new GameEntityFTWZBS();
		OnClickRooms();
	}

	/// <summary>
	/// 记录每个游戏图标的下载进度条挂接点
	/// </summary>
	void CheckDownloadParentTrans()
	{
		// Clearing first drops entries from an earlier call, and a repeated module name keeps the
		// later child's entry.
		_GameModuleDownloadParentTransMap.Clear();
		for (int i=0; i<vGames.childCount; i++)
		{
			Transform iconPanel = vGames.GetChild(i);
			string gameModuleName = ("game" + iconPanel.name.Substring(iconPanel.name.LastIndexOf("_") + 1)).ToLower();			//Icon_zjh -> gamezjh

			// Each icon panel needs at least one child for GetChild(0), and a name with no
			// underscore is kept whole, so Play becomes gameplay.
			_GameModuleDownloadParentTransMap[gameModuleName] = iconPanel.GetChild(0);
		}

		StaticUtils.GetGameManager().CheckHallGameModuleDownloadProgress(_GameModuleDownloadParentTransMap);
	}
}
