// A stand-in for the Unity engine, written for this project; it is not a rebuild of Unity.
// Scenes: the host registers a builder for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load asked for during a frame happens at the frame's end, the current scene's objects destroyed
    /// and the named scene's builder run; one asked for between frames, at once.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string pending;
        static AsyncOperation operation;

        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pending = sceneName;
            operation = new AsyncOperation();
            AsyncOperation asked = operation;
            if (!Engine.inFrame)
            {
                EndFrame();
            }
            return asked;
        }

        internal static void EndFrame()
        {
            if (pending != null)
            {
                active = new Scene { name = pending };
                pending = null;
                Engine.Load(builders[active.name]);
                operation.isDone = true;
            }
        }
    }
}
