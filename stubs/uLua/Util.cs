// Stand-in for the uLua framework's SimpleFramework Util, LuaHelper (with its resource manager) and
// LuaBehaviour: C# calls into the running Lua state, module.func(args), and bundles loaded by name.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleFramework
{
    public static class Util
    {
        /// <summary>Calls module.func(args) in the running Lua state; null where none runs or no such function is.</summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaScriptMgr mgr = LuaScriptMgr.Instance;
            return mgr == null ? null : mgr.CallLuaFunction(module + "." + func, args);
        }
    }

    public static class LuaHelper
    {
        static readonly ResourceManager resManager = new ResourceManager();

        public static ResourceManager GetResManager() { return resManager; }
    }

    public class ResourceManager
    {
        readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        /// <summary>The bundle by name, loaded once and kept; null where there is none.</summary>
        public AssetBundle LoadAssetBundle(string name)
        {
            AssetBundle bundle;
            if (!bundles.TryGetValue(name, out bundle) || !bundle) bundles[name] = bundle = AssetBundle.LoadFromFile(name);
            return bundle;
        }
    }

    /// <summary>A component whose Lua module is named after its object: Awake and Start call the module's.</summary>
    public class LuaBehaviour : MonoBehaviour
    {
        protected void Awake() { CallMethod("Awake", gameObject); }

        protected void Start() { CallMethod("Start"); }

        protected object[] CallMethod(string func, params object[] args)
        {
            return Util.CallMethod(name, func, args);
        }
    }
}
