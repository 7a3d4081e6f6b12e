// Stand-in for Unity's SceneManager: scenes are built by builders the host registers;
// LoadScene takes effect at the end of the frame (see StubRuntime.Frame).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string pending;

        /// <summary>Stand-in only: how the scene is built (as the editor's scene file would be).</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene(activeScene);

        internal static string TakePending()
        {
            var name = pending;
            pending = null;
            return name;
        }

        internal static void ResetState()
        {
            activeScene = "";
            pending = null;
        }
    }
}
