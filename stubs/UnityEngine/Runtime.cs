// Stand-in for the Unity engine (not here): the frame loop and coroutines, scene loading, time, input
// fed by the host, PlayerPrefs kept in a file, logging and the other small services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
    public enum KeyCode { None, Escape }

    public static class Application {
        class Routine {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public int frame;
            public float time;
        }
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static Action sceneLoader;
        static bool loadPending;
        /// <summary>Set by Quit: the host ends.</summary>
        public static bool quitRequested;
        public static int loadedLevel => 0;
        public static void LoadLevel(int index) => loadPending = true;
        public static void Quit() => quitRequested = true;

        /// <summary>Host: registers the scene that LoadLevel builds again, and builds it now.</summary>
        public static void LoadScene(Action loader) {
            sceneLoader = loader;
            GameObject.all.Clear();
            routines.Clear();
            pendingDestroy.Clear();
            loadPending = quitRequested = false;
            loader();
        }

        /// <summary>Host: one frame. Start, Update, coroutines, LateUpdate, one OnGUI pass, then the end of frame.</summary>
        public static void RunFrame() {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours(b => !b.started)).Count > 0)
                foreach (var b in fresh) {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in Behaviours(b => b.enabled)) Call(b, "Update");
            foreach (var r in routines.ToArray()) {
                if (r.owner.destroyed) routines.Remove(r);
                else if (Time.frameCount >= r.frame && Time.time >= r.time) Step(r);
            }
            foreach (var b in Behaviours(b => b.enabled)) Call(b, "LateUpdate");
            GUI.BeginPass();
            foreach (var b in Behaviours(b => b.enabled)) Call(b, "OnGUI");
            GUI.EndPass();
            foreach (var o in pendingDestroy) {
                o.destroyed = true;
                if (o is GameObject g) {
                    GameObject.all.Remove(g);
                    g.components.ForEach(c => c.destroyed = true);
                } else if (o is Component c) {
                    c.gameObject.components.Remove(c);
                }
            }
            pendingDestroy.Clear();
            Input.EndFrame();
            if (loadPending) LoadScene(sceneLoader);
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(which).ToList();

        /// <summary>Calls a script's message method by name, public or not, looked up once per type.</summary>
        internal static void Call(MonoBehaviour b, string name) {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator iterator) {
            var r = new Routine { owner = owner, iterator = iterator };
            routines.Add(r);
            Step(r);
        }

        /// <summary>Runs to the next yield: WaitForSeconds waits game time, anything else (null, a WWW) the next frame.</summary>
        static void Step(Routine r) {
            if (!r.iterator.MoveNext()) {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount + 1;
            r.time = r.iterator.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public static class Time {
        public static float deltaTime => 1f / 60;
        public static float time;
        public static int frameCount;
    }

    public static class Screen {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>The host sets the pointer and presses; what is down, typed or scrolled lasts one frame.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        static Vector3 lastMousePosition;
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static float wheel;
        public static void Press(string button) { held.Add(button); down.Add(button); }
        public static void Release(string button) => held.Remove(button);
        public static void Scroll(float delta) => wheel = delta;
        public static void Key(KeyCode key) => keys.Add(key);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>"Mouse X" and "Mouse Y" are the pointer's movement since the last frame in pixels.</summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? mousePosition.x - lastMousePosition.x :
            axisName == "Mouse Y" ? mousePosition.y - lastMousePosition.y :
            axisName == "Mouse ScrollWheel" ? wheel : 0;
        internal static void EndFrame() {
            down.Clear();
            keys.Clear();
            wheel = 0;
            lastMousePosition = mousePosition;
        }
    }

    /// <summary>Kept in a file, a key and its value a line; read at first use, written on every Set.</summary>
    public static class PlayerPrefs {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> prefs;
        public static string path { get => file; set { file = value; prefs = null; } }
        static Dictionary<string, string> Prefs {
            get {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file)) {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return prefs;
            }
        }
        public static void SetString(string key, string value) {
            Prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }
        public static void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
        public static float GetFloat(string key, float defaultValue = 0) =>
            Prefs.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class SystemInfo {
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class RenderSettings {
        public static Material skybox;
    }

    /// <summary>No network here: a download is done on the next frame, its clip a blank one named after the URL's file.</summary>
    public class WWW {
        public AudioClip audioClip;
        public WWW(string url) { audioClip = new AudioClip { name = Path.GetFileName(new Uri(url).AbsolutePath) }; }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
