// Stand-in for uLua's LuaInterface (LuaDLL, LuaTypes, LuaCSFunction, MonoPInvokeCallback,
// LuaFunction) on KeraLua's real Lua 5.4: only what the wraps and the game's callers use.
using System;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8
    }

    /// <summary>A Lua error raised from C#; the bridge turns it into a Lua error with this message.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L) { return Lua.FromIntPtr(L).GetTop(); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)Lua.FromIntPtr(L).Type(index); }

        /// <summary>Does not return: the wrapped call ends in a Lua error with this message.</summary>
        public static int luaL_error(IntPtr L, string message) { throw new LuaException(message); }
    }

    /// <summary>A Lua function held by reference in the registry.</summary>
    public class LuaFunction
    {
        readonly IntPtr L;
        readonly int reference;

        internal LuaFunction(IntPtr L, int reference)
        {
            this.L = L;
            this.reference = reference;
        }

        /// <summary>Calls the function with the arguments; its results come back, a Lua error as a LuaException.</summary>
        public object[] Call(params object[] args)
        {
            int top = BeginPCall();
            foreach (object arg in args) LuaScriptMgr.Push(L, arg);
            PCall(top, args.Length);
            Lua lua = Lua.FromIntPtr(L);
            object[] results = new object[lua.GetTop() - top - 1];
            for (int i = 0; i < results.Length; i++) results[i] = LuaScriptMgr.GetVarObject(L, top + 2 + i);
            EndPCall(top);
            return results;
        }

        /// <summary>Pushes the error handler and the function; the returned top is where EndPCall puts the stack back.</summary>
        public int BeginPCall()
        {
            Lua lua = Lua.FromIntPtr(L);
            int top = lua.GetTop();
            lua.GetGlobal("debug");
            lua.GetField(-1, "traceback");
            lua.Remove(-2);
            lua.RawGetInteger(LuaRegistry.Index, reference);
            return top;
        }

        public void PCall(int top, int args)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.PCall(args, -1, top + 1) != LuaStatus.OK)
            {
                string message = lua.ToString(-1, false);
                lua.SetTop(top);
                throw new LuaException(message);
            }
        }

        public void EndPCall(int top) { Lua.FromIntPtr(L).SetTop(top); }
    }
}
