/*
 * Exposes the ULuaWebView component to Lua scripts through static callbacks that take their
 * arguments from the Lua stack. Register binds each callback and the m_webView accessor pair under
 * the Lua name ULuaWebView, with MonoBehaviour as the base type. Each method callback checks the
 * argument count (self included), reads self from index 1 and the other arguments after it, calls
 * the matching ULuaWebView method, and returns how many values it pushed back to Lua.
 */
using System;
using LuaInterface;

public class ULuaWebViewWrap
{
	public static void Register(IntPtr L)
	{
		// Script-visible names mapped to callbacks; "New" always raises an error, so instances
		// must come from existing components.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitWebView", InitWebView),	
			new LuaMethod("SetUrl", SetUrl),	
			new LuaMethod("Load", Load),	
			new LuaMethod("Show", Show),	
			new LuaMethod("Hide", Hide),	
			new LuaMethod("CleanCache", CleanCache),	
			new LuaMethod("SetInsets", SetInsets),	
			new LuaMethod("New", _CreateULuaWebView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Property table: reading or assigning m_webView in Lua goes through these getter and
		// setter callbacks.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("m_webView", get_m_webView, set_m_webView),
		};

		// The final argument registers MonoBehaviour as the base type.
		LuaScriptMgr.RegisterLib(L, "ULuaWebView", typeof(ULuaWebView), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateULuaWebView(IntPtr L)
	{
		LuaDLL.luaL_error(L, "ULuaWebView class does not have a constructor function");
		return 0;
	}

	static Type classType = typeof(ULuaWebView);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_webView(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ULuaWebView obj = (ULuaWebView)o;

		// A null self is reported as an unknown member when index 1 is a table, and as indexing
		// nil otherwise.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_webView");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_webView on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.m_webView);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_webView(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ULuaWebView obj = (ULuaWebView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_webView");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_webView on a nil value");
			}
		}

		// Index 2 holds the key, so the assigned value is read from index 3 and cast to
		// UniWebView.
		obj.m_webView = (UniWebView)LuaScriptMgr.GetUnityObject(L, 3, typeof(UniWebView));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitWebView(IntPtr L)
	{
		// Three slots: self plus the two strings passed to InitWebView.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		ULuaWebView o = obj.InitWebView(arg0, arg1);
		// Pushes the ULuaWebView that InitWebView returns, so the call yields one value to Lua.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetUrl(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		obj.Load();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Show(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		obj.Show();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Hide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		obj.Hide();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		obj.CleanCache();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInsets(IntPtr L)
	{
		// Six slots: self, four numeric insets and one boolean.
		LuaScriptMgr.CheckArgsCount(L, 6);
		ULuaWebView obj = (ULuaWebView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ULuaWebView");
		// Lua numbers are truncated by the int cast, so 10.7 becomes 10 and -2.5 becomes -2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		obj.SetInsets(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null through the as cast.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded equality, so a destroyed object compares equal to
		// null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
