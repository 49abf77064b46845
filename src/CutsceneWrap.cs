/*
 * Exposes the Unity Cutscene component to Lua scripts through LuaInterface by turning each Lua
 * call into a direct C# call on a Cutscene. Register builds a method table and a field table that
 * name the Lua-visible members and hands both to LuaScriptMgr.RegisterLib. Each callback reads its
 * arguments from the Lua stack, converts them to C# types, calls the matching Cutscene member and
 * pushes any result. It returns how many values it pushed: 1 for getters and value-returning
 * calls, 0 otherwise. Instance field accessors find their object through GetFieldOwner and
 * instance method wrappers through GetCallTarget, both reading stack slot 1. Static members ignore
 * slot 1 as an owner, and the static methods read their arguments starting there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;

public class CutsceneWrap
{
	/// <summary>
	/// Built once when the class is first used; GetClassType pushes this same Type object on every
	/// call.
	/// </summary>
	private static Type classType = typeof(Cutscene);

	/// <summary>
	/// Must run against a live Lua state before any script touches Cutscene. The string in each
	/// entry is the name Lua code sees, so renaming one changes the script API even if the C#
	/// callback stays the same.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// The "New" entry maps to a callback that always raises an error, so scripts cannot create
		// a Cutscene this way. "__eq" is the Lua metamethod name for ==, and its entry points at
		// Lua_Eq.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("Awake", new LuaCSFunction(Awake)),
			new LuaMethod("Start", new LuaCSFunction(Start)),
			new LuaMethod("DisableAllOverrideCameras", new LuaCSFunction(DisableAllOverrideCameras)),
			new LuaMethod("SetOverrideCameraState", new LuaCSFunction(SetOverrideCameraState)),
			new LuaMethod("FixUpdateMode", new LuaCSFunction(FixUpdateMode)),
			new LuaMethod("Update", new LuaCSFunction(Update)),
			new LuaMethod("UpdateCutscene", new LuaCSFunction(UpdateCutscene)),
			new LuaMethod("SetDirectVarValue", new LuaCSFunction(SetDirectVarValue)),
			new LuaMethod("GetPropertyOrField", new LuaCSFunction(GetPropertyOrField)),
			new LuaMethod("SetPropertyOrField", new LuaCSFunction(SetPropertyOrField)),
			new LuaMethod("GetIndexedMethod", new LuaCSFunction(GetIndexedMethod)),
			new LuaMethod("Play", new LuaCSFunction(Play)),
			new LuaMethod("Continue", new LuaCSFunction(Continue)),
			new LuaMethod("Stop", new LuaCSFunction(Stop)),
			new LuaMethod("Rewind", new LuaCSFunction(Rewind)),
			new LuaMethod("SpeedUp", new LuaCSFunction(SpeedUp)),
			new LuaMethod("ResetSpeed", new LuaCSFunction(ResetSpeed)),
			new LuaMethod("ResetToBeginning", new LuaCSFunction(ResetToBeginning)),
			new LuaMethod("GetTotalTime", new LuaCSFunction(GetTotalTime)),
			new LuaMethod("GetCurrentCurveClips", new LuaCSFunction(GetCurrentCurveClips)),
			new LuaMethod("GetCurrentEvents", new LuaCSFunction(GetCurrentEvents)),
			new LuaMethod("GetCurrentCutsceneEvents", new LuaCSFunction(GetCurrentCutsceneEvents)),
			new LuaMethod("AddCurveClip", new LuaCSFunction(AddCurveClip)),
			new LuaMethod("InsertCurveClip", new LuaCSFunction(InsertCurveClip)),
			new LuaMethod("RemoveCurveClip", new LuaCSFunction(RemoveCurveClip)),
			new LuaMethod("AddEvent", new LuaCSFunction(AddEvent)),
			new LuaMethod("DeleteEvent", new LuaCSFunction(DeleteEvent)),
			new LuaMethod("SetActiveCamera", new LuaCSFunction(SetActiveCamera)),
			new LuaMethod("IsInArray", new LuaCSFunction(IsInArray)),
			new LuaMethod("FormatTime", new LuaCSFunction(FormatTime)),
			new LuaMethod("Find", new LuaCSFunction(Find)),
			new LuaMethod("Main", new LuaCSFunction(Main)),
			new LuaMethod("New", new LuaCSFunction(_CreateCutscene)),
			new LuaMethod("GetClassType", new LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(Lua_Eq)),
		};

		// Every entry pairs a getter with a setter, so each listed member is both readable and
		// writable from Lua. The last five entries wrap static Cutscene members, so their
		// accessors ignore the object being indexed.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("cutsceneName", new LuaCSFunction(get_cutsceneName), new LuaCSFunction(set_cutsceneName)),
			new LuaField("playOnStart", new LuaCSFunction(get_playOnStart), new LuaCSFunction(set_playOnStart)),
			new LuaField("loop", new LuaCSFunction(get_loop), new LuaCSFunction(set_loop)),
			new LuaField("loopCount", new LuaCSFunction(get_loopCount), new LuaCSFunction(set_loopCount)),
			new LuaField("resetOnStop", new LuaCSFunction(get_resetOnStop), new LuaCSFunction(set_resetOnStop)),
			new LuaField("resetPlayCountOnStop", new LuaCSFunction(get_resetPlayCountOnStop), new LuaCSFunction(set_resetPlayCountOnStop)),
			new LuaField("curves", new LuaCSFunction(get_curves), new LuaCSFunction(set_curves)),
			new LuaField("events", new LuaCSFunction(get_events), new LuaCSFunction(set_events)),
			new LuaField("cutsceneEvents", new LuaCSFunction(get_cutsceneEvents), new LuaCSFunction(set_cutsceneEvents)),
			new LuaField("offsetTime", new LuaCSFunction(get_offsetTime), new LuaCSFunction(set_offsetTime)),
			new LuaField("speedMagnification", new LuaCSFunction(get_speedMagnification), new LuaCSFunction(set_speedMagnification)),
			new LuaField("timer", new LuaCSFunction(get_timer), new LuaCSFunction(set_timer)),
			new LuaField("startTime", new LuaCSFunction(get_startTime), new LuaCSFunction(set_startTime)),
			new LuaField("playing", new LuaCSFunction(get_playing), new LuaCSFunction(set_playing)),
			new LuaField("playReverse", new LuaCSFunction(get_playReverse), new LuaCSFunction(set_playReverse)),
			new LuaField("finishedCurves", new LuaCSFunction(get_finishedCurves), new LuaCSFunction(set_finishedCurves)),
			new LuaField("finishedEvents", new LuaCSFunction(get_finishedEvents), new LuaCSFunction(set_finishedEvents)),
			new LuaField("finishedCutsceneEvents", new LuaCSFunction(get_finishedCutsceneEvents), new LuaCSFunction(set_finishedCutsceneEvents)),
			new LuaField("totalPlays", new LuaCSFunction(get_totalPlays), new LuaCSFunction(set_totalPlays)),
			new LuaField("doneStartReset", new LuaCSFunction(get_doneStartReset), new LuaCSFunction(set_doneStartReset)),
			new LuaField("fTotalTime", new LuaCSFunction(get_fTotalTime), new LuaCSFunction(set_fTotalTime)),
			new LuaField("isFinish", new LuaCSFunction(get_isFinish), new LuaCSFunction(set_isFinish)),
			new LuaField("functionNames", new LuaCSFunction(get_functionNames), new LuaCSFunction(set_functionNames)),
			new LuaField("currentStaticClips", new LuaCSFunction(get_currentStaticClips), new LuaCSFunction(set_currentStaticClips)),
			new LuaField("currentValues", new LuaCSFunction(get_currentValues), new LuaCSFunction(set_currentValues)),
			new LuaField("timeIsOverClipValues", new LuaCSFunction(get_timeIsOverClipValues), new LuaCSFunction(set_timeIsOverClipValues)),
			new LuaField("timeIsOverCurrentClip", new LuaCSFunction(get_timeIsOverCurrentClip), new LuaCSFunction(set_timeIsOverCurrentClip)),
		};

		// Registers everything under the Lua name "Cutscene" and passes MonoBehaviour as the
		// parent type along with the Cutscene type.
		LuaScriptMgr.RegisterLib(L, "Cutscene", typeof(Cutscene), methods, fields, typeof(MonoBehaviour));
	}

	// Resolves the cutscene a field accessor works on and raises a Lua error if there is none
	private static Cutscene GetFieldOwner(IntPtr L, string memberName)
	{
		// Field accessors get the indexed object in slot 1. A null result means slot 1 holds no
		// Cutscene, and the branches below report this differently depending on what slot 1
		// actually holds.
		Cutscene cutscene = (Cutscene)LuaScriptMgr.GetLuaObject(L, 1);

		if (cutscene == null)
		{
			// The Lua type of slot 1 decides which error text the script sees.
			LuaTypes luaType = LuaDLL.lua_type(L, 1);

			if (luaType == LuaTypes.LUA_TTABLE)
			{
				// A table in slot 1 means the member lookup reached this accessor on a plain Lua
				// table. luaL_error never returns normally, so execution does not reach the return
				// below through either branch.
				LuaDLL.luaL_error(L, "unknown member name " + memberName);
			}
			else
			{
				// Any other non-Cutscene value, typically nil, gets a nil-index style message that
				// names the member.
				LuaDLL.luaL_error(L, "attempt to index " + memberName + " on a nil value");
			}
		}
		return cutscene;
	}

	// Resolves the cutscene a method call works on
	private static Cutscene GetCallTarget(IntPtr L)
	{
		// Slot 1 is the self argument of a colon call such as cs:Play(). The type name "Cutscene"
		// is passed to the lookup along with the slot.
		return (Cutscene)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Cutscene");
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateCutscene(IntPtr L)
	{
		// Cutscene is a MonoBehaviour, and Unity creates those by adding components, so a Lua-side
		// constructor is refused with an error.
		LuaDLL.luaL_error(L, "Cutscene class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the Type object cached in classType, not a fresh typeof call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cutsceneName(IntPtr L)
	{
		// Every instance getter follows this shape: resolve the owner, push the current field
		// value, and return 1 so Lua receives exactly one result.
		Cutscene cutscene = GetFieldOwner(L, "cutsceneName");
		LuaScriptMgr.Push(L, cutscene.cutsceneName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_playOnStart(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playOnStart");
		LuaScriptMgr.Push(L, cutscene.playOnStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_loop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "loop");
		LuaScriptMgr.Push(L, cutscene.loop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_loopCount(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "loopCount");
		LuaScriptMgr.Push(L, cutscene.loopCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_resetOnStop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "resetOnStop");
		LuaScriptMgr.Push(L, cutscene.resetOnStop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_resetPlayCountOnStop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "resetPlayCountOnStop");
		LuaScriptMgr.Push(L, cutscene.resetPlayCountOnStop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_curves(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "curves");
		// Array fields go through PushArray. The List fields further down go through PushObject
		// instead.
		LuaScriptMgr.PushArray(L, cutscene.curves);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_events(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "events");
		LuaScriptMgr.PushArray(L, cutscene.events);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cutsceneEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "cutsceneEvents");
		LuaScriptMgr.PushArray(L, cutscene.cutsceneEvents);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_offsetTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "offsetTime");
		LuaScriptMgr.Push(L, cutscene.offsetTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_speedMagnification(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "speedMagnification");
		LuaScriptMgr.Push(L, cutscene.speedMagnification);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_timer(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "timer");
		LuaScriptMgr.Push(L, cutscene.timer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_startTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "startTime");
		LuaScriptMgr.Push(L, cutscene.startTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_playing(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playing");
		LuaScriptMgr.Push(L, cutscene.playing);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_playReverse(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playReverse");
		LuaScriptMgr.Push(L, cutscene.playReverse);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_finishedCurves(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedCurves");
		// The list is pushed as a .NET object with PushObject, unlike the array fields, which use
		// PushArray.
		LuaScriptMgr.PushObject(L, cutscene.finishedCurves);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_finishedEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedEvents");
		LuaScriptMgr.PushObject(L, cutscene.finishedEvents);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_finishedCutsceneEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedCutsceneEvents");
		LuaScriptMgr.PushObject(L, cutscene.finishedCutsceneEvents);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_totalPlays(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "totalPlays");
		LuaScriptMgr.Push(L, cutscene.totalPlays);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_doneStartReset(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "doneStartReset");
		LuaScriptMgr.Push(L, cutscene.doneStartReset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fTotalTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "fTotalTime");
		LuaScriptMgr.Push(L, cutscene.fTotalTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isFinish(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "isFinish");
		LuaScriptMgr.Push(L, cutscene.isFinish);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_functionNames(IntPtr L)
	{
		// Static field, so no owner is resolved and whatever is in slot 1 is not checked. Every
		// cutscene reads the same value.
		LuaScriptMgr.PushObject(L, Cutscene.functionNames);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_currentStaticClips(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Cutscene.currentStaticClips);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_currentValues(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Cutscene.currentValues);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_timeIsOverClipValues(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Cutscene.timeIsOverClipValues);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_timeIsOverCurrentClip(IntPtr L)
	{
		// Static bool, pushed directly with no owner lookup.
		LuaScriptMgr.Push(L, Cutscene.timeIsOverCurrentClip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cutsceneName(IntPtr L)
	{
		// On a field set the stack holds the object, the key and the new value, so every setter
		// reads the new value from slot 3 and returns 0 results.
		Cutscene cutscene = GetFieldOwner(L, "cutsceneName");
		cutscene.cutsceneName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_playOnStart(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playOnStart");
		cutscene.playOnStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_loop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "loop");
		cutscene.loop = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_loopCount(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "loopCount");
		// The Lua number is cast to int, which truncates toward zero: 2.9 becomes 2 and -1.5
		// becomes -1.
		cutscene.loopCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_resetOnStop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "resetOnStop");
		cutscene.resetOnStop = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_resetPlayCountOnStop(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "resetPlayCountOnStop");
		cutscene.resetPlayCountOnStop = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_curves(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "curves");
		// The whole curves array is replaced by the array converted from slot 3; there is no
		// element-by-element edit.
		cutscene.curves = LuaScriptMgr.GetArrayObject<CurveClip>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_events(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "events");
		cutscene.events = LuaScriptMgr.GetArrayObject<EventClip>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cutsceneEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "cutsceneEvents");
		cutscene.cutsceneEvents = LuaScriptMgr.GetArrayObject<CutsceneEventClip>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_offsetTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "offsetTime");
		// Lua numbers arrive as double and are narrowed to float here and in the other float
		// setters, so very precise values lose digits.
		cutscene.offsetTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_speedMagnification(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "speedMagnification");
		cutscene.speedMagnification = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_timer(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "timer");
		cutscene.timer = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_startTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "startTime");
		cutscene.startTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_playing(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playing");
		cutscene.playing = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_playReverse(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "playReverse");
		cutscene.playReverse = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_finishedCurves(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedCurves");
		// GetNetObject is given the expected List type, and its result is then cast to that type
		// before assignment.
		cutscene.finishedCurves = (List<CurveClip>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<CurveClip>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_finishedEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedEvents");
		cutscene.finishedEvents = (List<EventClip>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventClip>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_finishedCutsceneEvents(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "finishedCutsceneEvents");
		cutscene.finishedCutsceneEvents = (List<CutsceneEventClip>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<CutsceneEventClip>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_totalPlays(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "totalPlays");
		// Same truncation as loopCount: a Lua value of 3.7 stores 3 plays.
		cutscene.totalPlays = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_doneStartReset(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "doneStartReset");
		cutscene.doneStartReset = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fTotalTime(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "fTotalTime");
		cutscene.fTotalTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isFinish(IntPtr L)
	{
		Cutscene cutscene = GetFieldOwner(L, "isFinish");
		cutscene.isFinish = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_functionNames(IntPtr L)
	{
		// Assigning a static field changes the value every Cutscene reads, not just one instance.
		// Slot 1 is not used as an owner.
		Cutscene.functionNames = (List<string>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<string>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_currentStaticClips(IntPtr L)
	{
		Cutscene.currentStaticClips = (List<CurveClip>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<CurveClip>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_currentValues(IntPtr L)
	{
		Cutscene.currentValues = (List<float>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<float>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_timeIsOverClipValues(IntPtr L)
	{
		Cutscene.timeIsOverClipValues = (List<bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<bool>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_timeIsOverCurrentClip(IntPtr L)
	{
		// Static flag shared by all cutscenes; the new value comes from slot 3 as in the instance
		// setters.
		Cutscene.timeIsOverCurrentClip = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Awake(IntPtr L)
	{
		// The count includes self, so 1 means cs:Awake() with no extra arguments. CheckArgsCount
		// is called before GetCallTarget reads the stack.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).Awake();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).Start();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisableAllOverrideCameras(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).DisableAllOverrideCameras();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOverrideCameraState(IntPtr L)
	{
		// Three slots: self, the curve clip in slot 2 and the bool state in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Cutscene cutscene = GetCallTarget(L);
		CurveClip overrideCamCurveClip = (CurveClip)LuaScriptMgr.GetNetObject(L, 2, typeof(CurveClip));
		bool state = LuaScriptMgr.GetBoolean(L, 3);
		cutscene.SetOverrideCameraState(overrideCamCurveClip, state);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FixUpdateMode(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).FixUpdateMode();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Update(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateCutscene(IntPtr L)
	{
		// Self plus three arguments: the elapsed time in slot 2 and the two bool flags in slots 3
		// and 4, passed in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		Cutscene cutscene = GetCallTarget(L);
		float timePassed = (float)LuaScriptMgr.GetNumber(L, 2);
		bool normal = LuaScriptMgr.GetBoolean(L, 3);
		bool reverse = LuaScriptMgr.GetBoolean(L, 4);
		cutscene.UpdateCutscene(timePassed, normal, reverse);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetDirectVarValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		Cutscene cutscene = GetCallTarget(L);
		CurveClip curveClip = (CurveClip)LuaScriptMgr.GetNetObject(L, 2, typeof(CurveClip));
		// GetVarObject accepts any Lua value, so the target instance can be of any type. The float
		// in slot 4 is narrowed from the Lua number.
		object instance = LuaScriptMgr.GetVarObject(L, 3);
		float value = (float)LuaScriptMgr.GetNumber(L, 4);
		bool result = cutscene.SetDirectVarValue(curveClip, instance, value);
		// The bool returned by SetDirectVarValue is pushed as this call's single result.
		LuaScriptMgr.Push(L, result);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPropertyOrField(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Cutscene cutscene = GetCallTarget(L);
		// The instance in slot 2 can be of any type, and the member name in slot 3 is read as a
		// Lua string.
		object instance = LuaScriptMgr.GetVarObject(L, 2);
		string propertyName = LuaScriptMgr.GetLuaString(L, 3);
		object result = cutscene.GetPropertyOrField(instance, propertyName);
		// PushVarObject is used because the member's type is not known here, so the value's
		// runtime type picks how it reaches Lua.
		LuaScriptMgr.PushVarObject(L, result);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPropertyOrField(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		Cutscene cutscene = GetCallTarget(L);
		object instance = LuaScriptMgr.GetVarObject(L, 2);
		string propertyName = LuaScriptMgr.GetLuaString(L, 3);
		object value = LuaScriptMgr.GetVarObject(L, 4);
		// The value in slot 4 is read with GetVarObject and passed through unconverted.
		// Cutscene.SetPropertyOrField receives it as a plain object, and this call pushes nothing
		// back.
		cutscene.SetPropertyOrField(instance, propertyName, value);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetIndexedMethod(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		Cutscene cutscene = GetCallTarget(L);
		object instance = LuaScriptMgr.GetVarObject(L, 2);
		string propertyName = LuaScriptMgr.GetLuaString(L, 3);
		// The Lua number for the index count is truncated to int before the lookup.
		int indexCount = (int)LuaScriptMgr.GetNumber(L, 4);
		MethodInfo method = cutscene.GetIndexedMethod(instance, propertyName, indexCount);
		// The MethodInfo found by the lookup is pushed as a .NET object, so scripts get a
		// reflection handle, not a callable Lua function.
		LuaScriptMgr.PushObject(L, method);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes no arguments besides self. Play, Stop, Rewind, ResetSpeed and ResetToBeginning
		// below all follow this same pattern.
		GetCallTarget(L).Play();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Continue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		// The timer value Continue resumes from comes in slot 2, narrowed to float.
		float curTimer = (float)LuaScriptMgr.GetNumber(L, 2);
		cutscene.Continue(curTimer);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Stop(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).Stop();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Rewind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).Rewind();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SpeedUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Cutscene cutscene = GetCallTarget(L);
		// Slot 2 is passed as the time in seconds and slot 3 as the new magnification, in that
		// order.
		float timeInSeconds = (float)LuaScriptMgr.GetNumber(L, 2);
		float newMagnification = (float)LuaScriptMgr.GetNumber(L, 3);
		cutscene.SpeedUp(timeInSeconds, newMagnification);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).ResetSpeed();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetToBeginning(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GetCallTarget(L).ResetToBeginning();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTotalTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetTotalTime's float becomes the single value returned to Lua.
		float totalTime = GetCallTarget(L).GetTotalTime();
		LuaScriptMgr.Push(L, totalTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurrentCurveClips(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		// The query time in slot 2 is passed to GetCurrentCurveClips, and the list it returns is
		// pushed as one .NET object. GetCurrentEvents and GetCurrentCutsceneEvents below do the
		// same.
		float time = (float)LuaScriptMgr.GetNumber(L, 2);
		List<CurveClip> list = cutscene.GetCurrentCurveClips(time);
		LuaScriptMgr.PushObject(L, list);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurrentEvents(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		float time = (float)LuaScriptMgr.GetNumber(L, 2);
		List<EventClip> list = cutscene.GetCurrentEvents(time);
		LuaScriptMgr.PushObject(L, list);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurrentCutsceneEvents(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		float time = (float)LuaScriptMgr.GetNumber(L, 2);
		List<CutsceneEventClip> list = cutscene.GetCurrentCutsceneEvents(time);
		LuaScriptMgr.PushObject(L, list);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddCurveClip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		// The index is truncated from the Lua number, and the CurveClip that AddCurveClip returns
		// is pushed back so the script can configure it.
		int index = (int)LuaScriptMgr.GetNumber(L, 2);
		CurveClip newCurveClip = cutscene.AddCurveClip(index);
		LuaScriptMgr.PushObject(L, newCurveClip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InsertCurveClip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Cutscene cutscene = GetCallTarget(L);
		int index = (int)LuaScriptMgr.GetNumber(L, 2);
		// Slot 2 is the index and slot 3 the existing clip. The clip that InsertCurveClip returns
		// is what Lua receives.
		CurveClip curveClip = (CurveClip)LuaScriptMgr.GetNetObject(L, 3, typeof(CurveClip));
		CurveClip newCurveClip = cutscene.InsertCurveClip(index, curveClip);
		LuaScriptMgr.PushObject(L, newCurveClip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveCurveClip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		// The clip to remove is read as a CurveClip, and nothing is returned to Lua.
		CurveClip curveClip = (CurveClip)LuaScriptMgr.GetNetObject(L, 2, typeof(CurveClip));
		cutscene.RemoveCurveClip(curveClip);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		EventClip eventClip = (EventClip)LuaScriptMgr.GetNetObject(L, 2, typeof(EventClip));
		// The EventClip that AddEvent returns is pushed back to Lua, not the argument that was
		// passed in.
		EventClip newEventClip = cutscene.AddEvent(eventClip);
		LuaScriptMgr.PushObject(L, newEventClip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Cutscene cutscene = GetCallTarget(L);
		EventClip eventClip = (EventClip)LuaScriptMgr.GetNetObject(L, 2, typeof(EventClip));
		cutscene.DeleteEvent(eventClip);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetActiveCamera(IntPtr L)
	{
		// Static method, so slot 1 is the camera itself rather than a self argument. Scripts call
		// it as Cutscene.SetActiveCamera(cam), with a dot.
		LuaScriptMgr.CheckArgsCount(L, 1);
		Camera cam = (Camera)LuaScriptMgr.GetUnityObject(L, 1, typeof(Camera));
		Cutscene.SetActiveCamera(cam);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsInArray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Static method: both operands start at slot 1 and are read as plain objects, so any pair
		// of Lua values can be passed on to Cutscene.IsInArray.
		object obj = LuaScriptMgr.GetVarObject(L, 1);
		object arr = LuaScriptMgr.GetVarObject(L, 2);
		bool result = Cutscene.IsInArray(obj, arr);
		LuaScriptMgr.Push(L, result);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FormatTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Static method: the time is in slot 1, and the string from Cutscene.FormatTime is pushed
		// back.
		float time = (float)LuaScriptMgr.GetNumber(L, 1);
		string result = Cutscene.FormatTime(time);
		LuaScriptMgr.Push(L, result);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Find(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Static lookup by name: slot 1 holds the name string, and whatever Cutscene.Find returns
		// is pushed as the single result.
		string cutsceneName = LuaScriptMgr.GetLuaString(L, 1);
		Cutscene cutscene = Cutscene.Find(cutsceneName);
		LuaScriptMgr.Push(L, cutscene);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Main(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Instance method with self only, like Play.
		GetCallTarget(L).Main();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands of == arrive in slots 1 and 2. The `as` conversion turns anything that is
		// not a UnityEngine.Object into null instead of raising an error.
		UnityEngine.Object first = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object second = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, so this uses Unity's equality rules, not a plain
		// reference comparison of the Lua values.
		bool equal = first == second;
		LuaScriptMgr.Push(L, equal);
		return 1;
	}
}
