// Stand-in for Unity: the player loop (Engine, stand-in only), Time, Debug, Input, Application, SystemInfo, PlayerPrefs, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only. Frame(dt) runs one frame on the calling (main) thread: Start for new behaviours,
    /// Update on enabled behaviours of active objects, coroutines, then the pending Destroys.
    /// Reset() drops every object, coroutine and pending work. CreatePrefab(name) makes a prefab:
    /// a tree that never wakes or updates; Instantiate copies of it are live scene objects.
    /// Exceptions thrown by game callbacks are logged, as Unity does, and kept in Exceptions.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static GameObject CreatePrefab(string name) { return new GameObject(name) { m_Prefab = true }; }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Started && b.m_Awoken && Live(b)) { b.m_Started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.m_Started && Live(b)) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) c.Step();
            coroutines.RemoveAll(c => c.done);
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Stand-in only: sends OnApplicationQuit to every behaviour, then saves PlayerPrefs as Unity does on quit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.m_Destroyed) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject g in gameObjects)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.components) c.m_Destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Unload();
            AudioSource.PlayedClips.Clear();
            UnityEngine.Analytics.Analytics.Calls.Clear();
            UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
            Facebook.Unity.FB.Clear();
        }

        static bool Live(MonoBehaviour b) { return !b.m_Destroyed && b.enabled && b.m_GameObject.activeInHierarchy; }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Debug.LogError(e);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
        }

        /// <summary>Awake once, then OnEnable each time the behaviour becomes live (Disable lets it come again).</summary>
        internal static void CallAwake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (!b.m_Enabled && Live(b)) { b.m_Enabled = true; Call(b, "OnEnable"); }
        }

        /// <summary>A tree that has become inactive: its behaviours get OnEnable at the next activation.</summary>
        internal static void Disable(GameObject go)
        {
            // Unlike Unity, which sends OnDisable to each enabled behaviour of a tree that goes
            // inactive, this stub calls nothing here and only clears the flag so that OnEnable can
            // be sent again at the next activation.
            foreach (Component c in go.components) if (c is MonoBehaviour b) b.m_Enabled = false;
            foreach (Transform t in go.transform.children) Disable(t.gameObject);
        }

        /// <summary>Wakes the behaviours of a tree that has become active (or marks one that is not as disabled).</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) { Disable(go); return; }
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed && go.activeInHierarchy) CallAwake(b);
            foreach (Transform t in go.transform.children.ToArray()) Awaken(t.gameObject);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is Transform) o = ((Component)o).m_GameObject;
            if (o is GameObject go)
            {
                go.transform.m_Parent?.children.Remove(go.transform);
                go.transform.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.m_GameObject.components.Remove(c);
                c.m_Destroyed = true;
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            else o.m_Destroyed = true;
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent, though Unity calls them on each destroyed behaviour;
        /// the stub only marks the objects destroyed and drops them from the engine lists.
        /// </summary>
        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
            foreach (Component c in go.components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            go.m_Destroyed = true;
            gameObjects.Remove(go);
        }

        // ---- Instantiate: a deep copy of the tree; references inside the tree point at the copies.

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_Name = original.m_Name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            Awaken(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.m_Name) { m_Active = src.m_Active, tag = src.tag };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.m_GameObject, map);
                cc.transform.m_Parent = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] f)) return f;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => !x.IsDefined(typeof(NoCopyAttribute))));
            return fields[type] = list.ToArray();
        }

        /// <summary>Delegates and collections other than arrays and Lists are not serialized by Unity: the copy keeps its initial value.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            // Every instance field below Object is copied, private ones included, whereas Unity's
            // Instantiate carries over only the fields it serializes (public or marked
            // SerializeField) and leaves other private fields at their initial values.
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v is Delegate || (v is ICollection && !(v is Array) && !(v is IList))) continue;
                f.SetValue(dst, Remap(v, map));
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object c) ? c : o;
                case UnityEngine.Events.UnityEventBase e: return e.CopyFor(map);
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(Remap(x, map));
                    return list;
                default: return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error rather than to a Unity console or player log, and no stack
        /// trace is added.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Stand-in only: GetKeyDown(key) is true during the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void BeginFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { pressed.Clear(); down.Clear(); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the platform the player is
        /// really running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>$GAME_DATA, else ~/.chessbet (created on first use).</summary>
        public static string persistentDataPath
        {
            // Unity derives this path from the platform and the company and product names; the
            // stub takes an environment variable or a folder in the user's home instead, creating
            // it on every read.
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chessbet");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>$GAME_DEVICE, else a stable hash of the machine and user names.</summary>
        public static string deviceUniqueIdentifier
        {
            // Unity gets this identifier from the device or operating system; here it falls back
            // to the lowercase hex SHA-1 of machine and user names, so it changes whenever either
            // name changes.
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_DEVICE");
                if (!string.IsNullOrEmpty(d)) return d;
                byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }

    /// <summary>Kept in memory; Save writes persistentDataPath/prefs.json, which is read on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                // Unity keeps prefs in a platform store such as the registry or a plist; here a
                // JSON file is read once, its integer tokens become int and every other token is
                // cast to string.
                if (System.IO.File.Exists(File))
                {
                    foreach (KeyValuePair<string, JToken> p in JObject.Parse(System.IO.File.ReadAllText(File)))
                        values[p.Key] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : (string)p.Value;
                }
                return values;
            }
        }

        internal static void Unload() { values = null; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET on a background task; yield it in a coroutine to wait until it has finished.</summary>
    public class WWW : IEnumerator, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool finished;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.GetAsync(url))
                    {
                        data = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.GetBaseException().Message; }
                finished = true;
            });
        }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !finished; }
        void IEnumerator.Reset() { }
        public string error { get { return finished ? failure : null; } }
        public byte[] bytes { get { return finished ? data : new byte[0]; } }
        public string text { get { return finished ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture { get { return Texture2D.FromImage(bytes); } }
        public void Dispose() { data = new byte[0]; }
    }
}
