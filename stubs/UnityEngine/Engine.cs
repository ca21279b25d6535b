// Stand-in for the engine's player loop and services: the frame step with the engine's message
// order, time, screen, scene loading, logging, PlayerPrefs, Resources and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Host side: builds and runs frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions the scripts threw; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Marks an object and its children as an asset (a prefab): not in the scene until copied.</summary>
        public static GameObject Asset(GameObject g) { g.asset = true; return g; }

        public static void Reset()
        {
            objects.Clear(); components.Clear(); destroyQueue.Clear(); coroutines.Clear(); touching.Clear(); Errors.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); GUI.Reset(); Gizmos.drawn.Clear();
            Application.Reset(); Screen.width = 1024; Screen.height = 768;
        }

        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            Wake();
            Triggers();
            Each("Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                // Only a WWW that is still loading holds a routine back; any other yielded value,
                // WaitForSeconds included, lets it run again in the next step, unlike Unity, which
                // waits out such yield instructions.
                if (c.routine.Current is WWW w && !w.isDone) continue;
                if (!Guard(() => c.routine.MoveNext())) coroutines.Remove(c);
            }
            foreach (var a in Live<Animation>().ToList()) a.Advance(Time.deltaTime);
            Each("LateUpdate");
            GUI.Reset();
            // OnGUI gets a MouseDown pass only in a step where mouse button 0 went down, and then
            // one Repaint pass; unlike Unity, there is no Layout event and no MouseUp or key
            // events.
            if (Input.GetMouseButtonDown(0)) { Event.current.type = EventType.MouseDown; GUI.BeginPass(); Each("OnGUI"); }
            Event.current.type = EventType.Repaint;
            GUI.BeginPass();
            Each("OnGUI");
            Input.EndStep();
            DestroyQueued();
            Application.LoadPending();
        }

        /// <summary>Steps at 30 a second for the given time.</summary>
        public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds * 30); i++) Step(1 / 30f); }

        static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

        static void Wake()
        {
            List<Component> pending;
            while ((pending = components.Where(c => !c.woken && !c.destroyed && c.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (var c in pending)
                {
                    c.woken = true;
                    Call(c, "Awake");
                    if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable");
                }
            foreach (var s in Live<MonoBehaviour>().Where(s => !s.started && s.enabled).ToList())
            {
                s.started = true;
                Call(s, "Start");
            }
        }

        static void Each(string method)
        {
            foreach (var s in Live<MonoBehaviour>().Where(s => s.started).ToList())
                if (s.enabled && s.gameObject.activeInHierarchy && !s.destroyed) Call(s, method);
        }

        static void Triggers()
        {
            var live = Live<Collider>().Where(c => c.enabled).ToDictionary(c => c, c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            // A pair counts as touching when their axis-aligned bounds overlap, with no Rigidbody
            // needed, whereas Unity sends trigger messages only when at least one of the two has a
            // Rigidbody.
            foreach (var (t, tBounds) in live.Where(kv => kv.Key.isTrigger))
                foreach (var (o, oBounds) in live)
                    if (o != t && o.gameObject != t.gameObject && !now.Contains((o, t)) && tBounds.Intersects(oBounds))
                        now.Add((t, o));
            foreach (var (a, b) in now)
            {
                string m = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                a.gameObject.SendMessage(m, b);
                b.gameObject.SendMessage(m, a);
            }
            // Pairs that stop overlapping are simply dropped, so OnTriggerExit is never sent,
            // unlike Unity.
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Call(Component target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = target.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m != null) Guard(() => m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null));
        }

        static bool Guard(Func<bool> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(inner);
                Debug.LogError(inner);
                return false;
            }
        }
        static void Guard(Action a) => Guard(() => { a(); return true; });

        static void DestroyQueued()
        {
            foreach (var o in destroyQueue.ToList())
            {
                if (o is GameObject g) foreach (var x in g.transform.Walk(true).ToList()) Remove(x);
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); components.Remove(c); }
                else o.destroyed = true;
            }
            destroyQueue.Clear();
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components) { c.destroyed = true; components.Remove(c); }
            if (g.transform.parent != null && !g.transform.parent.gameObject.destroyed) g.transform.SetParent(null);
        }

        internal static void Unload()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                foreach (var x in g.transform.Walk(true).ToList()) Remove(x);
            coroutines.RemoveAll(c => !c.owner);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale = 1;
        internal static void Reset() { deltaTime = time = timeSinceLevelLoad = 0; timeScale = 1; }
        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static SleepTimeout sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";
        /// <summary>Host: builds the named scene's objects.</summary>
        public static Action<string> SceneLoader;
        /// <summary>Host: what the game asked for.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }
        static string pending;

        public static void LoadLevel(string name) => pending = name;
        /// <summary>
        /// Only records and prints the address, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("URL opened: " + url); }
        /// <summary>
        /// Only sets QuitRequested and the steps go on, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; Console.WriteLine("Quit"); }

        internal static void Reset() { OpenedUrls.Clear(); QuitRequested = false; pending = null; loadedLevelName = ""; }
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Engine.Unload();
            loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("Level loaded: " + name);
            SceneLoader?.Invoke(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Values in memory; Save writes playerprefs.txt in the working folder, read back at the first
    /// use in a later run.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        /// <summary>
        /// Every value is kept as text, so GetInt parses a key set with SetString or SetFloat,
        /// which can throw, and GetString returns the text of a number; Unity keeps the type and
        /// returns the default on a mismatch.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string v ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Get(key) is string v ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        /// <summary>
        /// Only this writes the file, so values not saved are lost at Reload or in a new run; Unity
        /// also saves them when the application quits.
        /// </summary>
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        /// <summary>Host: forgets every value, saved ones too.</summary>
        public static void DeleteAll() { values = new Dictionary<string, string>(); System.IO.File.Delete(File); }
        /// <summary>Host: as a new run, the saved values are read again at the next use.</summary>
        public static void Reload() => values = null;
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored: only a .txt file under Resources beside the program is
        /// found, and always as a TextAsset, whereas Unity loads any asset of the asked type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string key, string value) => fields.Add(WWW.EscapeURL(key) + "=" + WWW.EscapeURL(value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }

    /// <summary>A real HTTP request (POST when given data); done when the answer came.</summary>
    public class WWW
    {
        readonly System.Threading.Tasks.Task<(string text, string error)> request;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                message.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            request = Send(message);
        }

        static async System.Threading.Tasks.Task<(string, string)> Send(HttpRequestMessage message)
        {
            try
            {
                using var client = new HttpClient();
                var answer = await client.SendAsync(message);
                string body = await answer.Content.ReadAsStringAsync();
                return answer.IsSuccessStatusCode ? (body, null) : (body, (int)answer.StatusCode + " " + answer.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.Message); }
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result.text : "";
        public string error => isDone ? request.Result.error : null;
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
