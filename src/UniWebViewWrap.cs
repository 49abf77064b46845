/*
 * Exposes the UniWebView component to Lua through LuaInterface. Register collects static callbacks
 * into a method table and getter/setter pairs into a field table, then hands both to
 * LuaScriptMgr.RegisterLib under the Lua name "UniWebView", with MonoBehaviour given as the base
 * type. Each callback receives the native Lua state and reads its arguments from fixed stack
 * slots. Most callbacks then forward to UniWebView, push any result and return the number of
 * values pushed. Field accessors look up the instance in slot 1 and raise a Lua error when it is
 * missing; instance methods resolve slot 1 through GetUnityObjectSelf. The only state kept between
 * calls is the cached class type.
 */
using LuaInterface;

public class UniWebViewWrap
{
	/// <summary>
	/// Type object that GetClassType pushes to Lua. It is computed once, when the class is first
	/// used, and is never reassigned.
	/// </summary>
	static System.Type classType = typeof(UniWebView);

	/// <summary>
	/// Builds the binding tables and installs them into the Lua state L. Lua scripts can use none
	/// of the members below until this has run for that state.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Each entry pairs a Lua-visible name with its callback. New and __eq map to
		// _CreateUniWebView and Lua_Eq, so constructing an instance from Lua and comparing two
		// values with == both go through those functions.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetUserAgent", SetUserAgent),
			new LuaMethod("ResetUserAgent", ResetUserAgent),
			new LuaMethod("Load", Load),
			new LuaMethod("LoadHTMLString", LoadHTMLString),
			new LuaMethod("Reload", Reload),
			new LuaMethod("Stop", Stop),
			new LuaMethod("Show", Show),
			new LuaMethod("Hide", Hide),
			new LuaMethod("EvaluatingJavaScript", EvaluatingJavaScript),
			new LuaMethod("AddJavaScript", AddJavaScript),
			new LuaMethod("CleanCache", CleanCache),
			new LuaMethod("CleanCookie", CleanCookie),
			new LuaMethod("SetBackgroundColor", SetBackgroundColor),
			new LuaMethod("ShowToolBar", ShowToolBar),
			new LuaMethod("HideToolBar", HideToolBar),
			new LuaMethod("SetShowSpinnerWhenLoading", SetShowSpinnerWhenLoading),
			new LuaMethod("SetSpinnerLabelText", SetSpinnerLabelText),
			new LuaMethod("SetUseWideViewPort", SetUseWideViewPort),
			new LuaMethod("CanGoBack", CanGoBack),
			new LuaMethod("CanGoForward", CanGoForward),
			new LuaMethod("GoBack", GoBack),
			new LuaMethod("GoForward", GoForward),
			new LuaMethod("AddPermissionRequestTrustSite", AddPermissionRequestTrustSite),
			new LuaMethod("AddUrlScheme", AddUrlScheme),
			new LuaMethod("RemoveUrlScheme", RemoveUrlScheme),
			new LuaMethod("SetHeaderField", SetHeaderField),
			new LuaMethod("SetVerticalScrollBarShow", SetVerticalScrollBarShow),
			new LuaMethod("SetHorizontalScrollBarShow", SetHorizontalScrollBarShow),
			new LuaMethod("New", _CreateUniWebView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry names a Lua member together with its getter and setter. currentUrl and
		// userAgent get a null setter, so Lua can read them but not assign them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("url", get_url, set_url),
			new LuaField("loadOnStart", get_loadOnStart, set_loadOnStart),
			new LuaField("autoShowWhenLoadComplete", get_autoShowWhenLoadComplete, set_autoShowWhenLoadComplete),
			new LuaField("toolBarShow", get_toolBarShow, set_toolBarShow),
			new LuaField("insets", get_insets, set_insets),
			new LuaField("currentUrl", get_currentUrl, null),
			new LuaField("backButtonEnable", get_backButtonEnable, set_backButtonEnable),
			new LuaField("bouncesEnable", get_bouncesEnable, set_bouncesEnable),
			new LuaField("zoomEnable", get_zoomEnable, set_zoomEnable),
			new LuaField("userAgent", get_userAgent, null),
			new LuaField("alpha", get_alpha, set_alpha),
			new LuaField("immersiveMode", get_immersiveMode, set_immersiveMode),
		};

