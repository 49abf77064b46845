/*
 * Exposes the static ZlibCompress operations to Lua scripts. Register collects a set of callbacks
 * and one field accessor and installs them under the Lua name "ZlibCompress", with object as the
 * base type. Each callback reads its arguments from the Lua stack by position, starting at 1, then
 * calls the matching static ZlibCompress method. It pushes the result and returns how many values
 * it pushed. The ZIP_BUFFER_SIZE accessors read and write a static value, so a change made from
 * Lua is visible to every later reader.
 */
using System;
using LuaInterface;

public class ZlibCompressWrap {
    public ZlibCompressWrap() {
    }

    /// <summary>
    /// Cached once and handed back by GetClassType, so Lua can get the wrapped type without a new
    /// lookup.
    /// </summary>
    private static Type classType = typeof(ZlibCompress);
    public static void Register(IntPtr L) {
        // The string in each entry is the name Lua scripts call; "New" maps to the constructor
        // callback, not to a method of ZlibCompress.
        LuaMethod[] methods = new LuaMethod[]{new LuaMethod("CompressFile", CompressFile), new LuaMethod("DecompressFile", DecompressFile), new LuaMethod("CompressBytes", CompressBytes), new LuaMethod("DecompressBytes", DecompressBytes), new LuaMethod("CompressStream", CompressStream), new LuaMethod("DecompressStream", DecompressStream), new LuaMethod("CompressString", CompressString), new LuaMethod("DecompressString", DecompressString), new LuaMethod("New", _CreateZlibCompress), new LuaMethod("GetClassType", GetClassType)};
        LuaField[] fields = new LuaField[]{new LuaField("ZIP_BUFFER_SIZE", get_ZIP_BUFFER_SIZE, set_ZIP_BUFFER_SIZE)};

        LuaScriptMgr.RegisterLib(L, "ZlibCompress", typeof(ZlibCompress), methods, fields, typeof(object));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateZlibCompress(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);

        // New only accepts zero arguments; passing any argument raises a Lua error instead of
        // building an object.
        if (count == 0) {
            ZlibCompress obj = new ZlibCompress();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        } else {
            // luaL_error raises a Lua error and does not return normally, so the 0 below is never
            // seen by Lua.
            LuaDLL.luaL_error(L, "invalid arguments to method: ZlibCompress.New");
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_ZIP_BUFFER_SIZE(IntPtr L) {
        LuaScriptMgr.Push(L, ZlibCompress.ZIP_BUFFER_SIZE);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_ZIP_BUFFER_SIZE(IntPtr L) {
        // The new value is read from stack position 3. The (int) cast truncates toward zero, so
        // 4096.7 becomes 4096.
        ZlibCompress.ZIP_BUFFER_SIZE = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CompressFile(IntPtr L) {
        // Exactly two arguments are required: the source path at position 1 and the target path at
        // position 2. The boolean result is pushed back to Lua.
        LuaScriptMgr.CheckArgsCount(L, 2);
        string source = LuaScriptMgr.GetLuaString(L, 1);
        string target = LuaScriptMgr.GetLuaString(L, 2);
        bool o = ZlibCompress.CompressFile(source, target);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DecompressFile(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        string source = LuaScriptMgr.GetLuaString(L, 1);
        string target = LuaScriptMgr.GetLuaString(L, 2);
        bool o = ZlibCompress.DecompressFile(source, target);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CompressBytes(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // The Lua argument is read as an array of numbers converted to bytes, and the result goes
        // back to Lua as an array.
        byte[] data = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
        byte[] o = ZlibCompress.CompressBytes(data);
        LuaScriptMgr.PushArray(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DecompressBytes(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        byte[] data = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
        byte[] o = ZlibCompress.DecompressBytes(data);
        LuaScriptMgr.PushArray(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CompressStream(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // The argument must be a .NET Stream object; the returned stream is pushed as an object
        // for the script to use.
        System.IO.Stream data = (System.IO.Stream)LuaScriptMgr.GetNetObject(L, 1, typeof(System.IO.Stream));
        System.IO.Stream o = ZlibCompress.CompressStream(data);
        LuaScriptMgr.PushObject(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DecompressStream(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        System.IO.Stream data = (System.IO.Stream)LuaScriptMgr.GetNetObject(L, 1, typeof(System.IO.Stream));
        System.IO.Stream o = ZlibCompress.DecompressStream(data);
        LuaScriptMgr.PushObject(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CompressString(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Strings pass through unchanged in kind, so compressed data reaches Lua as a string.
        string data = LuaScriptMgr.GetLuaString(L, 1);
        string o = ZlibCompress.CompressString(data);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DecompressString(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string data = LuaScriptMgr.GetLuaString(L, 1);
        string o = ZlibCompress.DecompressString(data);
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
