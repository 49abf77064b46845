// Stand-in for the uLua framework's SimpleFramework.Manager.GameManager: extracting and updating
// the game's resources is the framework's, empty here; it finishes both, one frame each, and sets
// the two flags that Startup waits on.
using System.Collections;
using UnityEngine;

namespace SimpleFramework.Manager
{
    public class GameManager : MonoBehaviour
    {
        public static bool _IsExtractCompleted;
        public static bool _IsUpdateCompleted;

        void Awake()
        {
            _IsExtractCompleted = false;
            _IsUpdateCompleted = false;
        }

        IEnumerator Start()
        {
            yield return null;
            _IsExtractCompleted = true;
            yield return null;
            _IsUpdateCompleted = true;
        }
    }
}
