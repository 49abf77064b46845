// Stand-in for uLua's LuaInterface.LuaFunction: a function of a Lua script, as WindowsProcess
// holds one. The Lua state is not started yet, so calling it is refused.
using System;

namespace LuaInterface
{
    public class LuaFunction
    {
        public object[] Call(params object[] args)
        {
            throw new NotSupportedException("No Lua state is running.");
        }
    }
}
