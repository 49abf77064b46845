/*
 * Shows a loading bar while a game's scene bundle loads and then the scene itself. The coroutine
 * waits for the bundle named from the game's scene folder and the scene name. It then loads the
 * scene with activation held back, while Update copies the shared progress value into the slider
 * and label each frame. Activation is allowed only after the bar has shown full for 0.2s.
 */
using UnityEngine;
using System.Collections;
using SimpleFramework;
using UnityEngine.SceneManagement;


public class ForLoadScene : MonoBehaviour {

	AsyncOperation async;
	public float progress;
	public string toLoadScene = "_GameMaster";
	string toScene;
	string gameScene;
	public UISlider slider;
	public UILabel label;

	void Start () 
	{
        toScene = PlatformGameDefine.game.GameName + toLoadScene;
        gameScene = PlatformGameDefine.game.GameScene;
		StartCoroutine (LoadingSceneRealProgress ());
	}
	
	void Update ()
	{
		if (slider != null)
		{
			slider.value = progress;
		}
		if (label != null)
		{
			label.text = (progress * 100).ToString("F0") + "%";
		}
	}

	IEnumerator LoadingSceneRealProgress()
	{
		yield return new WaitForSeconds (0.2f);
		//等待 bundle 加载完成
		yield return WaitForLoadAssetBundleAsync();
		//异步加载场景
		async = SceneManager.LoadSceneAsync(toScene); 
		async.allowSceneActivation = false;
		yield return WaitForAsync();

		progress = 1;
		slider.value = progress;
		label.text = (progress * 100).ToString("F0") + "%";
		yield return new WaitForSeconds (0.2f);
		async.allowSceneActivation = true;
		while(!async.isDone){
			yield return null;
		}
	}

	IEnumerator WaitForLoadAssetBundleAsync()
	{
		string bundleName = gameScene +"/"+ toScene;
		AssetBundle bundle = LuaHelper.GetResManager ().LoadAssetBundle (bundleName.ToLower());

		// The first half of the bar fills at 0.5 per second regardless of the bundle, taking at
		// least 1s. The loop then asks for the bundle again each frame until it loads.
		while (bundle == null || progress < 0.5f)
		{
			if (progress < 0.5f) {
				progress += 0.5f * Time.deltaTime;
			}
			yield return null;
			if (bundle == null) {
				bundle = LuaHelper.GetResManager ().LoadAssetBundle (bundleName.ToLower());
			}
		}
	}

	IEnumerator WaitForAsync()
	{
		// While activation is held back, the scene's load progress stops at 0.9, which is why the
		// check uses 0.89. Near that point the bar grows by about 0.9 per second, so going from
		// 0.5 to 0.99 takes about 0.55s.
		while (async.progress < 0.89f || progress < 0.99f) {
			progress += async.progress * Time.deltaTime;
			yield return null;
		}
	}
}
