// The host-side entry of the engine stand-in (not Unity API): what the start and the tests use to do Unity's part.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        public static float frameTime = 0.02f;
        public static string prefsPath;
        public static Advertisements.ShowResult adResult = Advertisements.ShowResult.Finished;

        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;
        public static void RegisterResource(string path, Object resource) => Resources.registered[path] = resource;

        /// <summary>Marks a hierarchy as an asset (a prefab): it gets no messages and is only copied.</summary>
        public static T Prefab<T>(T root) where T : Object
        {
            GameObject g = root as GameObject ?? ((Component)(Object)root).gameObject;
            foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.asset = true;
                Engine.components.RemoveAll(c => c.gameObject == t.gameObject);
            }
            return root;
        }

        /// <summary>The first scene, loaded at start-up before the first frame.</summary>
        public static void LoadFirstScene(string name) => SceneManager.Load(name);

        public static void Step() => Engine.Frame(frameTime);

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / frameTime); i < n; i++) Step();
        }

        /// <summary>Quitting the application writes PlayerPrefs, as Unity does.</summary>
        public static void Quit() => PlayerPrefs.Save();

        /// <summary>Forgets every object, input, time and loaded preference (a new run of the program).</summary>
        public static void Reset()
        {
            foreach (GameObject g in Engine.objects.ToList()) if (!g.destroyed) Object.Destroy(g);
            Engine.objects.Clear();
            Engine.components.Clear();
            PlayerPrefs.Forget();
            SceneManager.Forget();
            Time.time = 0;
            Input.touchList.Clear();
            Input.keys.Clear();
            Input.acceleration = Vector3.zero;
            Input.deviceOrientation = DeviceOrientation.Unknown;
            adResult = Advertisements.ShowResult.Finished;
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy)
            ?? Engine.Live().FirstOrDefault(g => g.name == name);

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.touchList.Clear();
            Input.touchList.Add(new Touch { position = position, phase = phase });
            // As on a device, the mouse position follows the first finger.
            Input.mousePosition = position;
        }

        public static void Mouse(Vector2 position, bool? down)
        {
            Input.mousePosition = position;
            if (down == true) Input.mouseDown[0] = Input.mouseHeld[0] = true;
            if (down == false) { Input.mouseUp[0] = true; Input.mouseHeld[0] = false; }
        }

        public static void Key(KeyCode key, bool down)
        {
            if (down && Input.keys.Add(key)) Input.keyPressedThisFrame = true;
            if (!down) Input.keys.Remove(key);
        }

        public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;
        public static void Orient(DeviceOrientation orientation) => Input.deviceOrientation = orientation;

        /// <summary>A broadcast heard on the LAN, handed to the listening NetworkDiscovery.</summary>
        public static void Broadcast(string fromAddress, string data) =>
            Object.FindObjectOfType<Networking.NetworkDiscovery>()?.OnReceivedBroadcast(fromAddress, data);
    }
}
