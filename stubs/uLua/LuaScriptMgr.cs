// Stand-in for uLua's LuaScriptMgr, LuaMethod and LuaField on KeraLua's real Lua 5.4: one Lua state
// (its text UTF-8), RegisterLib making a global table per wrapped class, .NET objects as userdata
// that keep their object (one of a class with no wrap shows Lua its public fields and properties),
// and the Get*/Push* family the wraps read and write the Lua stack with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using LuaInterface;
using UnityEngine;
using LuaFunction = LuaInterface.LuaFunction;

public class LuaMethod
{
    public string name;
    public LuaCSFunction func;

    public LuaMethod(string name, LuaCSFunction func)
    {
        this.name = name;
        this.func = func;
    }
}

public class LuaField
{
    public string name;
    public LuaCSFunction getter;
    public LuaCSFunction setter;

    public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter)
    {
        this.name = name;
        this.getter = getter;
        this.setter = setter;
    }
}

public class LuaScriptMgr
{
    /// <summary>The running state: a C# function's error comes back to Lua as (ERR, message) and
    /// wrap turns that into a Lua error; class builds a wrapped class's table and metatable.</summary>
    const string Bootstrap = @"
local ERR, objs = {}, setmetatable({}, {__mode = 'v'})
local function check(a, ...)
  if rawequal(a, ERR) then error((...), 2) end
  return a, ...
end
local function wrap(f) return function(...) return check(f(...)) end end
local function class(cls, methods, getters, setters, base, mt)
  for k, f in pairs(methods) do
    if k:sub(1, 2) == '__' then mt[k] = wrap(f) else rawset(cls, k, wrap(f)) end
  end
  for k, f in pairs(getters) do getters[k] = wrap(f) end
  for k, f in pairs(setters) do setters[k] = wrap(f) end
  mt.__index = function(o, k)
    local m = rawget(cls, k)
    if m ~= nil then return m end
    local g = getters[k]
    if g then return g(o, k) end
    if base then return base.__index(o, k) end
  end
  mt.__newindex = function(o, k, v)
    local s = setters[k]
    if s then return s(o, k, v) end
    if base then return base.__newindex(o, k, v) end
    error('field ' .. tostring(k) .. ' does not exist or is read-only', 2)
  end
  setmetatable(cls, {
    __index = function(t, k) local g = getters[k]; if g then return g(t, k) end end,
    __newindex = function(t, k, v) local s = setters[k]; if s then s(t, k, v) else rawset(t, k, v) end end })
end
return ERR, objs, class";

    public static LuaScriptMgr Instance;

    readonly Lua lua;
    readonly List<KeraLua.LuaFunction> natives = new List<KeraLua.LuaFunction>();
    readonly Dictionary<int, object> objects = new Dictionary<int, object>();
    readonly Dictionary<object, int> ids = new Dictionary<object, int>(new SameObject());
    readonly Dictionary<Type, int> metatables = new Dictionary<Type, int>();
    int nextId, errRef, objsRef, classRef, plainMt, colorMt;

    public LuaScriptMgr()
    {
        lua = new Lua { Encoding = Encoding.UTF8 };
        Instance = this;
    }

    public IntPtr L { get { return lua.Handle; } }