		LuaScriptMgr.RegisterLib(L, "UniWebView", typeof(UniWebView), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as callable from native code, which ahead-of-time
	/// compiled targets need for methods handed to Lua as function pointers. This one backs
	/// UniWebView.New and raises a Lua error on every call, so Lua code can never create an
	/// instance directly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUniWebView(System.IntPtr L)
	{
		LuaDLL.luaL_error(L, "UniWebView class does not have a constructor function");
		// luaL_error does not return, as in the Lua C API, so this return is never reached; it
		// exists only because C# requires a return value.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached type and reports one result on the stack.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_url(System.IntPtr L)
	{
		// GetLuaObject yields the .NET object mapped to slot 1. The cast below throws
		// InvalidCastException if that object is of some other type.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		// UniWebView is registered with MonoBehaviour as its base. With that base, == null is
		// Unity's overloaded comparison, so a destroyed component also takes this branch, not only
		// a true null.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A Lua table in slot 1, rather than a wrapped object, is reported as having no such
			// member. Any other value, typically nil, is reported as indexing nil. Both calls
			// raise an error and do not return, so the push below runs only with a live obj.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name url");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index url on a nil value");
			}
		}

		// The string is pushed as a Lua string, and the 1 returned tells Lua that one value is on
		// the stack.
		LuaScriptMgr.Push(L, obj.url);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadOnStart(System.IntPtr L)
	{
		// Same instance lookup and error reporting as get_url, applied to loadOnStart.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name loadOnStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index loadOnStart on a nil value");
			}
		}

		// The bool is pushed as a Lua boolean.
		LuaScriptMgr.Push(L, obj.loadOnStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_autoShowWhenLoadComplete(System.IntPtr L)
	{
		// Same lookup as the other getters; only the member name in the messages differs.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name autoShowWhenLoadComplete");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index autoShowWhenLoadComplete on a nil value");
			}
		}

