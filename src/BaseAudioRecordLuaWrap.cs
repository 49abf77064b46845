/// <summary>
/// Exposes BaseAudioRecordLua components to Lua scripts through the LuaScriptMgr binding layer.
/// Register gathers static callbacks and one property accessor and registers them under the name
/// "BaseAudioRecordLua", with LuaBehaviour as the base type. Each callback takes its target object
/// from Lua stack slot 1 and calls the matching member. It pushes any result and returns the number
/// of values pushed. Lua code cannot create instances; it can only work with existing ones.
/// </summary>
public class BaseAudioRecordLuaWrap
{
	public BaseAudioRecordLuaWrap()
	{
	}
	/// <summary>
	/// Cached once and handed to Lua by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(BaseAudioRecordLua);
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Awake", Awake),
			new LuaMethod("StartRecording", StartRecording),
			new LuaMethod("EndRecording", EndRecording),
			new LuaMethod("EndRecordingMaxTime", EndRecordingMaxTime),
			new LuaMethod("UpVolume", UpVolume),
			new LuaMethod("New", _CreateBaseAudioRecordLua),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Volume", get_Volume, set_Volume),
		};
		LuaScriptMgr.RegisterLib(L, "BaseAudioRecordLua", typeof(BaseAudioRecordLua), regs, fields, typeof(SimpleFramework.LuaBehaviour));
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateBaseAudioRecordLua(System.IntPtr L)
	{
		// Raises a Lua error, so a "New" call from Lua never produces an object.
		LuaInterface.LuaDLL.luaL_error(L, "BaseAudioRecordLua class does not have a constructor function");
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Volume(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)o;
		// Slot 1 holds the receiver. If it maps to no object, the message separates a plain table
		// (unknown member) from nil or another value.
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Volume");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Volume on a nil value");
			}
		}
		// Reached only with a real object, because luaL_error raises a Lua error and does not
		// return.
		LuaScriptMgr.Push(L, obj.Volume);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_Volume(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Volume");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Volume on a nil value");
			}
		}
		// In a field assignment, slot 2 holds the key "Volume" and slot 3 the new value. The Lua
		// number is narrowed to float, so 0.3 is stored as a float close to 0.3.
		obj.Volume = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Awake(System.IntPtr L)
	{
		// Exactly one argument, the object itself, is accepted.
		LuaScriptMgr.CheckArgsCount(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BaseAudioRecordLua");
		obj.Awake();
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int StartRecording(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BaseAudioRecordLua");
		System.Boolean o = obj.StartRecording();
		// Returning 1 tells Lua that one boolean result was pushed.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int EndRecording(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BaseAudioRecordLua");
		// The int result is pushed back to Lua as a number.
		System.Int32 o = obj.EndRecording();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int EndRecordingMaxTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BaseAudioRecordLua");
		obj.EndRecordingMaxTime();
		// Returns 0 because the call produces no Lua result.
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UpVolume(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BaseAudioRecordLua obj = (BaseAudioRecordLua)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BaseAudioRecordLua");
		obj.UpVolume();
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not Unity objects become null, so two such values compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object equality treats a destroyed object as equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
