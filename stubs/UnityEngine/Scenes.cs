// Stands in for Unity's SceneManager, Resources and PlayerPrefs.
// Not Unity: scenes are builders the host registers by name; PlayerPrefs live in a small text file (StandIn.prefsPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => registered.TryGetValue(path, out Object o) ? o as T : null;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (StandIn.prefsPath != null && File.Exists(StandIn.prefsPath))
                foreach (string line in File.ReadAllLines(StandIn.prefsPath))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return values;
        }

        internal static void Forget() => values = null;
        static string Get(string key) => Values().TryGetValue(key, out string v) ? v : null;

        public static void SetInt(string key, int value) => Values()[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values()[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;

        public static void Save()
        {
            if (StandIn.prefsPath == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StandIn.prefsPath)));
            File.WriteAllLines(StandIn.prefsPath, Values().Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static (string scene, AsyncOperation op)? pending;

        /// <summary>Called once a scene has loaded and woken, before its scripts' Start.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>As in Unity, the scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>
        /// Unity's LoadSceneAsync also has an overload taking a LoadSceneMode, but this stub takes
        /// none and always loads as Single, the mode sceneLoaded then reports.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending = (sceneName, op);
            return op;
        }

        /// <summary>Destroys every object but the DontDestroyOnLoad ones, then builds the named scene.</summary>
        internal static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' is not registered");
                return;
            }
            foreach (GameObject g in Engine.Live().Where(g => g.transform.parent == null && !g.persistent)) Object.Destroy(g);
            build();
            Engine.FlushAwake();
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }

        internal static void Forget()
        {
            pending = null;
            sceneLoaded = null;
        }

        internal static void FinishPending()
        {
            if (pending == null) return;
            var (scene, op) = pending.Value;
            pending = null;
            Load(scene);
            // Progress jumps straight from 0 to 1 when the pending load runs here, whereas Unity
            // reports progress along the way and holds at 0.9 while activation is held back.
            op.progress = 1;
            op.isDone = true;
        }
    }
}