		// Pushes the current flag unchanged.
		LuaScriptMgr.Push(L, obj.autoShowWhenLoadComplete);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_toolBarShow(System.IntPtr L)
	{
		// Instance lookup for toolBarShow, with the same two error messages.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toolBarShow");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toolBarShow on a nil value");
			}
		}

		// Returns the stored flag, not any live toolbar state the component might track elsewhere.
		LuaScriptMgr.Push(L, obj.toolBarShow);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_insets(System.IntPtr L)
	{
		// Instance lookup for insets.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name insets");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index insets on a nil value");
			}
		}

		// insets goes through PushObject, the generic path for .NET objects, not through the typed
		// Push overloads the other getters use.
		LuaScriptMgr.PushObject(L, obj.insets);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentUrl(System.IntPtr L)
	{
		// Instance lookup for currentUrl.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentUrl on a nil value");
			}
		}

		// currentUrl has no setter, so this getter is Lua's only access to it.
		LuaScriptMgr.Push(L, obj.currentUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_backButtonEnable(System.IntPtr L)
	{
		// Instance lookup for backButtonEnable.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name backButtonEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index backButtonEnable on a nil value");
			}
		}

		// Pushes the bool as a Lua boolean.
		LuaScriptMgr.Push(L, obj.backButtonEnable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bouncesEnable(System.IntPtr L)
	{
		// Instance lookup for bouncesEnable.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bouncesEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bouncesEnable on a nil value");
			}
		}

		// Pushes the bool as a Lua boolean.
		LuaScriptMgr.Push(L, obj.bouncesEnable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_zoomEnable(System.IntPtr L)
	{
		// Instance lookup for zoomEnable.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name zoomEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index zoomEnable on a nil value");
			}
		}

		// Pushes the bool as a Lua boolean.
		LuaScriptMgr.Push(L, obj.zoomEnable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_userAgent(System.IntPtr L)
	{
		// Instance lookup for userAgent.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name userAgent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index userAgent on a nil value");
			}
		}

		// userAgent is read-only from Lua; it changes only through the static SetUserAgent and
		// ResetUserAgent bindings.
		LuaScriptMgr.Push(L, obj.userAgent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_alpha(System.IntPtr L)
	{
		// Instance lookup for alpha.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name alpha");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
			}
		}

		// The float is pushed as a Lua number.
		LuaScriptMgr.Push(L, obj.alpha);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_immersiveMode(System.IntPtr L)
	{
		// Instance lookup for immersiveMode.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name immersiveMode");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index immersiveMode on a nil value");
			}
		}

		// Pushes the bool as a Lua boolean.
		LuaScriptMgr.Push(L, obj.immersiveMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_url(System.IntPtr L)
	{
		// Setters locate the instance exactly as the getters do and raise the same errors.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name url");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index url on a nil value");
			}
		}

		// The value to assign is read from slot 3. Lua's __newindex passes the object in slot 1
		// and the member name in slot 2, and slot 2 is not read here.
		obj.url = LuaScriptMgr.GetString(L, 3);
		// Setters push nothing, so they return 0.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loadOnStart(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name loadOnStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index loadOnStart on a nil value");
			}
		}

		// GetBoolean converts slot 3 to a C# bool before it is assigned.
		obj.loadOnStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_autoShowWhenLoadComplete(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name autoShowWhenLoadComplete");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index autoShowWhenLoadComplete on a nil value");
			}
		}

		// Slot 3 is converted to a bool, as in the other flag setters.
		obj.autoShowWhenLoadComplete = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_toolBarShow(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toolBarShow");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toolBarShow on a nil value");
			}
		}

		// Assigns the stored flag only; the toolbar itself is also driven by the ShowToolBar and
		// HideToolBar methods.
		obj.toolBarShow = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_insets(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name insets");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index insets on a nil value");
			}
		}

		// Slot 3 is fetched as a .NET object of type UniWebViewEdgeInsets and cast to that type
		// before assignment.
		obj.insets = (UniWebViewEdgeInsets)LuaScriptMgr.GetNetObject(L, 3, typeof(UniWebViewEdgeInsets));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_backButtonEnable(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name backButtonEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index backButtonEnable on a nil value");
			}
		}

		// Slot 3 is converted to a bool and assigned.
		obj.backButtonEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bouncesEnable(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bouncesEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bouncesEnable on a nil value");
			}
		}

		// Slot 3 is converted to a bool and assigned.
		obj.bouncesEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_zoomEnable(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name zoomEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index zoomEnable on a nil value");
			}
		}

		// Slot 3 is converted to a bool and assigned.
		obj.zoomEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_alpha(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name alpha");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
			}
		}

		// The Lua number is narrowed to float. For example, 0.5 stays exact, while 0.1 becomes the
		// nearest float, about 0.100000001.
		obj.alpha = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_immersiveMode(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UniWebView obj = (UniWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name immersiveMode");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index immersiveMode on a nil value");
			}
		}

		// Slot 3 is converted to a bool and assigned.
		obj.immersiveMode = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUserAgent(System.IntPtr L)
	{
		// Bound as a static method: there is no instance in slot 1, so slot 1 holds the string
		// itself and the expected count is 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UniWebView.SetUserAgent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetUserAgent(System.IntPtr L)
	{
		// Static method with no parameters, so the expected count is 0.
		LuaScriptMgr.CheckArgsCount(L, 0);
		UniWebView.ResetUserAgent();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(System.IntPtr L)
	{
		// Chooses an overload by stack size. One value, the instance alone, calls Load(). Two
		// values call Load(string) with slot 2; for example, view:Load(u) in Lua pushes view and
		// u, giving a count of 2.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
			obj.Load();
			return 0;
		}
		else if (count == 2)
		{
			UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.Load(arg0);
			return 0;
		}

		// Any other count, such as 0 or 3, raises a Lua error. The return that follows is never
		// reached.
		LuaDLL.luaL_error(L, "invalid arguments to method: UniWebView.Load");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadHTMLString(System.IntPtr L)
	{
		// Three values: the instance and two strings. The strings are passed on in slot order,
		// slot 2 first, then slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.LoadHTMLString(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reload(System.IntPtr L)
	{
		// Only the instance is expected.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		obj.Reload();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stop(System.IntPtr L)
	{
		// Only the instance is expected.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		obj.Stop();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Show(System.IntPtr L)
	{
		// Five values: the instance, a bool, a UniWebViewTransitionEdge fetched as a .NET object,
		// a number narrowed to float, and a callback in slot 5.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		UniWebViewTransitionEdge arg1 = (UniWebViewTransitionEdge)LuaScriptMgr.GetNetObject(L, 3, typeof(UniWebViewTransitionEdge));
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		System.Action arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 5);

		// Slot 5 may hold a Lua function or a .NET System.Action. Anything that is not a Lua
		// function is fetched through GetNetObject as an Action.
		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			 arg3 = (System.Action)LuaScriptMgr.GetNetObject(L, 5, typeof(System.Action));
		}
		else
		{
			// A Lua function is wrapped in a C# closure that calls it with no arguments each time
			// the Action is invoked. The closure holds the LuaFunction reference for as long as
			// the Action is kept.
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 5);
			arg3 = () =>
			{
				func.Call();
			};
		}

		// All four values are forwarded in the order Lua supplied them.
		obj.Show(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Hide(System.IntPtr L)
	{
		// Same five-value layout and callback conversion as Show, forwarded to Hide instead.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		UniWebViewTransitionEdge arg1 = (UniWebViewTransitionEdge)LuaScriptMgr.GetNetObject(L, 3, typeof(UniWebViewTransitionEdge));
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		System.Action arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 5);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			arg3 = (System.Action)LuaScriptMgr.GetNetObject(L, 5, typeof(System.Action));
		}
		else
		{
			// As in Show, a Lua function becomes a parameterless Action that calls it.
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 5);
			arg3 = () =>
			{
				func.Call();
			};
		}

		obj.Hide(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EvaluatingJavaScript(System.IntPtr L)
	{
		// The instance plus one script string. It returns 0, so the Lua call itself yields no
		// values.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.EvaluatingJavaScript(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddJavaScript(System.IntPtr L)
	{
		// The string in slot 2 is passed unchanged.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.AddJavaScript(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanCache(System.IntPtr L)
	{
		// Only the instance is expected.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		obj.CleanCache();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanCookie(System.IntPtr L)
	{
		// The instance plus one string from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CleanCookie(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBackgroundColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		// GetColor converts slot 2 into a UnityEngine.Color.
		UnityEngine.Color arg0 = LuaScriptMgr.GetColor(L, 2);
		obj.SetBackgroundColor(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowToolBar(System.IntPtr L)
	{
		// The instance plus a bool from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.ShowToolBar(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideToolBar(System.IntPtr L)
	{
		// The instance plus a bool from slot 2, mirroring ShowToolBar.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.HideToolBar(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetShowSpinnerWhenLoading(System.IntPtr L)
	{
		// The instance plus a bool from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetShowSpinnerWhenLoading(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpinnerLabelText(System.IntPtr L)
	{
		// The instance plus the label string from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetSpinnerLabelText(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUseWideViewPort(System.IntPtr L)
	{
		// The instance plus a bool from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetUseWideViewPort(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanGoBack(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool o = obj.CanGoBack();
		// The result is pushed as a Lua boolean and 1 is returned, so Lua receives true or false.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanGoForward(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool o = obj.CanGoForward();
		// Same as CanGoBack, for forward navigation.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoBack(System.IntPtr L)
	{
		// Only the instance is expected, and nothing is returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		obj.GoBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoForward(System.IntPtr L)
	{
		// Only the instance is expected, and nothing is returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		obj.GoForward();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddPermissionRequestTrustSite(System.IntPtr L)
	{
		// The instance plus a site string from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.AddPermissionRequestTrustSite(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUrlScheme(System.IntPtr L)
	{
		// The instance plus a scheme string from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.AddUrlScheme(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveUrlScheme(System.IntPtr L)
	{
		// The instance plus the scheme string to remove, from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.RemoveUrlScheme(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetHeaderField(System.IntPtr L)
	{
		// The instance plus two strings, passed on in slot order: slot 2 first, then slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetHeaderField(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVerticalScrollBarShow(System.IntPtr L)
	{
		// The instance plus a bool from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetVerticalScrollBarShow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetHorizontalScrollBarShow(System.IntPtr L)
	{
		// The instance plus a bool from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UniWebView obj = (UniWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UniWebView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetHorizontalScrollBarShow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		// Backs __eq. Both operands are cast with as, so any value that is not a
		// UnityEngine.Object becomes null.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This == is UnityEngine.Object's overloaded equality. It is true for the same underlying
		// object, and it also treats null and destroyed objects as equal to each other, so two
		// destroyed components, or a destroyed one and a non-Unity value, compare true.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
