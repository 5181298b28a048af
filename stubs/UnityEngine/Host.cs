// Stand-in for the Unity engine's player loop: the part of the host that creates objects, sends
// the MonoBehaviour messages, runs coroutines, destroys objects and loads scenes. Not Unity's API:
// the start program and the tests use it to play the host's part (build a scene, run frames,
// press keys, register assets). One frame is 0.02 s of unscaled time, with one fixed step per
// 0.02 s of scaled time, so every run is deterministic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Component> awakeQueue = new List<Component>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static int loading;
        private static float fixedAccumulator;
        internal static bool creatingAsset;

        /// <summary>Builders of the scenes the host knows, by scene name (a scene file's contents).</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        /// <summary>Scene names in build order, as the build settings list them.</summary>
        public static readonly List<string> ScenesInBuild = new List<string>();
        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does the stand-in.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Raised when a UI Text's text changes: the text component and its new text.</summary>
        public static event Action<UI.Text, string> TextChanged;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string Clipboard { get; internal set; } = "";

        /// <summary>Destroys everything and resets time, input and physics: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go, false);
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); awakeQueue.Clear(); resources.Clear();
            SceneBuilders.Clear(); ScenesInBuild.Clear(); Errors.Clear();
            pendingScene = null; loading = 0; mouseOver = null; mousePressed = null; fixedAccumulator = 0; FrameCount = 0; QuitRequested = false; Clipboard = "";
            TextChanged = null;
            Time.ResetClock(); Input.ResetState(); Physics2D.ResetState(); Random.InitState(0);
            Time.timeScale = 1;
            SceneManagement.SceneManager.ResetState();
            EventSystems.EventSystem.current = null;
        }

        // ---------------------------------------------------------------- objects and assets

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset);
        }

        /// <summary>Builds an asset (a prefab): objects made inside get no messages until instantiated.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = creatingAsset;
            creatingAsset = true;
            try { return build(); }
            finally { creatingAsset = was; }
        }

        /// <summary>What Resources.Load returns for a path, as the project's asset would hold it.</summary>
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        internal static Object LoadResource(string path, Type type)
        {
            if (resources.TryGetValue(path, out Object found) && type.IsInstanceOfType(found)) return found;
            Object placeholder;
            if (type == typeof(Object) || type == typeof(GameObject))
                placeholder = BuildAsset(() => new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
            else if (typeof(Component).IsAssignableFrom(type))
                placeholder = BuildAsset(() => new GameObject(path.Substring(path.LastIndexOf('/') + 1))).AddComponent(type);
            else
                placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
            resources[path] = placeholder;
            return placeholder;
        }

        internal static bool IsUiType(Type type)
        {
            return type.Namespace == "UnityEngine.UI" || type == typeof(Canvas);
        }

        private static bool IsEngineType(Type type) { return type.Assembly == typeof(Host).Assembly; }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (IsEngineType(type) || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
        }

        /// <summary>Unity's serializer gives public arrays, lists and strings an empty value, never null.</summary>
        internal static void InitSerializedFields(Component c)
        {
            if (IsEngineType(c.GetType())) return;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            loading++;
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            loading--;
            // Inside Build or a scene load, the copy's Awake and OnEnable wait until that whole
            // build ends; Unity calls them before Instantiate returns.
            if (loading == 0) FlushAwakes();
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, creatingAsset);
            map[source] = copy;
            copy.tag = source.tag; copy.layer = source.layer; copy.activeSelfValue = source.activeSelfValue;
            if (source.transform is RectTransform) copy.transform.BecomeRect();
            Transform t = copy.transform;
            t.parentValue = parent;
            if (parent != null) parent.children.Add(t);
            t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; t.localScale = source.transform.localScale;
            map[source.transform] = t;
            pairs.Add((source.transform, t));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, t, map, pairs);
            foreach (Component c in copy.components) if (!(c is Transform)) ComponentAdded(c);
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---------------------------------------------------------------- messages

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (loading > 0) { awakeQueue.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.destroyed || c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        private static void FlushAwakes()
        {
            while (awakeQueue.Count > 0)
            {
                List<Component> batch = awakeQueue.ToList();
                awakeQueue.Clear();
                foreach (Component c in batch) if (c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            foreach (Transform t in go.transform.Walk(true).ToList())
            {
                if (t.gameObject != go && !t.gameObject.activeSelfValue) continue;
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (active)
                    {
                        if (loading > 0 && !c.awoken) { if (!awakeQueue.Contains(c)) awakeQueue.Add(c); continue; }
                        if (!c.awoken) Wake(c);
                        else if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
                    }
                    else
                    {
                        if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
                        StopCoroutines(c);
                    }
                }
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messageCache.TryGetValue((type, message), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == message && !m.IsGenericMethod);
            messageCache[(type, message)] = found;
            return found;
        }

        /// <summary>Sends a message to one MonoBehaviour, as Unity does: exceptions are logged, not thrown.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                object result = m.Invoke(c, args);
                // Any message whose method returns an IEnumerator runs as a coroutine here. Unity
                // does this only for some messages, such as Start, and rejects an Update written
                // as a coroutine.
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
        }

        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends a message to every MonoBehaviour of a GameObject.</summary>
        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.enabled && b.awoken && go.activeInHierarchy) Send(c, message, args);
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed) list.Add(mb);
            return list;
        }

        private static void Broadcast(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            FlushAwakes();
            FrameCount++;
            Time.Advance(FrameTime);
            RunStarts();
            fixedAccumulator += FrameTime * Time.timeScale;
            // Fixed steps are never capped here: timeScale 3 gives three FixedUpdates a frame and
            // timeScale 20 gives twenty. Unity limits a frame's fixed-step time by
            // Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast(Running(), "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunStarts();
            }
            MouseMessages();
            Broadcast(Running(), "Update");
            ResumeCoroutines();
            Broadcast(Running(), "LateUpdate");
            foreach (MonoBehaviour mb in Running())
                if (mb.GetComponent<Camera>() != null && mb.GetComponent<Camera>().enabled) Send(mb, "OnPostRender");
            // OnGUI runs once a frame here; Unity may call it several times a frame, for layout
            // and for each GUI event.
            Broadcast(Running(), "OnGUI");
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        private static Collider2D mouseOver, mousePressed;

        /// <summary>OnMouseEnter, Exit, Down and Up for the collider under the mouse, seen from the main camera.</summary>
        private static void MouseMessages()
        {
            // Unity also sends OnMouseOver on each frame the pointer rests on a collider,
            // OnMouseDrag while the button is held, and OnMouseUpAsButton. None of these are sent
            // here, and only the main camera, the left button and 2D colliders count.
            Camera cam = Camera.main;
            Collider2D over = cam == null ? null : Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
            if (over != mouseOver)
            {
                if (mouseOver != null) SendToObject(mouseOver.gameObject, "OnMouseExit");
                mouseOver = over;
                if (over != null) SendToObject(over.gameObject, "OnMouseEnter");
            }
            if (Input.GetMouseButtonDown(0) && over != null)
            {
                mousePressed = over;
                SendToObject(over.gameObject, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && mousePressed != null)
            {
                SendToObject(mousePressed.gameObject, "OnMouseUp");
                mousePressed = null;
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        private static void EndOfFrame()
        {
            // Queued destroys run only after OnGUI, so an object destroyed during Update still
            // gets OnPostRender and OnGUI that frame, where Unity removes it before rendering.
            while (destroyQueue.Count > 0)
            {
                List<Object> batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o, true);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (o.destroyQueued) return;
            o.destroyQueued = true;
            // An asset is destroyed at once and without messages, where Unity refuses Destroy on
            // an asset and logs an error.
            if (o is GameObject go && go.isAsset || o is Component c && c.gameObject.isAsset) { DestroyNow(o, false); return; }
            destroyQueue.Add(o);
        }

        private static void DestroyNow(Object o, bool messages)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.Walk(true).Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c, messages && t.gameObject.activeInHierarchy);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, messages && c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool messages)
        {
            if (c.destroyed) return;
            if (messages && c.awoken)
            {
                if (c is Behaviour b && b.enabled) Send(c, "OnDisable");
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
            StopCoroutines(c);
        }

        // ---------------------------------------------------------------- scenes

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Loads a scene now, as the player does at the end of a frame.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && !go.isAsset && go.transform.parentValue == null && !go.keptOnLoad) DestroyNow(go, true);
            SceneManagement.SceneManager.SetActive(name);
            loading++;
            try
            {
                // A name with no builder still clears the scene and becomes the active scene,
                // leaving it empty. Unity refuses to load a scene missing from the build and keeps
                // the current one.
                if (SceneBuilders.TryGetValue(name, out Action builder)) builder();
            }
            finally { loading--; }
            FlushAwakes();
            SceneManagement.SceneManager.RaiseLoaded();
        }

        /// <summary>Builds objects as a scene file would: Awake waits until all of them exist.</summary>
        public static void Build(Action builder)
        {
            loading++;
            try { builder(); }
            finally { loading--; }
            if (loading == 0) FlushAwakes();
        }

        internal static void Quit()
        {
            Broadcast(Running(), "OnApplicationQuit");
            QuitRequested = true;
        }

        internal static void OnTextChanged(UI.Text text, string value)
        {
            if (!text.gameObject.isAsset) TextChanged?.Invoke(text, value);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }

        private static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogError(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                co.waitingOn = y;
                co.resumeFrame = FrameCount + 1;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) co.resumeAt = Time.realtimeSinceStartup + wr.seconds;
                else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                return;
            }
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (FrameCount < co.resumeFrame) continue;
                object w = co.waitingOn;
                if (w is WaitForSeconds && Time.time < co.resumeAt - 1e-5f) continue;
                if (w is WaitForSecondsRealtime && Time.realtimeSinceStartup < co.resumeAt - 1e-5f) continue;
                if (w is Coroutine other && !other.done) continue;
                if (w is WWW www && !www.isDone) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
