/*
 * Exposes S1Util to Lua as a library named "S1Util" with three functions: New builds an instance,
 * GetClassType returns its Type, and OnS passes one string argument to S1Util.OnS.
 */
using LuaInterface;
using System;

public class S1UtilWrap
{
	static Type classType = typeof(S1Util);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnS", OnS),
			new LuaMethod("New", _CreateS1Util),
			new LuaMethod("GetClassType", GetClassType)
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "S1Util", typeof(S1Util), regs, fields, typeof(Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateS1Util(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New takes no arguments; passing any raises a Lua error instead of building an object.
		if (count == 0)
		{
			S1Util obj = new S1Util();
			LuaScriptMgr.PushObject(L, obj);
			// Each callback returns how many values it pushed onto the Lua stack.
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: S1Util.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnS(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string luaString = LuaScriptMgr.GetLuaString(L, 1);
		S1Util.OnS(luaString);
		// OnS gives Lua no results, so nothing is pushed.
		return 0;
	}
}
