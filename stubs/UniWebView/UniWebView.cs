// Stand-in for the UniWebView plugin's web view (UniWebView, UniWebViewOrientation,
// UniWebViewTransitionEdge) as far as the Lua wraps, ULuaWebView and TestWebView call it: no page
// is rendered; it holds what it is given (url, insets, flags, history), really reads the page it
// loads (a file or a page on this machine) and reports the outcome, and hands the scripts it is
// given on to a JavaScript interpreter (Jint), answering their results as text.
// Compiled into the Game assembly beside the plugin's own UniWebViewEdgeInsets and UniWebViewMessage.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;
    public bool loadOnStart;
    public bool autoShowWhenLoadComplete;
    public bool toolBarShow;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public bool backButtonEnable = true;
    public bool bouncesEnable;
    public bool zoomEnable;
    public float alpha = 1f;
    public bool immersiveMode = true;

    static string customUserAgent;
    [NonSerialized] public bool shown;
    [NonSerialized] public Color backgroundColor = Color.white;
    [NonSerialized] public string spinnerLabelText;
    [NonSerialized] public bool showSpinnerWhenLoading = true, useWideViewPort, verticalScrollBarShow = true, horizontalScrollBarShow = true;
    [NonSerialized] public readonly List<string> javaScripts = new List<string>(), urlSchemes = new List<string> { "uniwebview" }, trustSites = new List<string>();
    [NonSerialized] public readonly Dictionary<string, string> headerFields = new Dictionary<string, string>();
    [NonSerialized] readonly List<string> history = new List<string>();
    [NonSerialized] int current = -1;
    [NonSerialized] Jint.Engine scripts;

    public string currentUrl { get { return current >= 0 ? history[current] : null; } }

    public string userAgent { get { return customUserAgent ?? "UniWebView"; } }

    public static void SetUserAgent(string value) { customUserAgent = value; }

    public static void ResetUserAgent() { customUserAgent = null; }

    public void Load() { Load(url); }

    /// <summary>Goes to the url (dropping any forward history), reads it and reports the load; a
    /// url of an added scheme (uniwebview:// at first) is a message from the page instead.</summary>
    public void Load(string aUrl)
    {
        if (urlSchemes.Exists(s => aUrl.StartsWith(s + "://")))
        {
            if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(aUrl));
            return;
        }
        Go(aUrl);
        Reload();
    }

    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        Go(baseUrl);
        Loaded(null);
    }

    void Go(string aUrl)
    {
        history.RemoveRange(current + 1, history.Count - current - 1);
        history.Add(aUrl);
        current++;
    }

    public void Reload() { Loaded(new WWW(currentUrl).error); }

    void Loaded(string error)
    {
        if (autoShowWhenLoadComplete && error == null) shown = true;
        if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
    }

    public void Stop() { }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        if (InsetsForScreenOreitation != null) insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
        shown = true;
        if (finishAction != null) finishAction();
    }

    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        shown = false;
        if (finishAction != null) finishAction();
    }

    public void EvaluatingJavaScript(string javaScript)
    {
        string result = Run(javaScript);
        if (OnEvalJavaScriptFinished != null) OnEvalJavaScriptFinished(this, result);
    }

    public void AddJavaScript(string javaScript) { Run(javaScript); }

    /// <summary>The script's result as text, or what the interpreter says where it fails.</summary>
    string Run(string javaScript)
    {
        javaScripts.Add(javaScript);
        if (scripts == null) scripts = new Jint.Engine();
        try { return scripts.Evaluate(javaScript).ToString(); }
        catch (Exception e) { return e.Message; }
    }

    public void CleanCache() { }
    public void CleanCookie(string key) { }
    public void SetBackgroundColor(Color color) { backgroundColor = color; }
    public void ShowToolBar(bool animate) { toolBarShow = true; }
    public void HideToolBar(bool animate) { toolBarShow = false; }
    public void SetShowSpinnerWhenLoading(bool show) { showSpinnerWhenLoading = show; }
    public void SetSpinnerLabelText(string text) { spinnerLabelText = text; }
    public void SetUseWideViewPort(bool use) { useWideViewPort = use; }
    public bool CanGoBack() { return current > 0; }
    public bool CanGoForward() { return current < history.Count - 1; }

    public void GoBack()
    {
        if (!CanGoBack()) return;
        current--;
        Reload();
    }

    public void GoForward()
    {
        if (!CanGoForward()) return;
        current++;
        Reload();
    }

    public void AddPermissionRequestTrustSite(string site) { trustSites.Add(site); }
    public void AddUrlScheme(string scheme) { urlSchemes.Add(scheme); }
    public void RemoveUrlScheme(string scheme) { urlSchemes.Remove(scheme); }
    public void SetHeaderField(string key, string value) { headerFields[key] = value; }
    public void SetVerticalScrollBarShow(bool show) { verticalScrollBarShow = show; }
    public void SetHorizontalScrollBarShow(bool show) { horizontalScrollBarShow = show; }
}
