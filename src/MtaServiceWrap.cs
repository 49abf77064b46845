/*
 * Exposes the static MtaService API to Lua scripts through LuaInterface. Register builds a table
 * of Lua names paired with C# callbacks, plus a read-only VERSION field, and hands them to
 * LuaScriptMgr.RegisterLib under the library name "MtaService". Most callbacks follow the same
 * steps: read arguments from the Lua stack starting at index 1, convert them to C# types, call the
 * matching MtaService static method, push any result, and return how many values they pushed (0 or
 * 1). Fixed-arity wrappers validate with CheckArgsCount, while overloaded ones branch on
 * lua_gettop and argument types and raise a Lua error when no branch fits. Register must run
 * against a Lua state before scripts can call any of these names.
 */
using System;
using LuaInterface;

public class MtaServiceWrap
{
	/// <summary>
	/// Registers every wrapper below on the given Lua state; L is the native lua_State pointer that
	/// each callback also receives.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// The first string of each entry is the exact name Lua code calls, so spellings such as
		// SetSessionTimoutMillis and SetMaxParallelTimmingEvents must be used as written from
		// scripts; "New" is the one entry whose Lua name differs from its C# callback.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("UtilInit", UtilInit),
			new LuaMethod("UtilSpeedToWeb", UtilSpeedToWeb),
			new LuaMethod("UtilReportGameUser", UtilReportGameUser),
			new LuaMethod("UtilReportAppMonitorStat", UtilReportAppMonitorStat),
			new LuaMethod("StartStatServiceWithAppKey", StartStatServiceWithAppKey),
			new LuaMethod("TrackBeginPage", TrackBeginPage),
			new LuaMethod("TrackEndPage", TrackEndPage),
			new LuaMethod("TrackCustomKVEvent", TrackCustomKVEvent),
			new LuaMethod("TrackCustomBeginKVEvent", TrackCustomBeginKVEvent),
			new LuaMethod("TrackCustomEndKVEvent", TrackCustomEndKVEvent),
			new LuaMethod("ReportQQ", ReportQQ),
			new LuaMethod("ReportAppMonitorStat", ReportAppMonitorStat),
			new LuaMethod("ReportGameUser", ReportGameUser),
			new LuaMethod("ReportError", ReportError),
			new LuaMethod("CommitEvents", CommitEvents),
			new LuaMethod("StartNewSession", StartNewSession),
			new LuaMethod("StopSession", StopSession),
			new LuaMethod("SetDebugEnable", SetDebugEnable),
			new LuaMethod("SetAppKey", SetAppKey),
			new LuaMethod("SetInstallChannel", SetInstallChannel),
			new LuaMethod("SetStatSendStrategy", SetStatSendStrategy),
			new LuaMethod("SetAutoExceptionCaught", SetAutoExceptionCaught),
			new LuaMethod("SetCustomUserId", SetCustomUserId),
			new LuaMethod("SetEnableSmartReporting", SetEnableSmartReporting),
			new LuaMethod("SetMaxSendRetryCount", SetMaxSendRetryCount),
			new LuaMethod("SetMaxStoreEventCount", SetMaxStoreEventCount),
			new LuaMethod("SetSendPeriodMinutes", SetSendPeriodMinutes),
			new LuaMethod("SetSessionTimoutMillis", SetSessionTimoutMillis),
			new LuaMethod("SetMaxSessionStatReportCount", SetMaxSessionStatReportCount),
			new LuaMethod("SetEnableStatService", SetEnableStatService),
			new LuaMethod("SetMaxBatchReportCount", SetMaxBatchReportCount),
			new LuaMethod("SetMaxParallelTimmingEvents", SetMaxParallelTimmingEvents),
			new LuaMethod("SetMaxReportEventLength", SetMaxReportEventLength),
			new LuaMethod("GetCustomProperty", GetCustomProperty),
            new LuaMethod("TestSpeed", TestSpeed),
			new LuaMethod("InitNativeCrashReport", InitNativeCrashReport),
			new LuaMethod("SetEnableConcurrentProcess", SetEnableConcurrentProcess),
			new LuaMethod("SetMaxDaySessionNumbers", SetMaxDaySessionNumbers),
			new LuaMethod("GetMid", GetMid),
			new LuaMethod("GetAppKey", GetAppKey),
			new LuaMethod("GetCustomUserId", GetCustomUserId),
			new LuaMethod("GetInstallChannel", GetInstallChannel),
			new LuaMethod("New", _CreateMtaService),
			new LuaMethod("GetClassType", GetClassType),
		};

		// VERSION gets a getter and a null setter, so scripts can read it but are given no way to
		// assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("VERSION", get_VERSION, null),
		};

		// Binds the method and field tables to the MtaService type with object as its base type,
		// making them reachable from Lua as MtaService.<name>.
		LuaScriptMgr.RegisterLib(L, "MtaService", typeof(MtaService), methods, fields, typeof(object));
	}

	/// <summary>
	/// Cached once so GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(MtaService);

	/// <summary>
	/// The attribute lets ahead-of-time compiled runtimes hand this static method to native Lua as
	/// a callback, and every wrapper in the class carries it for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMtaService(IntPtr L)
	{
		// In a C function called from Lua, the stack top equals the number of arguments the script
		// passed.
		int count = LuaDLL.lua_gettop(L);

		// Only a zero-argument constructor is exposed, so MtaService.New() succeeds and
		// MtaService.New(x) reaches the error branch.
		if (count == 0)
		{
			MtaService obj = new MtaService();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error instead of returning normally; the return statement
			// that follows only satisfies the C# signature, and the same pattern ends every
			// invalid-arguments branch in this class.
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type for MtaService, letting Lua code pass the type itself wherever an
		// API expects one.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VERSION(IntPtr L)
	{
		// VERSION is read as an instance member, so the object it is indexed on must sit at stack
		// index 1; the cast yields null when nothing usable is found there.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MtaService obj = (MtaService)o;

		if (obj == null)
		{
			// The two messages separate indexing VERSION on a plain Lua table from indexing it on
			// nil.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name VERSION");
			else
				LuaDLL.luaL_error(L, "attempt to index VERSION on a nil value");
		}

		LuaScriptMgr.Push(L, obj.VERSION);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UtilInit(IntPtr L)
	{
		// Exactly three arguments are required, in the order two strings then a boolean.
		LuaScriptMgr.CheckArgsCount(L, 3);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 2);
		System.Boolean arg2 = LuaScriptMgr.GetBoolean(L, 3);
		MtaService.UtilInit(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UtilSpeedToWeb(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The Lua number is cast to int, which drops any fraction toward zero, so 2.9 arrives as 2
		// and -2.9 as -2; every integer parameter in this class is converted the same way.
		System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		MtaService.UtilSpeedToWeb(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UtilReportGameUser(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 2);
		System.String arg2 = LuaScriptMgr.GetLuaString(L, 3);
		MtaService.UtilReportGameUser(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UtilReportAppMonitorStat(IntPtr L)
	{
		// All seven arguments are positional: a string first, then six integers passed straight
		// through in the order Lua supplies them.
		LuaScriptMgr.CheckArgsCount(L, 7);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		System.Int32 arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		System.Int32 arg4 = (int)LuaScriptMgr.GetNumber(L, 5);
		System.Int32 arg5 = (int)LuaScriptMgr.GetNumber(L, 6);
		System.Int32 arg6 = (int)LuaScriptMgr.GetNumber(L, 7);
		MtaService.UtilReportAppMonitorStat(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartStatServiceWithAppKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// This is one of the few wrappers that returns a value to Lua; the boolean result is
		// pushed and the method reports one return value.
		System.Boolean o = MtaService.StartStatServiceWithAppKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrackBeginPage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.TrackBeginPage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrackEndPage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.TrackEndPage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrackCustomKVEvent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both branches require exactly two arguments, and the string,string check comes first, so
		// a call whose second argument is a string always takes this overload.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.String)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			System.String arg1 = LuaScriptMgr.GetString(L, 2);
			MtaService.TrackCustomKVEvent(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.Collections.Generic.Dictionary<System.String, System.String>)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			// This branch runs only after CheckTypes has accepted index 2 as a
			// Dictionary<string,string>, which is what makes the direct cast here valid.
			System.Collections.Generic.Dictionary<System.String, System.String> arg1 = (System.Collections.Generic.Dictionary<System.String, System.String>)LuaScriptMgr.GetLuaObject(L, 2);
			MtaService.TrackCustomKVEvent(arg0, arg1);
			return 0;
		}
		else
		{
			// Reached when the argument count is not 2 or when the second argument is neither a
			// string nor the dictionary type.
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.TrackCustomKVEvent");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrackCustomBeginKVEvent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Same two-overload dispatch as TrackCustomKVEvent: a string second argument is checked
		// before a dictionary, and any other shape raises a Lua error.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.String)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			System.String arg1 = LuaScriptMgr.GetString(L, 2);
			MtaService.TrackCustomBeginKVEvent(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.Collections.Generic.Dictionary<System.String, System.String>)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			System.Collections.Generic.Dictionary<System.String, System.String> arg1 = (System.Collections.Generic.Dictionary<System.String, System.String>)LuaScriptMgr.GetLuaObject(L, 2);
			MtaService.TrackCustomBeginKVEvent(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.TrackCustomBeginKVEvent");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrackCustomEndKVEvent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Mirrors the Begin wrapper's dispatch, so a timed event can be opened and closed with the
		// same argument shapes.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.String)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			System.String arg1 = LuaScriptMgr.GetString(L, 2);
			MtaService.TrackCustomEndKVEvent(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.Collections.Generic.Dictionary<System.String, System.String>)))
		{
			System.String arg0 = LuaScriptMgr.GetString(L, 1);
			System.Collections.Generic.Dictionary<System.String, System.String> arg1 = (System.Collections.Generic.Dictionary<System.String, System.String>)LuaScriptMgr.GetLuaObject(L, 2);
			MtaService.TrackCustomEndKVEvent(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.TrackCustomEndKVEvent");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportQQ(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.ReportQQ(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportAppMonitorStat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObject fetches the .NET object at index 1 as an MtaAppMonitor, so the caller must
		// pass an instance created on the C# side, not a Lua table.
		MtaAppMonitor arg0 = (MtaAppMonitor)LuaScriptMgr.GetNetObject(L, 1, typeof(MtaAppMonitor));
		MtaService.ReportAppMonitorStat(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportGameUser(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// As with the app monitor report, the single argument must be an MtaGameUser object
		// wrapped for Lua.
		MtaGameUser arg0 = (MtaGameUser)LuaScriptMgr.GetNetObject(L, 1, typeof(MtaGameUser));
		MtaService.ReportGameUser(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.ReportError(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommitEvents(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The integer is truncated from the Lua number before it reaches CommitEvents.
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.CommitEvents(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartNewSession(IntPtr L)
	{
		// A count of zero means any extra argument, even nil, makes the call fail instead of being
		// ignored.
		LuaScriptMgr.CheckArgsCount(L, 0);
		MtaService.StartNewSession();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopSession(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		MtaService.StopSession();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDebugEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		MtaService.SetDebugEnable(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAppKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.SetAppKey(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInstallChannel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.SetInstallChannel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStatSendStrategy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The strategy value is fetched through GetNetObject with its expected type, the same way
		// the other .NET object arguments are read.
		MtaService.MTAStatReportStrategy arg0 = (MtaService.MTAStatReportStrategy)LuaScriptMgr.GetNetObject(L, 1, typeof(MtaService.MTAStatReportStrategy));
		MtaService.SetStatSendStrategy(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAutoExceptionCaught(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		MtaService.SetAutoExceptionCaught(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCustomUserId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.SetCustomUserId(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEnableSmartReporting(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		MtaService.SetEnableSmartReporting(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxSendRetryCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Retry count, store count, period, timeout and the other integer limits all arrive
		// through the same truncating conversion with no range check in this wrapper.
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxSendRetryCount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxStoreEventCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxStoreEventCount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSendPeriodMinutes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetSendPeriodMinutes(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSessionTimoutMillis(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Because the value is narrowed to Int32, the largest timeout that can pass through is
		// 2147483647 milliseconds, about 24.8 days.
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetSessionTimoutMillis(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxSessionStatReportCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxSessionStatReportCount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEnableStatService(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		MtaService.SetEnableStatService(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxBatchReportCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxBatchReportCount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxParallelTimmingEvents(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxParallelTimmingEvents(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxReportEventLength(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxReportEventLength(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCustomProperty(IntPtr L)
	{
		// The argument count alone selects the overload: one string calls the one-parameter
		// GetCustomProperty and two strings call the two-parameter form.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
			System.String o = MtaService.GetCustomProperty(arg0);
			// The string from the native side is pushed as the single return value.
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
			System.String arg1 = LuaScriptMgr.GetLuaString(L, 2);
			System.String o = MtaService.GetCustomProperty(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.GetCustomProperty");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TestSpeed(IntPtr L)
	{
		// Zero arguments call the parameterless TestSpeed; one argument must be a
		// Dictionary<string,int> object.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			MtaService.TestSpeed();
			return 0;
		}
		else if (count == 1)
		{
			// Unlike the KV event wrappers, this branch does not check the type first;
			// GetNetObject receives the expected type itself.
			System.Collections.Generic.Dictionary<System.String, System.Int32> arg0 = (System.Collections.Generic.Dictionary<System.String, System.Int32>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.Dictionary<System.String, System.Int32>));
			MtaService.TestSpeed(arg0);
			return 0;
		}
		else
		{
			// Two or more arguments have no matching overload.
			LuaDLL.luaL_error(L, "invalid arguments to method: MtaService.TestSpeed");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitNativeCrashReport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		MtaService.InitNativeCrashReport(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEnableConcurrentProcess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		MtaService.SetEnableConcurrentProcess(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxDaySessionNumbers(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The daily session limit is truncated to an int like the other numeric settings.
		System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		MtaService.SetMaxDaySessionNumbers(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMid(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The four getters at the end all take no arguments and push exactly one string back to
		// Lua.
		System.String o = MtaService.GetMid();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAppKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Returns whatever app key MtaService currently reports, which scripts can read after
		// SetAppKey or StartStatServiceWithAppKey.
		System.String o = MtaService.GetAppKey();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCustomUserId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.String o = MtaService.GetCustomUserId();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstallChannel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Pushes the install channel value as a Lua string, or whatever Push produces for the
		// value MtaService returns.
		System.String o = MtaService.GetInstallChannel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
