/*
 * Exposes the ForBullet component to Lua, with one method, TargetMiss, and read-write access to
 * its speed, target and SendToLuaName fields. Register passes both tables to
 * LuaScriptMgr.RegisterLib, with MonoBehaviour as the base type. Every field accessor resolves the
 * component from stack slot 1 and raises a Lua error when that slot does not hold a ForBullet.
 * Setters take the new value from slot 3.
 */
using System;
using LuaInterface;

public class ForBulletWrap
{
	public ForBulletWrap()
	{
	}
	/// <summary>
	/// Cached once so GetClassType pushes the same Type object each time.
	/// </summary>
	private static System.Type classType = typeof(ForBullet);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("TargetMiss", TargetMiss),
			new LuaMethod("New", _CreateForBullet),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All three are instance fields, so every getter and setter needs the component in slot 1.
		LuaField[] field = new LuaField[]
		{
			new LuaField("speed", get_speed, set_speed),
			new LuaField("target", get_target, set_target),
			new LuaField("SendToLuaName", get_SendToLuaName, set_SendToLuaName),
		};

		LuaScriptMgr.RegisterLib(L, "ForBullet", typeof(ForBullet), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateForBullet(IntPtr L)
	{
		LuaDLL.luaL_error(L, "ForBullet class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_speed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		// Separates two failures, each with its own message: indexing a table that lacks the
		// member, and indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name speed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.speed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_target(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name target");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index target on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.target);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SendToLuaName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SendToLuaName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SendToLuaName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.SendToLuaName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_speed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name speed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
			}
		}

		// The Lua double is narrowed to float, so 2.5 is stored exactly while 0.1 is rounded to
		// single precision.
		obj.speed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_target(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name target");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index target on a nil value");
			}
		}

		// GetUnityObject is given the GameObject type, so slot 3 is read as a GameObject before
		// the cast.
		obj.target = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SendToLuaName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForBullet obj = (ForBullet)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SendToLuaName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SendToLuaName on a nil value");
			}
		}

		// Reads the string with GetString, while the method callbacks read theirs with
		// GetLuaString.
		obj.SendToLuaName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TargetMiss(IntPtr L)
	{
		// TargetMiss takes no arguments, so the only expected slot is the component itself.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ForBullet obj = (ForBullet)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForBullet");
		obj.TargetMiss();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Non-Unity operands become null, and Unity's overloaded == makes a destroyed object
		// compare equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
