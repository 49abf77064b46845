/*
 * Wraps a single web view for Lua scripts. InitWebView records which Lua script receives
 * callbacks, creates the web view on its first call and sets its URL, and the other public methods
 * forward loading, showing, hiding and cache clearing to it. Each web view callback goes through
 * CallMethod to a same-named function in that script, with this object's name passed first.
 * InitWebView must run before any other public method, since they use m_webView directly.
 */
using UnityEngine;
using SimpleFramework;

public class ULuaWebView : MonoBehaviour
{
    public UniWebView m_webView = null;
    /// <summary>
    /// These margins are returned on every orientation change, and SetInsets edits this same
    /// object, so later rotations pick up the new values.
    /// </summary>
    private UniWebViewEdgeInsets m_insets = new UniWebViewEdgeInsets(30, 16, 10, 10);
    private string m_luaName = string.Empty;
    void Start()
    {

    }
    /// <summary>
    /// 初始WEBVIEW
    /// </summary>
    /// <param name="luaname">目标LUA脚本名</param>
    /// <param name="url">WEBVIEW将要打开的URL</param>
    public ULuaWebView InitWebView( string luaname,string url)
    {
        m_luaName = luaname;
        // Later calls only change the target script and URL, keeping the existing web view and its
        // handlers, so the handlers are not added twice.
        if (m_webView == null)
        {
            GameObject webObject = GameObject.Find("WebView");
            if (webObject == null)
            {
                webObject = new GameObject("WebView");
            }
            m_webView = webObject.AddComponent<UniWebView>();
            m_webView.OnLoadComplete += OnLoadComplete;
            m_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
            m_webView.OnReceivedMessage += OnReceivedMessage;
            m_webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            m_webView.insets = new UniWebViewEdgeInsets(50, 50, 50, 50);
        }
        SetUrl(url);
        // Returns itself so the caller can chain further calls.
        return this;
    }
    public void SetUrl(string url)
    {
        Debug.Log(url);
        m_webView.url = url;
    }
    public void Load()
    {
        m_webView.Load();
    }
    public void Show()
    {
        m_webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
    }
    public void Hide()
    {
        m_webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
    }
    //清空BUFFER
    public void CleanCache()
    {
        m_webView.CleanCache();
    }
    /// <summary>
    /// 触发lua脚本中OnLoadComplete函数
    /// </summary>
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        CallMethod("OnLoadComplete", base.name, success, errorMessage);
    }
    /// <summary>
    /// 触发lua脚本中InsetsForScreenOreitation函数
    /// </summary>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        // The Lua function's return value is ignored, and the insets come from m_insets, which the
        // script can change through SetInsets.
        CallMethod("InsetsForScreenOreitation", base.name, orientation);
        return m_insets;
    }
    //设置WEBVIEW的上,左，下,右边距，旋转状态下是否重新设置边距
    public void SetInsets(int aTop, int aLeft,int aBottom,int aRight,bool isinsets=false)
    {
        m_insets.top = aTop;
        m_insets.left = aLeft;
        m_insets.bottom = aBottom;
        m_insets.right = aRight;
        if(isinsets)
            m_webView.insets = new UniWebViewEdgeInsets(aTop, aLeft, aBottom, aRight);
    }
    /// <summary>
    /// 触发lua脚本中OnReceivedMessage函数
    /// </summary>
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        CallMethod("OnReceivedMessage",base.name ,message);
    }
    /// <summary>
    /// 触发lua脚本中OnEvalJavaScriptFinished函数
    /// </summary>
    void OnEvalJavaScriptFinished(UniWebView webView, string r)
    {
        CallMethod("OnEvalJavaScriptFinished", base.name, r);
    }
    /// <summary>
    /// 执行LUA脚本函数
    /// </summary>
    protected object[] CallMethod(string func, params object[] args)
    {
        return Util.CallMethod(m_luaName , func, args);
    }
}
