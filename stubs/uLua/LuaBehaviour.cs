// Stand-in for the uLua framework's SimpleFramework.LuaBehaviour: a component whose object's Lua
// module (named after the object) does the work; it calls the module's Start.
using UnityEngine;

namespace SimpleFramework
{
    public class LuaBehaviour : MonoBehaviour
    {
        void Start()
        {
            Util.CallMethod(name, "Start", gameObject);
        }
    }
}
