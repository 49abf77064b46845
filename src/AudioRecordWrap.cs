/*
 * Exposes AudioRecord's static members to Lua scripts through LuaInterface. Register builds one
 * table of callable functions and one of property accessors, and hands both to LuaScriptMgr under
 * the global name AudioRecord. Each callback reads its arguments from the Lua stack, forwards them
 * to the matching static member of AudioRecord, pushes any result back, and returns how many
 * values it pushed. All recording state is held in AudioRecord's static fields, so every script
 * sees the same values.
 */
using System;
using LuaInterface;

public class AudioRecordWrap
{
	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(AudioRecord);

	public static void Register(IntPtr L)
	{
		// These strings are the keys Lua code calls; New maps to the constructor wrapper and the
		// rest map to static calls.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("StartRecording", StartRecording),
			new LuaMethod("EndRecording", EndRecording),
			new LuaMethod("GetData", GetData),
			new LuaMethod("GetAudioClip", GetAudioClip),
			new LuaMethod("RecordDataZlib", RecordDataZlib),
			new LuaMethod("GetDataZlib", GetDataZlib),
			new LuaMethod("GetAudioClipZlib", GetAudioClipZlib),
			new LuaMethod("New", _CreateAudioRecord),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter and a setter callback, so reading or assigning one of these
		// names in Lua reads or writes the static field of AudioRecord directly.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("clip", get_clip, set_clip),
			new LuaField("recordData", get_recordData, set_recordData),
			new LuaField("recordDataZlib", get_recordDataZlib, set_recordDataZlib),
			new LuaField("audioLength", get_audioLength, set_audioLength),
			new LuaField("SamplingRate", get_SamplingRate, set_SamplingRate),
			new LuaField("MaxTime", get_MaxTime, set_MaxTime),
		};

		// The last argument registers object as the base type of the library.
		LuaScriptMgr.RegisterLib(L, "AudioRecord", typeof(AudioRecord), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets ahead-of-time compiled runtimes hand this static method to native Lua as
	/// a callback; every wrapper here carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateAudioRecord(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only the argument-free constructor is exposed; a call such as AudioRecord.New(1) has
		// count 1 and raises a Lua error instead.
		if (count == 0)
		{
			AudioRecord obj = new AudioRecord();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AudioRecord.New");
			return 0;
		}
	}

	/// <summary>
	/// Push the type into lua stack
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clip(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioRecord.clip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_recordData(IntPtr L)
	{
		LuaScriptMgr.PushArray(L, AudioRecord.recordData);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_recordDataZlib(IntPtr L)
	{
		LuaScriptMgr.PushArray(L, AudioRecord.recordDataZlib);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_audioLength(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioRecord.audioLength);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SamplingRate(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioRecord.SamplingRate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxTime(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioRecord.MaxTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clip(IntPtr L)
	{
		// The setters read the assigned value from stack index 3, not from index 1 or 2.
		AudioRecord.clip = (UnityEngine.AudioClip)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.AudioClip));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_recordData(IntPtr L)
	{
		AudioRecord.recordData = LuaScriptMgr.GetArrayNumber<byte>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_recordDataZlib(IntPtr L)
	{
		AudioRecord.recordDataZlib = LuaScriptMgr.GetArrayNumber<byte>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_audioLength(IntPtr L)
	{
		// The Lua number arrives as a double and the cast truncates toward zero, so 12.9 is stored
		// as 12 and -1.5 as -1; the setters for SamplingRate and MaxTime behave the same way.
		AudioRecord.audioLength = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SamplingRate(IntPtr L)
	{
		AudioRecord.SamplingRate = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MaxTime(IntPtr L)
	{
		AudioRecord.MaxTime = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartRecording(IntPtr L)
	{
		// CheckArgsCount requires exactly zero arguments, so this must be called with dot syntax;
		// AudioRecord:StartRecording() passes the table as an argument and fails the check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = AudioRecord.StartRecording();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndRecording(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = AudioRecord.EndRecording();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The clip is read from index 1, which again requires dot syntax, as in
		// AudioRecord.GetData(clip).
		UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.AudioClip));
		byte[] o = AudioRecord.GetData(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAudioClip(IntPtr L)
	{
		// Arguments map by position: a string, two numbers truncated to int, then a byte array at
		// index 4, in the order that AudioRecord.GetAudioClip takes them.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		byte[] arg3 = LuaScriptMgr.GetArrayNumber<byte>(L, 4);
		UnityEngine.AudioClip o = AudioRecord.GetAudioClip(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RecordDataZlib(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no input; the byte array that AudioRecord.RecordDataZlib returns is pushed as a
		// Lua array.
		byte[] o = AudioRecord.RecordDataZlib();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDataZlib(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.AudioClip));
		byte[] o = AudioRecord.GetDataZlib(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAudioClipZlib(IntPtr L)
	{
		// Mirrors GetAudioClip argument for argument but calls the Zlib variant, so a change to
		// one signature means both checks and conversions must change together.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		byte[] arg3 = LuaScriptMgr.GetArrayNumber<byte>(L, 4);
		UnityEngine.AudioClip o = AudioRecord.GetAudioClipZlib(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
