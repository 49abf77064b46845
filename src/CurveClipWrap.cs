/*
 * Exposes the CurveClip class to Lua scripts through the LuaInterface binding layer. Register must
 * run on a Lua state first: it hands RegisterLib a table of eight callable methods and twenty-four
 * fields, each field with a getter and a setter. After that, Lua indexing of a CurveClip reaches
 * the matching static get_ or set_ callback, and method calls reach the callbacks in the lower
 * half. Every callback follows the Lua C-function protocol: arguments sit on the Lua stack
 * starting at slot 1, and the returned int is the number of results pushed back. The only shared
 * state is the cached classType field, read by GetClassType.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Apart from the empty constructor, every member is static, and Lua reaches them only through the
/// delegates passed to RegisterLib in Register.
/// </summary>
public class CurveClipWrap
{
	public CurveClipWrap()
    {
	}

	/// <summary>
	/// Evaluated once when the wrapper type initialises, so each GetClassType call pushes the same
	/// Type instance rather than looking it up again.
	/// </summary>
	static Type classType = typeof(CurveClip);

	/// <summary>
	/// Must be called on a given Lua state before any script there touches CurveClip, because
	/// nothing else in this class publishes the callbacks. Each LuaMethod pairs the name Lua sees
	/// with a static callback. The Lua name "New" maps to _CreateCurveClip, while the other seven
	/// names match the CurveClip members they forward to.
	/// </summary>
	public static void Register(IntPtr L)
    {
		LuaMethod[] regs = new LuaMethod[]
        {
			new LuaMethod("bindCallback", bindCallback),
			new LuaMethod("Init", Init),
			new LuaMethod("GetValue", GetValue),
			new LuaMethod("SetCustomProperty", SetCustomProperty),
			new LuaMethod("GetCustomProperty", GetCustomProperty),
			new LuaMethod("ClearCustomProperties", ClearCustomProperties),
			new LuaMethod("New", _CreateCurveClip),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry binds a member name to a getter and a setter. All twenty-four entries supply
		// both, so every listed member is readable and writable from Lua. A name missing from this
		// table gets no callback, and indexing it from Lua takes the binding's unknown-member path
		// instead.
		LuaField[] fields = new LuaField[]
        {
			new LuaField("name", get_name, set_name),
			new LuaField("target", get_target, set_target),
			new LuaField("extraTargets", get_extraTargets, set_extraTargets),
			new LuaField("targetComponent", get_targetComponent, set_targetComponent),
			new LuaField("targetAction", get_targetAction, set_targetAction),
			new LuaField("activeCamera", get_activeCamera, set_activeCamera),
			new LuaField("startTime", get_startTime, set_startTime),
			new LuaField("length", get_length, set_length),
			new LuaField("smoothKeys", get_smoothKeys, set_smoothKeys),
			new LuaField("updateEvent", get_updateEvent, set_updateEvent),
			new LuaField("expression", get_expression, set_expression),
			new LuaField("lastValue", get_lastValue, set_lastValue),
			new LuaField("usePreValue", get_usePreValue, set_usePreValue),
			new LuaField("preValue", get_preValue, set_preValue),
			new LuaField("usePostValue", get_usePostValue, set_usePostValue),
			new LuaField("postValue", get_postValue, set_postValue),
			new LuaField("activeCalculateOnly", get_activeCalculateOnly, set_activeCalculateOnly),
			new LuaField("updateMode", get_updateMode, set_updateMode),
			new LuaField("colorIndex", get_colorIndex, set_colorIndex),
			new LuaField("ignoreTarget", get_ignoreTarget, set_ignoreTarget),
			new LuaField("callback", get_callback, set_callback),
			new LuaField("customProperties", get_customProperties, set_customProperties),
			new LuaField("animCurve", get_animCurve, set_animCurve),
			new LuaField("loopClip", get_loopClip, set_loopClip),
		};

		// Publishes the method and field tables under the Lua name "CurveClip" for the CurveClip
		// type, with typeof(object) given as its base type.
		LuaScriptMgr.RegisterLib(L, "CurveClip", typeof(CurveClip), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute marks this static method as a callback that native Lua code can invoke
	/// directly, which ahead-of-time compiled Unity builds require for delegates passed into native
	/// code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCurveClip(IntPtr L)
	{
		// For a freshly invoked C function, the stack holds exactly the call's arguments, so the
		// top index equals the argument count: CurveClip.New() gives 0, and CurveClip.New(nil)
		// gives 1.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			// The zero-argument case is the only one that constructs an instance; the new
			// CurveClip is pushed as a Lua-side object and the 1 reports one result.
			CurveClip obj = new CurveClip();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// Any non-zero count lands here, including a single explicit nil, and the binding
			// raises a Lua error carrying this message.
			LuaDLL.luaL_error(L, "invalid arguments to method: CurveClip.New");
		}

		// Returning 0 tells Lua that no results were pushed.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
    {
		// Pushes the cached System.Type for CurveClip; the 1 reports that single result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_name(IntPtr L)
    {
		// Getters receive the indexed object in slot 1 and the member name in slot 2, as Lua's
		// index metamethod passes them. GetLuaObject turns slot 1 back into the managed instance,
		// and the cast expects it to be a CurveClip.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CurveClip obj = (CurveClip)o;

		if (obj == null)
        {
			// When no instance is found, the Lua type of slot 1 picks the message: a table means
			// the lookup reached a plain Lua table, and anything else is reported as indexing a
			// nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name name");
            else
                LuaDLL.luaL_error(L, "attempt to index name on a nil value");
		}
        // The string field is pushed as a Lua string, or as nil when it is null; the 1 reports one
        // result.
        LuaScriptMgr.Push(L, obj.name);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_target(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name target");
            else
                LuaDLL.luaL_error(L, "attempt to index target on a nil value");
        }
        // The GameObject reference is pushed through the general Push overload, so the binding
        // decides how to represent it on the Lua side.
        LuaScriptMgr.Push(L, obj.target);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_extraTargets(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name extraTargets");
            else
                LuaDLL.luaL_error(L, "attempt to index extraTargets on a nil value");
        }
        // extraTargets is an array, so PushArray is used instead of Push; set_extraTargets reads
        // it back with GetArrayObject<GameObject>.
        LuaScriptMgr.PushArray(L, obj.extraTargets);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_targetComponent(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name targetComponent");
            else
                LuaDLL.luaL_error(L, "attempt to index targetComponent on a nil value");
        }
        // targetComponent is typed as the base Component, so whatever concrete component is stored
        // is pushed as that object.
        LuaScriptMgr.Push(L, obj.targetComponent);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_targetAction(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name targetAction");
            else
                LuaDLL.luaL_error(L, "attempt to index targetAction on a nil value");
        }
        LuaScriptMgr.Push(L, obj.targetAction);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_activeCamera(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name activeCamera");
            else
                LuaDLL.luaL_error(L, "attempt to index activeCamera on a nil value");
        }
        LuaScriptMgr.Push(L, obj.activeCamera);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_startTime(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name startTime");
            else
                LuaDLL.luaL_error(L, "attempt to index startTime on a nil value");
        }
        // The float field is pushed as a Lua number, which widens it to double on the Lua side.
        LuaScriptMgr.Push(L, obj.startTime);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_length(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name length");
            else
                LuaDLL.luaL_error(L, "attempt to index length on a nil value");
        }
        // Pushed as a float; set_length applies no range check, so this returns whatever length
        // was last stored, including zero or negative values.
        LuaScriptMgr.Push(L, obj.length);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_smoothKeys(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name smoothKeys");
            else
                LuaDLL.luaL_error(L, "attempt to index smoothKeys on a nil value");
        }
        // Booleans arrive in Lua as true or false.
        LuaScriptMgr.Push(L, obj.smoothKeys);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_updateEvent(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name updateEvent");
            else
                LuaDLL.luaL_error(L, "attempt to index updateEvent on a nil value");
        }
        // updateEvent is a string field and travels the same way as name.
        LuaScriptMgr.Push(L, obj.updateEvent);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_expression(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name expression");
            else
                LuaDLL.luaL_error(L, "attempt to index expression on a nil value");
        }
        // expression is returned as the stored string; nothing in this wrapper parses or checks
        // it.
        LuaScriptMgr.Push(L, obj.expression);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_lastValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name lastValue");
            else
                LuaDLL.luaL_error(L, "attempt to index lastValue on a nil value");
        }
        // lastValue is exposed both ways, so Lua can read it and also overwrite it through
        // set_lastValue.
        LuaScriptMgr.Push(L, obj.lastValue);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_usePreValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name usePreValue");
            else
                LuaDLL.luaL_error(L, "attempt to index usePreValue on a nil value");
        }
        // usePreValue and preValue are separate fields with their own getters; this wrapper
        // enforces no link between the flag and the value.
        LuaScriptMgr.Push(L, obj.usePreValue);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_preValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name preValue");
            else
                LuaDLL.luaL_error(L, "attempt to index preValue on a nil value");
        }
        LuaScriptMgr.Push(L, obj.preValue);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_usePostValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name usePostValue");
            else
                LuaDLL.luaL_error(L, "attempt to index usePostValue on a nil value");
        }
        LuaScriptMgr.Push(L, obj.usePostValue);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_postValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name postValue");
            else
                LuaDLL.luaL_error(L, "attempt to index postValue on a nil value");
        }
        LuaScriptMgr.Push(L, obj.postValue);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_activeCalculateOnly(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name activeCalculateOnly");
            else
                LuaDLL.luaL_error(L, "attempt to index activeCalculateOnly on a nil value");
        }
        LuaScriptMgr.Push(L, obj.activeCalculateOnly);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_updateMode(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name updateMode");
            else
                LuaDLL.luaL_error(L, "attempt to index updateMode on a nil value");
        }
        // updateMode is a CutsceneClipUpdateMode enum, pushed through the general Push overload.
        LuaScriptMgr.Push(L, obj.updateMode);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_colorIndex(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name colorIndex");
            else
                LuaDLL.luaL_error(L, "attempt to index colorIndex on a nil value");
        }
        // colorIndex is an int, so Lua receives a whole number here even though set_colorIndex
        // accepts any number.
        LuaScriptMgr.Push(L, obj.colorIndex);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_ignoreTarget(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name ignoreTarget");
            else
                LuaDLL.luaL_error(L, "attempt to index ignoreTarget on a nil value");
        }
        LuaScriptMgr.Push(L, obj.ignoreTarget);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_callback(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name callback");
            else
                LuaDLL.luaL_error(L, "attempt to index callback on a nil value");
        }
        // Pushes whatever delegate is stored, which may be a .NET Action<float> or the closure
        // that set_callback builds around a Lua function.
        LuaScriptMgr.Push(L, obj.callback);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_customProperties(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name customProperties");
            else
                LuaDLL.luaL_error(L, "attempt to index customProperties on a nil value");
        }
        // customProperties is an array of CurveClipCustomProperty and uses PushArray, matching
        // GetArrayObject in set_customProperties.
        LuaScriptMgr.PushArray(L, obj.customProperties);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_animCurve(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name animCurve");
            else
                LuaDLL.luaL_error(L, "attempt to index animCurve on a nil value");
        }
        // AnimationCurve is pushed with PushObject, the same call New uses for fresh CurveClip
        // instances, rather than the Push overloads used for most other fields.
        LuaScriptMgr.PushObject(L, obj.animCurve);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_loopClip(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name loopClip");
            else
                LuaDLL.luaL_error(L, "attempt to index loopClip on a nil value");
        }
        // loopClip is the last of the twenty-four fields and follows the same boolean pattern as
        // smoothKeys.
        LuaScriptMgr.Push(L, obj.loopClip);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_name(IntPtr L)
    {
        // Setters follow Lua's newindex order of object, key and value. The instance sits in slot
        // 1, slot 2 holds the member name and is not read, and the new value sits in slot 3.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name name");
            else
                LuaDLL.luaL_error(L, "attempt to index name on a nil value");
        }
        // GetString reads slot 3 as a string, and the 0 below reports that the assignment pushes
        // no results.
        obj.name = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_target(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name target");
            else
                LuaDLL.luaL_error(L, "attempt to index target on a nil value");
        }
        // GetUnityObject reads slot 3 as a UnityEngine object of the given type, and the cast
        // narrows the result to GameObject.
        obj.target = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_extraTargets(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name extraTargets");
            else
                LuaDLL.luaL_error(L, "attempt to index extraTargets on a nil value");
        }
        // GetArrayObject<GameObject> builds a GameObject array from the Lua value at slot 3, and
        // the assignment replaces the field's array reference instead of merging it with the old
        // contents.
        obj.extraTargets = LuaScriptMgr.GetArrayObject<GameObject>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_targetComponent(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name targetComponent");
            else
                LuaDLL.luaL_error(L, "attempt to index targetComponent on a nil value");
        }
        // Because the requested type is the base Component, any component subtype passes this
        // conversion.
        obj.targetComponent = (Component)LuaScriptMgr.GetUnityObject(L, 3, typeof(Component));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_targetAction(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name targetAction");
            else
                LuaDLL.luaL_error(L, "attempt to index targetAction on a nil value");
        }
        // CutsceneAction is read through GetUnityObject like the other scene references, with
        // typeof(CutsceneAction) as the requested type.
        obj.targetAction = (CutsceneAction)LuaScriptMgr.GetUnityObject(L, 3, typeof(CutsceneAction));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_activeCamera(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name activeCamera");
            else
                LuaDLL.luaL_error(L, "attempt to index activeCamera on a nil value");
        }
        // The camera reference is read the same way, with typeof(Camera) as the requested type.
        obj.activeCamera = (Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(Camera));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_startTime(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name startTime");
            else
                LuaDLL.luaL_error(L, "attempt to index startTime on a nil value");
        }
        // Lua numbers arrive as double, and the cast narrows them to float, so for example 0.1 is
        // stored as the nearest float, 0.100000001.
        obj.startTime = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_length(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name length");
            else
                LuaDLL.luaL_error(L, "attempt to index length on a nil value");
        }
        // The same double-to-float narrowing applies; nothing here rejects zero or negative
        // lengths.
        obj.length = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_smoothKeys(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name smoothKeys");
            else
                LuaDLL.luaL_error(L, "attempt to index smoothKeys on a nil value");
        }
        // GetBoolean reads slot 3 as a boolean.
        obj.smoothKeys = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_updateEvent(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name updateEvent");
            else
                LuaDLL.luaL_error(L, "attempt to index updateEvent on a nil value");
        }
        // The value is read as a string with no check against any list of event names.
        obj.updateEvent = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_expression(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name expression");
            else
                LuaDLL.luaL_error(L, "attempt to index expression on a nil value");
        }
        // The string is stored as given; any meaning it has is up to CurveClip, not to this
        // wrapper.
        obj.expression = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_lastValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name lastValue");
            else
                LuaDLL.luaL_error(L, "attempt to index lastValue on a nil value");
        }
        // Writing lastValue from Lua overwrites the stored value directly, with the same float
        // narrowing as startTime.
        obj.lastValue = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_usePreValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name usePreValue");
            else
                LuaDLL.luaL_error(L, "attempt to index usePreValue on a nil value");
        }
        obj.usePreValue = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_preValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name preValue");
            else
                LuaDLL.luaL_error(L, "attempt to index preValue on a nil value");
        }
        // preValue is stored whether or not usePreValue is set, so Lua can set the two in either
        // order.
        obj.preValue = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_usePostValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name usePostValue");
            else
                LuaDLL.luaL_error(L, "attempt to index usePostValue on a nil value");
        }
        obj.usePostValue = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_postValue(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name postValue");
            else
                LuaDLL.luaL_error(L, "attempt to index postValue on a nil value");
        }
        // postValue mirrors preValue: a narrowed float with no dependency on usePostValue.
        obj.postValue = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_activeCalculateOnly(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name activeCalculateOnly");
            else
                LuaDLL.luaL_error(L, "attempt to index activeCalculateOnly on a nil value");
        }
        obj.activeCalculateOnly = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_updateMode(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name updateMode");
            else
                LuaDLL.luaL_error(L, "attempt to index updateMode on a nil value");
        }
        // GetNetObject fetches slot 3 as a boxed .NET object of the enum type, and the cast
        // unboxes it to CutsceneClipUpdateMode.
        obj.updateMode = (CutsceneClipUpdateMode)LuaScriptMgr.GetNetObject(L, 3, typeof(CutsceneClipUpdateMode));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_colorIndex(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name colorIndex");
            else
                LuaDLL.luaL_error(L, "attempt to index colorIndex on a nil value");
        }
        // The (int) cast truncates toward zero, so 2.9 becomes 2 and -1.5 becomes -1.
        obj.colorIndex = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_ignoreTarget(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name ignoreTarget");
            else
                LuaDLL.luaL_error(L, "attempt to index ignoreTarget on a nil value");
        }
        obj.ignoreTarget = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_callback(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name callback");
            else
                LuaDLL.luaL_error(L, "attempt to index callback on a nil value");
        }
        // The Lua type of the assigned value decides between two paths: a raw Lua function gets
        // wrapped in a managed closure, and anything else is treated as an existing .NET delegate.
        LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            // This path covers everything except a Lua function, including nil and an
            // Action<float> previously read out through get_callback.
            obj.callback = (Action<float>)LuaScriptMgr.GetNetObject(L, 3, typeof(Action<float>));
        }
        else
        {
            // Converts the Lua function at slot 3 into a managed handle that the closure below
            // keeps alive for as long as the callback field refers to it.
            LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
            // The closure captures both func and the state L, and runs each time CurveClip invokes
            // callback with a float.
            obj.callback = (param0) =>
            {
                // BeginPCall prepares the call and returns the stack top, which EndPCall uses
                // later to restore the stack.
                int top = func.BeginPCall();
                 // The float passed by CurveClip becomes the single argument to the Lua function.
                 LuaScriptMgr.Push(L, param0);
                // The 1 matches the one value pushed just above; the function runs as a protected
                // call.
                func.PCall(top, 1);
                // Restoring the stack to top discards any values left by the call, so repeated
                // callbacks do not grow the Lua stack.
                func.EndPCall(top);
            };
        }
        // Either path only stores the delegate; nothing is invoked during the assignment itself.
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_customProperties(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name customProperties");
            else
                LuaDLL.luaL_error(L, "attempt to index customProperties on a nil value");
        }
        // The whole CurveClipCustomProperty array is replaced by the one built from slot 3.
        obj.customProperties = LuaScriptMgr.GetArrayObject<CurveClipCustomProperty>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_animCurve(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name animCurve");
            else
                LuaDLL.luaL_error(L, "attempt to index animCurve on a nil value");
        }
        // AnimationCurve does not derive from UnityEngine.Object, so it is read with GetNetObject
        // instead of GetUnityObject.
        obj.animCurve = (AnimationCurve)LuaScriptMgr.GetNetObject(L, 3, typeof(AnimationCurve));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_loopClip(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        CurveClip obj = (CurveClip)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
                LuaDLL.luaL_error(L, "unknown member name loopClip");
            else
                LuaDLL.luaL_error(L, "attempt to index loopClip on a nil value");
        }
        // loopClip is read as a boolean like the other flags.
        obj.loopClip = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int bindCallback(IntPtr L)
    {
        // Method callbacks expect colon-call syntax, so clip:bindCallback() puts self in slot 1
        // and the count of 1 covers only self; any extra argument fails this check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        // GetNetObjectSelf fetches the instance from slot 1, and "CurveClip" is the type name it
        // uses if the check fails.
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        // The call is forwarded to the managed method, and the 0 below reports that no results are
        // pushed.
        obj.bindCallback();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
        // Same shape as bindCallback: only self is accepted, and nothing is returned to Lua.
        LuaScriptMgr.CheckArgsCount(L, 1);
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        obj.Init();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetValue(IntPtr L)
    {
        // Two arguments are required, self plus a number; for example, clip:GetValue(0.5) has a
        // stack top of 2.
        LuaScriptMgr.CheckArgsCount(L, 2);
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        // The Lua number narrows from double to float before CurveClip.GetValue receives it.
        float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        float o = obj.GetValue(arg0);
        // The float result is pushed as a Lua number, and the 1 reports that one result.
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCustomProperty(IntPtr L)
    {
        // Three stack values are required: self in slot 1, the property key in slot 2 and the
        // value in slot 3.
        LuaScriptMgr.CheckArgsCount(L, 3);
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        // The key is read with GetLuaString, while the setters above use GetString.
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        // GetVarObject reads the value without a fixed target type, so the call can receive values
        // of different Lua types.
        object arg1 = LuaScriptMgr.GetVarObject(L, 3);
        obj.SetCustomProperty(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetCustomProperty(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        // The key goes to CurveClip.GetCustomProperty unchanged, and its object result is passed
        // on as it is.
        object o = obj.GetCustomProperty(arg0);
        // PushVarObject is the push counterpart of GetVarObject in SetCustomProperty, so a value
        // stored from Lua is pushed back the same general way.
        LuaScriptMgr.PushVarObject(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearCustomProperties(IntPtr L)
    {
        // Only self is accepted, and the clearing itself happens in
        // CurveClip.ClearCustomProperties.
        LuaScriptMgr.CheckArgsCount(L, 1);
        CurveClip obj = (CurveClip)LuaScriptMgr.GetNetObjectSelf(L, 1, "CurveClip");
        obj.ClearCustomProperties();
        return 0;
    }
}
