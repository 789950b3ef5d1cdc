// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are builders registered by name (the Unity engine is not here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.Ordinal);

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        internal static Action GetBuilder(string name)
        {
            return scenes.TryGetValue(name, out Action build) ? build : null;
        }

        // Takes effect at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
