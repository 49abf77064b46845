/*
 * Exposes a DOTween TweenerCore with Color start and end values and ColorOptions to Lua scripts.
 * Register hands a method table and a field table to LuaScriptMgr.RegisterLib under the Lua name
 * TweenerCoreCoCoCO, and each static callback is then invoked from Lua with the tween object at
 * stack slot 1. The field getters and setters share one pattern: fetch the object, raise a Lua
 * error if it is absent, then read or write the member. The three Change methods read their
 * arguments from fixed stack slots, forward them to the tween and push the returned Tweener back
 * to Lua.
 */
using System;
using UnityEngine;
using LuaInterface;

public class TweenerCoreCoCoCOWrap
{
	/// <summary>
	/// Cached once and handed to Lua by GetClassType.
	/// </summary>
	private static Type classType = typeof(DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>);

	/// <summary>
	/// Binds every callback below into the given Lua state; none of them is reachable from Lua
	/// until this has run.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-side name with its callback; "New" maps to a callback that only
		// raises an error, so Lua scripts cannot construct this type.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ChangeStartValue", ChangeStartValue),
			new LuaMethod("ChangeEndValue", ChangeEndValue),
			new LuaMethod("ChangeValues", ChangeValues),
			new LuaMethod("New", _CreateTweenerCoreCoCoCO),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter with a setter for one member of the tween; both receive the
		// tween object at slot 1.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("startValue", get_startValue, set_startValue),
			new LuaField("endValue", get_endValue, set_endValue),
			new LuaField("changeValue", get_changeValue, set_changeValue),
			new LuaField("plugOptions", get_plugOptions, set_plugOptions),
			new LuaField("getter", get_getter, set_getter),
			new LuaField("setter", get_setter, set_setter),
		};

		// The last argument names Tweener as the base type for this registration.
		LuaScriptMgr.RegisterLib(L, "TweenerCoreCoCoCO", typeof(DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>), regs, fields, typeof(DG.Tweening.Tweener));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTweenerCoreCoCoCO(IntPtr L)
	{
		// Raises a Lua error instead of building an object; the return of 0 means no results were
		// pushed.
		LuaDLL.luaL_error(L, "DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions> class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// One value is pushed, which is why the callback returns 1.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startValue(IntPtr L)
	{
		// Slot 1 holds the tween whose field is read. A null from GetLuaObject casts to null, but
		// an object of another type would make this cast throw InvalidCastException.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		// An absent object is reported in one of two ways: a Lua table at slot 1 gets "unknown
		// member name", any other value gets "attempt to index ... on a nil value". All other
		// accessors below repeat this check.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startValue on a nil value");
			}
		}

		// The Color is pushed as the single result of the field read.
		LuaScriptMgr.Push(L, obj.startValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_endValue(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name endValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index endValue on a nil value");
			}
		}

		// Same null check as get_startValue, then the end Color is pushed as the one result.
		LuaScriptMgr.Push(L, obj.endValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_changeValue(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name changeValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index changeValue on a nil value");
			}
		}

		// changeValue is a Color like the start and end values and is pushed the same way.
		LuaScriptMgr.Push(L, obj.changeValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_plugOptions(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name plugOptions");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index plugOptions on a nil value");
			}
		}

		// This is the only getter here that pushes through PushValue rather than Push.
		LuaScriptMgr.PushValue(L, obj.plugOptions);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_getter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name getter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index getter on a nil value");
			}
		}

		// The stored DOGetter<Color> delegate is pushed as it is, without being wrapped.
		LuaScriptMgr.Push(L, obj.getter);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_setter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name setter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index setter on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.setter);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startValue(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startValue on a nil value");
			}
		}

		// The new value is taken from slot 3; slot 2 is not read by any setter in this file.
		// GetColor converts the Lua value to a Color before it is stored.
		obj.startValue = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_endValue(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name endValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index endValue on a nil value");
			}
		}

		// Like set_startValue, the assigned Color comes from slot 3.
		obj.endValue = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_changeValue(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name changeValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index changeValue on a nil value");
			}
		}

		obj.changeValue = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_plugOptions(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name plugOptions");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index plugOptions on a nil value");
			}
		}

		// The boxed result of GetNetObject is unboxed to the ColorOptions struct, so a null result
		// would make this cast throw NullReferenceException.
		obj.plugOptions = (DG.Tweening.Plugins.Options.ColorOptions)LuaScriptMgr.GetNetObject(L, 3, typeof(DG.Tweening.Plugins.Options.ColorOptions));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_getter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name getter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index getter on a nil value");
			}
		}

		// Slot 3 may hold either a Lua function or a wrapped C# delegate, and this check picks the
		// conversion.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 // A value that is not a Lua function must be a wrapped DOGetter<Color>; another type
			 // makes the cast throw.
			 obj.getter = (DG.Tweening.Core.DOGetter<Color>)LuaScriptMgr.GetNetObject(L, 3, typeof(DG.Tweening.Core.DOGetter<Color>));
		}
		else
		{
			// A Lua function is wrapped in a closure. Every time the tween reads the value, the
			// function is called with no arguments and its first return value is cast to Color.
			// For example, a function returning one Color gives ret[0] as that Color.
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			obj.getter = () =>
			{
				object[] ret = func.Call();
				return (Color)ret[0];
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_setter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name setter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index setter on a nil value");
			}
		}

		// Same two-way choice as set_getter, but the target delegate is DOSetter<Color>.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 obj.setter = (DG.Tweening.Core.DOSetter<Color>)LuaScriptMgr.GetNetObject(L, 3, typeof(DG.Tweening.Core.DOSetter<Color>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// Each call from the tween pushes the Color as the only argument, which is why PCall
			// receives 1. BeginPCall and EndPCall bracket the call using the stack top they
			// return. The closure keeps the L from this setter call.
			obj.setter = (Color param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeStartValue(IntPtr L)
	{
		// Exactly three stack slots are accepted: the tween, the new start value and a float.
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The type name string is passed so a wrong or missing self at slot 1 can be reported by
		// name.
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)LuaScriptMgr.GetNetObjectSelf(L, 1, "DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions>");
		// The new value is passed on as a plain object, so any conversion to Color happens inside
		// the tween.
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		DG.Tweening.Tweener o = obj.ChangeStartValue(arg0, arg1);
		// The returned Tweener is pushed so Lua can keep calling methods on the result.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeEndValue(IntPtr L)
	{
		// The overload is chosen by the number of stack slots. With 3 slots the call is (value,
		// bool). With 4 it is (value, float, bool). Any other count raises an error. For example,
		// tween:ChangeEndValue(c, true) fills slots self, c and true, so count is 3 and the first
		// branch runs.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)LuaScriptMgr.GetNetObjectSelf(L, 1, "DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions>");
			object arg0 = LuaScriptMgr.GetVarObject(L, 2);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
			DG.Tweening.Tweener o = obj.ChangeEndValue(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 4)
		{
			DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)LuaScriptMgr.GetNetObjectSelf(L, 1, "DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions>");
			object arg0 = LuaScriptMgr.GetVarObject(L, 2);
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
			DG.Tweening.Tweener o = obj.ChangeEndValue(arg0, arg1, arg2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			// This error branch pushes no results.
			LuaDLL.luaL_error(L, "invalid arguments to method: DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions>.ChangeEndValue");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeValues(IntPtr L)
	{
		// Four slots are required: the tween, the new start value, the new end value and a float,
		// in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> obj = (DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions>)LuaScriptMgr.GetNetObjectSelf(L, 1, "DG.Tweening.Core.TweenerCore<Color,Color,DG.Tweening.Plugins.Options.ColorOptions>");
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		object arg1 = LuaScriptMgr.GetVarObject(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		// Both values reach the tween as plain objects, just as in ChangeStartValue.
		DG.Tweening.Tweener o = obj.ChangeValues(arg0, arg1, arg2);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