    /// <summary>Opens the state and registers every wrapped class through the project's binder.</summary>
    public void Start()
    {
        Check(lua.LoadString(Bootstrap, "LuaScriptMgr"));
        Check(lua.PCall(0, 3, 0));
        classRef = lua.Ref(LuaRegistry.Index);
        objsRef = lua.Ref(LuaRegistry.Index);
        errRef = lua.Ref(LuaRegistry.Index);
        NewMetatable();
        PushFunction(ReadMember);
        lua.SetField(-2, "__index");
        plainMt = lua.Ref(LuaRegistry.Index);
        lua.NewTable();
        colorMt = lua.Ref(LuaRegistry.Index);
        Type binder = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("LuaBinder")).FirstOrDefault(t => t != null);
        binder.GetMethod("Bind").Invoke(null, new object[] { L });
    }

    public void Destroy()
    {
        lua.Close();
        if (Instance == this) Instance = null;
    }

    /// <summary>Runs a chunk; its results come back, a Lua error as a LuaException.</summary>
    public object[] DoString(string chunk)
    {
        Check(lua.LoadString(chunk, "chunk"));
        return Call(lua.Ref(LuaRegistry.Index), new object[0]);
    }

    /// <summary>Calls the function at a dotted path (module.func); null where there is none.</summary>
    public object[] CallLuaFunction(string name, params object[] args)
    {
        string[] parts = name.Split('.');
        lua.GetGlobal(parts[0]);
        for (int i = 1; i < parts.Length && lua.Type(-1) == LuaType.Table; i++)
        {
            lua.PushString(parts[i]);
            lua.RawGet(-2);
            lua.Remove(-2);
        }
        if (lua.Type(-1) != LuaType.Function)
        {
            lua.Pop(1);
            return null;
        }
        return Call(lua.Ref(LuaRegistry.Index), args);
    }

    object[] Call(int reference, object[] args)
    {
        try { return new LuaFunction(L, reference).Call(args); }
        finally { lua.Unref(LuaRegistry.Index, reference); }
    }

    void Check(LuaStatus status)
    {
        if (status == LuaStatus.OK) return;
        string message = lua.ToString(-1, false);
        lua.Pop(1);
        throw new LuaException(message);
    }

    /// <summary>Pushes a C# function; one that throws leaves (ERR, message) for the Lua side to raise.</summary>
    void PushFunction(LuaCSFunction f)
    {
        KeraLua.LuaFunction native = state =>
        {
            try { return f(state); }
            catch (Exception e)
            {
                Lua l = Lua.FromIntPtr(state);
                l.SetTop(0);
                l.RawGetInteger(LuaRegistry.Index, errRef);
                l.PushString(e is TargetInvocationException ? e.InnerException.Message : e.Message);
                return 2;
            }
        };
        natives.Add(native);
        lua.PushCFunction(native);
    }

    void NewMetatable()
    {
        lua.NewTable();
        lua.PushBoolean(true);
        lua.SetField(-2, "__net");
        PushFunction(Collect);
        lua.SetField(-2, "__gc");
        PushFunction(state => { lua.PushString(GetLuaObject(state, 1).ToString()); return 1; });
        lua.SetField(-2, "__tostring");
    }

    /// <summary>A userdata that Lua collected lets go of its object.</summary>
    int Collect(IntPtr state)
    {
        int id = Marshal.ReadInt32(lua.ToUserData(1));
        object o;
        int current;
        if (objects.TryGetValue(id, out o) && ids.TryGetValue(o, out current) && current == id) ids.Remove(o);
        objects.Remove(id);
        return 0;
    }

    /// <summary>A public field or property of an object whose class has no wrap; nil where there is none.</summary>
    int ReadMember(IntPtr state)
    {
        object o = GetLuaObject(state, 1);
        string name = Lua.FromIntPtr(state).ToString(2, false);
        FieldInfo f = o.GetType().GetField(name);
        PropertyInfo p = f == null ? o.GetType().GetProperty(name) : null;
        Push(state, f != null ? f.GetValue(o) : p != null && p.GetIndexParameters().Length == 0 ? p.GetValue(o, null) : null);
        return 1;
    }

    /// <summary>The metatable of the nearest registered class of the type, or the plain one.</summary>
    int MetatableOf(Type t)
    {
        int mt;
        for (; t != null; t = t.BaseType)
        {
            if (metatables.TryGetValue(t, out mt)) return mt;
        }
        return plainMt;
    }

    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
    {
        LuaScriptMgr m = Instance;
        Lua lua = m.lua;
        lua.RawGetInteger(LuaRegistry.Index, m.classRef);
        lua.NewTable();
        lua.PushCopy(-1);
        lua.SetGlobal(libName);
        lua.NewTable();
        foreach (LuaMethod r in regs)
        {
            m.PushFunction(r.func);
            lua.SetField(-2, r.name);
        }
        lua.NewTable();
        foreach (LuaField f in fields.Where(f => f.getter != null))
        {
            m.PushFunction(f.getter);
            lua.SetField(-2, f.name);
        }
        lua.NewTable();
        foreach (LuaField f in fields.Where(f => f.setter != null))
        {
            m.PushFunction(f.setter);
            lua.SetField(-2, f.name);
        }
        int baseMt;
        if (baseType != null && m.metatables.TryGetValue(baseType, out baseMt)) lua.RawGetInteger(LuaRegistry.Index, baseMt);
        else lua.PushNil();
        m.NewMetatable();
        lua.PushCopy(-1);
        m.metatables[t] = lua.Ref(LuaRegistry.Index);
        m.Check(lua.PCall(6, 0, 0));
    }

    public static void CheckArgsCount(IntPtr L, int count)
    {
        int n = LuaDLL.lua_gettop(L);
        if (n != count) LuaDLL.luaL_error(L, string.Format("invalid arguments count: {0} expected, got {1}", count, n));
    }

    public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            LuaTypes lt = LuaDLL.lua_type(L, begin + i);
            Type t = types[i];
            bool ok = t == typeof(string) ? lt == LuaTypes.LUA_TSTRING || lt == LuaTypes.LUA_TNIL
                : lt == LuaTypes.LUA_TNIL || t.IsInstanceOfType(GetLuaObject(L, begin + i));
            if (!ok) return false;
        }
        return true;
    }

    /// <summary>The .NET object of a userdata that this bridge pushed; null for any other value.</summary>
    public static object GetLuaObject(IntPtr L, int index)
    {
        Lua lua = Lua.FromIntPtr(L);
        if (lua.Type(index) != LuaType.UserData || !lua.GetMetaTable(index)) return null;
        bool ours = lua.GetField(-1, "__net") == LuaType.Boolean;
        lua.Pop(2);
        object o = null;
        if (ours) Instance.objects.TryGetValue(Marshal.ReadInt32(lua.ToUserData(index)), out o);
        return o;
    }

    static string Expected(IntPtr L, int index, string what)
    {
        return string.Format("bad argument #{0} ({1} expected, got {2})", index, what, Lua.FromIntPtr(L).TypeName(index));
    }

    public static object GetNetObject(IntPtr L, int index, Type t)
    {
        LuaTypes lt = LuaDLL.lua_type(L, index);
        if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE) return null;
        if (lt == LuaTypes.LUA_TNUMBER && t.IsEnum) return Enum.ToObject(t, (long)GetNumber(L, index));
        object o = GetLuaObject(L, index);
        if (!t.IsInstanceOfType(o)) LuaDLL.luaL_error(L, Expected(L, index, t.Name));
        return o;
    }

    public static object GetUnityObject(IntPtr L, int index, Type t)
    {
        UnityEngine.Object o = (UnityEngine.Object)GetNetObject(L, index, t);
        return o ? o : null;
    }

    public static object GetNetObjectSelf(IntPtr L, int index, string typeName)
    {
        object o = GetLuaObject(L, index);
        if (o == null) LuaDLL.luaL_error(L, Expected(L, index, typeName));
        return o;
    }

    public static object GetUnityObjectSelf(IntPtr L, int index, string typeName)
    {
        object o = GetNetObjectSelf(L, index, typeName);
        if (!(UnityEngine.Object)o) LuaDLL.luaL_error(L, "attempt to use a destroyed " + typeName);
        return o;
    }

    public static string GetLuaString(IntPtr L, int index)
    {
        LuaTypes lt = LuaDLL.lua_type(L, index);
        if (lt == LuaTypes.LUA_TNIL) return null;
        if (lt != LuaTypes.LUA_TSTRING && lt != LuaTypes.LUA_TNUMBER) LuaDLL.luaL_error(L, Expected(L, index, "string"));
        return Lua.FromIntPtr(L).ToString(index, false);
    }

    public static string GetString(IntPtr L, int index) { return GetLuaString(L, index); }

    public static double GetNumber(IntPtr L, int index)
    {
        if (LuaDLL.lua_type(L, index) != LuaTypes.LUA_TNUMBER) LuaDLL.luaL_error(L, Expected(L, index, "number"));
        return Lua.FromIntPtr(L).ToNumber(index);
    }

    public static bool GetBoolean(IntPtr L, int index)
    {
        if (LuaDLL.lua_type(L, index) != LuaTypes.LUA_TBOOLEAN) LuaDLL.luaL_error(L, Expected(L, index, "boolean"));
        return Lua.FromIntPtr(L).ToBoolean(index);
    }

    /// <summary>A colour is a table with r, g, b and a (a is 1 where missing).</summary>
    public static Color GetColor(IntPtr L, int index)
    {
        Lua lua = Lua.FromIntPtr(L);
        if (lua.Type(index) != LuaType.Table) LuaDLL.luaL_error(L, Expected(L, index, "Color"));
        float[] c = { 0f, 0f, 0f, 1f };
        string[] keys = { "r", "g", "b", "a" };
        for (int i = 0; i < 4; i++)
        {
            lua.GetField(index, keys[i]);
            c[i] = (float)(lua.ToNumberX(-1) ?? c[i]);
            lua.Pop(1);
        }
        return new Color(c[0], c[1], c[2], c[3]);
    }

    /// <summary>Any Lua value as .NET: nil, bool, double, string, a pushed object, a function, a colour.</summary>
    public static object GetVarObject(IntPtr L, int index)
    {
        Lua lua = Lua.FromIntPtr(L);
        switch (lua.Type(index))
        {
            case LuaType.Boolean: return lua.ToBoolean(index);
            case LuaType.Number: return lua.ToNumber(index);
            case LuaType.String: return lua.ToString(index, false);
            case LuaType.UserData: return GetLuaObject(L, index);
            case LuaType.Function: return ToLuaFunction(L, index);
            case LuaType.Table:
                if (!lua.GetMetaTable(index)) return null;
                lua.RawGetInteger(LuaRegistry.Index, Instance.colorMt);
                bool color = lua.RawEqual(-1, -2);
                lua.Pop(2);
                return color ? (object)GetColor(L, index) : null;
        }
        return null;
    }

    public static LuaFunction ToLuaFunction(IntPtr L, int index)
    {
        Lua lua = Lua.FromIntPtr(L);
        lua.PushCopy(index);
        return new LuaFunction(L, lua.Ref(LuaRegistry.Index));
    }

    public static LuaFunction GetLuaFunction(IntPtr L, int index) { return ToLuaFunction(L, index); }

    public static T[] GetArrayNumber<T>(IntPtr L, int index)
    {
        return GetArray(L, index, i => (T)Convert.ChangeType(GetNumber(L, i), typeof(T)));
    }

    public static T[] GetArrayObject<T>(IntPtr L, int index)
    {
        return GetArray(L, index, i => (T)GetVarObject(L, i));
    }

    /// <summary>A Lua table's items 1..n, or an array pushed as an object.</summary>
    static T[] GetArray<T>(IntPtr L, int index, Func<int, T> item)
    {
        Lua lua = Lua.FromIntPtr(L);
        if (lua.Type(index) != LuaType.Table) return (T[])GetNetObject(L, index, typeof(T[]));
        T[] array = new T[lua.RawLen(index)];
        for (int i = 0; i < array.Length; i++)
        {
            lua.RawGetInteger(index, i + 1);
            array[i] = item(lua.GetTop());
            lua.Pop(1);
        }
        return array;
    }

    /// <summary>nil, booleans, numbers, strings and colours as Lua values; any other object as a userdata.</summary>
    public static void Push(IntPtr L, object o)
    {
        Lua lua = Lua.FromIntPtr(L);
        TypeCode code = Convert.GetTypeCode(o);
        if (o == null || o is UnityEngine.Object && !(UnityEngine.Object)o) lua.PushNil();
        else if (o is Color) PushColor(lua, (Color)o);
        else if (o is bool) lua.PushBoolean((bool)o);
        else if (o is string) lua.PushString((string)o);
        else if (o is Enum || code < TypeCode.SByte || code > TypeCode.Decimal) PushObject(L, o);
        else if (code >= TypeCode.Single) lua.PushNumber(Convert.ToDouble(o));
        else lua.PushInteger(Convert.ToInt64(o));
    }

    static void PushColor(Lua lua, Color c)
    {
        lua.NewTable();
        string[] keys = { "r", "g", "b", "a" };
        float[] values = { c.r, c.g, c.b, c.a };
        for (int i = 0; i < 4; i++)
        {
            lua.PushNumber(values[i]);
            lua.SetField(-2, keys[i]);
        }
        lua.RawGetInteger(LuaRegistry.Index, Instance.colorMt);
        lua.SetMetaTable(-2);
    }

    public static void PushValue(IntPtr L, object o) { Push(L, o); }

    public static void PushVarObject(IntPtr L, object o) { Push(L, o); }

    /// <summary>An array as a Lua table of its items.</summary>
    public static void PushArray(IntPtr L, Array array)
    {
        Lua lua = Lua.FromIntPtr(L);
        if (array == null)
        {
            lua.PushNil();
            return;
        }
        lua.NewTable();
        for (int i = 0; i < array.Length; i++)
        {
            Push(L, array.GetValue(i));
            lua.RawSetInteger(-2, i + 1);
        }
    }

    /// <summary>The object as a userdata; the same object pushed again is the same userdata.</summary>
    public static void PushObject(IntPtr L, object o)
    {
        Lua lua = Lua.FromIntPtr(L);
        LuaScriptMgr m = Instance;
        if (o == null)
        {
            lua.PushNil();
            return;
        }
        int id;
        lua.RawGetInteger(LuaRegistry.Index, m.objsRef);
        if (m.ids.TryGetValue(o, out id) && lua.RawGetInteger(-1, id) == LuaType.UserData)
        {
            lua.Remove(-2);
            return;
        }
        lua.SetTop(lua.GetTop() - (m.ids.ContainsKey(o) ? 2 : 1));
        id = ++m.nextId;
        m.objects[id] = o;
        m.ids[o] = id;
        Marshal.WriteInt32(lua.NewUserData(4), id);
        lua.RawGetInteger(LuaRegistry.Index, m.MetatableOf(o.GetType()));
        lua.SetMetaTable(-2);
        lua.RawGetInteger(LuaRegistry.Index, m.objsRef);
        lua.PushCopy(-2);
        lua.RawSetInteger(-2, id);
        lua.Pop(1);
    }

    class SameObject : IEqualityComparer<object>
    {
        public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }

        public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
    }
}
