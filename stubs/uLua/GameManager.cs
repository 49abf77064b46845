// Stand-in for the uLua framework's SimpleFramework.Manager.GameManager: extracting and updating
// the game's resources is the framework's, empty here; it finishes both, one frame each, and sets
// the two flags that Startup waits on. Game modules are not downloaded here: it keeps the hall's
// progress bar anchors by module name.
using System.Collections;
using System.Collections.Generic;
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

        public Dictionary<string, Transform> hallDownloadAnchors = new Dictionary<string, Transform>();

        public void CheckHallGameModuleDownloadProgress(Dictionary<string, Transform> anchors)
        {
            hallDownloadAnchors = new Dictionary<string, Transform>(anchors);
            Debug.Log("GameManager: download anchors " + string.Join(", ", new List<string>(anchors.Keys).ToArray()));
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
