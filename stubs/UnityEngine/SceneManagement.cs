// Stand-in for the Unity engine (not Unity): scenes are built in code by the host, which registers
// a builder under each build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Tuple<string, Action>> builders = new Dictionary<int, Tuple<string, Action>>();
        internal static int active = -1;

        public static void Register(int buildIndex, string name, Action build)
        {
            builders[buildIndex] = Tuple.Create(name, build);
        }

        // As in Unity, the load takes place at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.sceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active >= 0 ? builders[active].Item1 : "" };
        }
    }
}
