/*
 * Exposes the ForAudioMixer component to Lua. Register builds a table of method callbacks and a
 * table of field accessors, then hands both to LuaScriptMgr.RegisterLib under the name
 * ForAudioMixer, with MonoBehaviour as the base type. Each callback reads its arguments off the
 * Lua stack, calls the matching member on the component, pushes any result and returns how many
 * values it pushed. Instance methods take the component in stack slot 1, so their argument counts
 * include it. Field setters read the new value from slot 3, after the object and the key.
 */
using System;
using LuaInterface;

public class ForAudioMixerWrap
{
	public ForAudioMixerWrap()
	{
	}
	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(ForAudioMixer);

	public static void Register(System.IntPtr L)
	{
		// Maps Lua-visible names to callbacks; New and __eq sit in the same table as the component
		// methods.
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("FindAudioSource", FindAudioSource),
			new LuaMethod("PlayOneShot", PlayOneShot),
			new LuaMethod("Play", Play),
			new LuaMethod("Stop", Stop),
			new LuaMethod("StopAll", StopAll),
			new LuaMethod("FindAudioMixer", FindAudioMixer),
			new LuaMethod("FindMatchingGroups", FindMatchingGroups),
			new LuaMethod("TransitionTo", TransitionTo),
			new LuaMethod("SetLvl", SetLvl),
			new LuaMethod("New", _CreateForAudioMixer),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter. instance is static on ForAudioMixer, so its
		// accessors never read the object slot.
		LuaField[] field = new LuaField[]
		{
			new LuaField("masterMixers", get_masterMixers, set_masterMixers),
			new LuaField("instance", get_instance, set_instance),
		};

		LuaScriptMgr.RegisterLib(L, "ForAudioMixer", typeof(ForAudioMixer), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateForAudioMixer(IntPtr L)
	{
		// Lua scripts cannot construct this component, so New always raises a Lua error instead of
		// creating one.
		LuaDLL.luaL_error(L, "ForAudioMixer class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_masterMixers(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForAudioMixer obj = (ForAudioMixer)o;

		// A null here means slot 1 is not a ForAudioMixer. A table in that slot is reported as an
		// unknown member, anything else as indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name masterMixers");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index masterMixers on a nil value");
			}
		}

		// The array is sent to Lua through PushArray rather than Push.
		LuaScriptMgr.PushArray(L, obj.masterMixers);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, ForAudioMixer.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_masterMixers(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ForAudioMixer obj = (ForAudioMixer)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name masterMixers");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index masterMixers on a nil value");
			}
		}

		// Slot 3 holds the assigned value, so a Lua assignment to masterMixers replaces the whole
		// array rather than single elements.
		obj.masterMixers = LuaScriptMgr.GetArrayObject<UnityEngine.Audio.AudioMixer>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instance(IntPtr L)
	{
		ForAudioMixer.instance = (ForAudioMixer)LuaScriptMgr.GetUnityObject(L, 3, typeof(ForAudioMixer));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// The count of 1 is self alone, since Init takes no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindAudioSource(IntPtr L)
	{
		// Two slots: the component, then the name string in slot 2 that FindAudioSource receives;
		// its result is pushed back as the single return value.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.AudioSource o = obj.FindAudioSource(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayOneShot(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PlayOneShot(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.Play(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stop(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.Stop(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		obj.StopAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindAudioMixer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Audio.AudioMixer o = obj.FindAudioMixer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindMatchingGroups(IntPtr L)
	{
		// Three slots: self, then two strings passed in order to FindMatchingGroups.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.Audio.AudioMixerGroup o = obj.FindMatchingGroups(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TransitionTo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// Lua numbers are doubles and are narrowed to float here, so a value such as 0.1 reaches
		// TransitionTo rounded to single precision.
		System.Single arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.TransitionTo(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLvl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ForAudioMixer obj = (ForAudioMixer)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ForAudioMixer");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
		System.Single arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.SetLvl(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn non-Unity values into null. The comparison then uses
		// UnityEngine.Object's overloaded ==, under which a destroyed object equals null, and the
		// boolean result is pushed.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
