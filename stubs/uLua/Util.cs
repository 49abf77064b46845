// Stand-in for the uLua framework's SimpleFramework.Util: CallMethod calls module.func(args) in
// the running Lua state. No Lua state runs yet (the Lua layer comes later), so nothing is called.
namespace SimpleFramework
{
    public static class Util
    {
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            return null;
        }
    }
}
