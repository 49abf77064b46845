/*
 * Exposes the ForSounds component to Lua: the methods Destroy, Play and Stop, the instance array
 * sounds of MySound, and the static instance field. Register hands these tables to
 * LuaScriptMgr.RegisterLib, with MonoBehaviour as the base type. Callbacks use one stack layout:
 * the component in slot 1, method arguments after it, and setter values in slot 3.
 */
using System;
using LuaInterface;

public class ForSoundsWrap
{
	public ForSoundsWrap()
	{
	}
	private static System.Type classType = typeof(ForSounds);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Destroy", Destroy),
			new LuaMethod("Play", Play),
			new LuaMethod("Stop", Stop),
			new LuaMethod("New", _CreateForSounds),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] field = new LuaField[]
		{
			new LuaField("sounds", get_sounds, set_sounds),
			new LuaField("instance", get_instance, set_instance),
		};

		LuaScriptMgr.RegisterLib(L, "ForSounds", typeof(ForSounds), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateForSounds(IntPtr L)
	{
		// New always raises an error, so Lua cannot create a ForSounds through this table.
		LuaDLL.luaL_error(L, "ForSounds class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sounds(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForSounds obj = (ForSounds)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sounds");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sounds on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.sounds);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		// Reads the static field directly and never touches stack slot 1.
		LuaScriptMgr.Push(L, ForSounds.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sounds(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForSounds obj = (ForSounds)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sounds");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sounds on a nil value");
			}
		}

		// GetArrayObject<MySound> builds the replacement array from the Lua value in slot 3, and
		// that array replaces the old one.
		obj.sounds = LuaScriptMgr.GetArrayObject<MySound>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instance(IntPtr L)
	{
		// Assigning from Lua replaces the single static instance that get_instance returns.
		ForSounds.instance = (ForSounds)LuaScriptMgr.GetUnityObject(L, 3, typeof(ForSounds));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Destroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ForSounds obj = (ForSounds)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForSounds");
		obj.Destroy();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L)
	{
		// Three slots: self, a name string in slot 2, and a number in slot 3 that is narrowed to
		// float before Play receives it.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ForSounds obj = (ForSounds)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForSounds");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.Play(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stop(IntPtr L)
	{
		// Same layout as Play: the name and the float from slot 3 are passed in that order to
		// Stop.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ForSounds obj = (ForSounds)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForSounds");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.Stop(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
