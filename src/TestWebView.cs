/*
 * Creates a web view when the scene starts, reusing a scene object named WebView if one exists,
 * wires its load, inset, message and script-result callbacks, then loads a fixed page. Start calls
 * Show right after Load, and OnLoadComplete calls Show again once loading succeeds, while a failed
 * load only logs the error.
 */
using UnityEngine;

public class TestWebView : MonoBehaviour {

	void Start () {
		GameObject webObject = GameObject.Find ("WebView");
		if (webObject == null) {
			webObject = new GameObject ("WebView");
		}
		UniWebView webView = webObject.AddComponent<UniWebView>();
		webView.OnLoadComplete += OnLoadComplete;
		webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		webView.OnReceivedMessage += OnReceivedMessage;
		webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
        webView.ShowToolBar(true);
        webView.SetHorizontalScrollBarShow(true);
		webView.insets = new UniWebViewEdgeInsets (50, 50, 50, 50);
		webView.url = "https://www.baidu.com";
		webView.Load ();
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
	}
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
			Debug.Log("OnLoadComplete:进入");
		} else {
			Debug.LogError("Something wrong in webview loading: " + errorMessage);
		}
	}
	/// <summary>
	/// Both branches return margins of 50 on every edge, so rotation keeps the same insets that
	/// Start set.
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		if (orientation == UniWebViewOrientation.Portrait) {
			return new UniWebViewEdgeInsets(50, 50, 50, 50);
		} else {
			return new UniWebViewEdgeInsets(50, 50, 50, 50);
		}
	}
	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		Debug.Log ("OnReceivedMessage：" + message.path);
		// Only the comein action logs its username argument, and every other path is logged by the
		// line above only.
		if (string.Equals (message.path, "comein")) {
            Debug.Log ("OnReceivedMessage:进入==" + message.args["username"]);
		}
	}
	void OnEvalJavaScriptFinished(UniWebView webView, string r)
	{
		Debug.Log ("OnEvalJavaScriptFinished:" + r);
	}
}
