// Stand-in for the Unity engine's player loop (UnityEngine): the host's side that steps frames,
// registers scenes and assets, and lets a console or a test act as screen, mouse and keyboard.
// Unity can't run here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each frame advances a fixed 0.02 seconds of unscaled time, whereas Unity's frames last
        /// as long as they really take.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        // One frame: time, Start where due, Update, coroutines, due destroys, a pending scene load.
        public static void Frame()
        {
            Time.frameCount++;
            Time.clock += FrameTime * (double)Time.timeScale;
            Time.unscaledClock += FrameTime;
            Input.down.Clear();
            Input.down.UnionWith(Input.pending);
            Input.pending.Clear();

            // Only Awake, Start and Update are sent; Unity also sends messages such as OnEnable,
            // FixedUpdate, LateUpdate, OnDisable and OnDestroy, which never arrive here.
            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                if (c.awoken && !c.started && Runs(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (Component c in all)
            {
                if (c.started && Runs(c))
                {
                    Send(c, "Update");
                }
            }

            StopOrphanCoroutines();
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Due)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.done);

            foreach (KeyValuePair<Object, double> due in destroys.ToArray())
            {
                if (due.Value <= Time.clock + 1e-6)
                {
                    destroys.Remove(due);
                    Object.DestroyNow(due.Key);
                }
            }

            if (pendingScene != null)
            {
                LoadPendingScene();
            }
            Input.down.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if ((object)go.transform.parent == null && !go.dontDestroy)
                {
                    Object.DestroyNow(go);
                }
            }
            build();
        }

        public static GameObject Find(string target)
        {
            if (target.StartsWith("#") && int.TryParse(target.Substring(1), out int id))
            {
                return objects.Find(go => go.GetInstanceID() == id);
            }
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                if (objects[i].name == target && objects[i].activeInHierarchy)
                {
                    return objects[i];
                }
            }
            return null;
        }

        static GameObject FindOrThrow(string target)
        {
            GameObject go = Find(target);
            if ((object)go == null)
            {
                throw new ArgumentException("No object '" + target + "'.");
            }
            return go;
        }

        public static void Click(string target)
        {
            GameObject go = FindOrThrow(target);
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            if ((object)button != null)
            {
                button.onClick.Invoke();
            }
            else if ((object)toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                throw new ArgumentException("'" + target + "' is not clickable.");
            }
        }

        // The pointer is over `over` (no object when it is null) for the whole drag.
        public static void Drag(string target, string over)
        {
            GameObject go = FindOrThrow(target);
            GameObject overObject = over == null ? null : FindOrThrow(over);
            if ((object)overObject != null)
            {
                Input.mousePosition = overObject.transform.position;
            }
            PointerEventData data = new PointerEventData();
            data.pointerCurrentRaycast = new RaycastResult { gameObject = overObject };
            // Every handler on the target's own components gets one begin, one drag and one end
            // call with a data object that holds only the raycast result; Unity's event system
            // sends a drag call per pointer move and looks for handlers up the parent chain too.
            Component[] list = go.components.ToArray();
            foreach (Component c in list)
            {
                (c as IBeginDragHandler)?.OnBeginDrag(data);
            }
            foreach (Component c in list)
            {
                (c as IDragHandler)?.OnDrag(data);
            }
            foreach (Component c in list)
            {
                (c as IEndDragHandler)?.OnEndDrag(data);
            }
        }

        public static void Slide(string target, float value)
        {
            Slider slider = FindOrThrow(target).GetComponent<Slider>();
            if ((object)slider == null)
            {
                throw new ArgumentException("'" + target + "' has no slider.");
            }
            slider.value = value;
        }

        public static void Key(KeyCode key)
        {
            Input.pending.Add(key);
        }

        // Every active object with a Text, or clickable, slidable or draggable, indented by depth.
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in objects.ToArray())
            {
                if ((object)go.transform.parent == null)
                {
                    DumpObject(go, 0, sb);
                }
            }
            return sb.ToString();
        }

        static void DumpObject(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf)
            {
                return;
            }
            StringBuilder line = new StringBuilder();
            if ((object)go.GetComponent<Button>() != null)
            {
                line.Append(" [button]");
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if ((object)toggle != null)
            {
                line.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            }
            Slider slider = go.GetComponent<Slider>();
            if ((object)slider != null)
            {
                line.Append(" [slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
            }
            if ((object)go.GetComponent<IBeginDragHandler>() != null || (object)go.GetComponent<IDragHandler>() != null)
            {
                line.Append(" [drag]");
            }
            Text text = go.GetComponent<Text>();
            if ((object)text != null)
            {
                line.Append(": ").Append((text.text ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n"));
            }
            if (line.Length > 0)
            {
                sb.Append(' ', depth * 2).Append('#').Append(go.GetInstanceID()).Append(' ').Append(go.name)
                    .Append(line).Append('\n');
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DumpObject(child.gameObject, depth + 1, sb);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (Object asset in resources.Values)
            {
                if ((object)asset != null)
                {
                    asset.destroyed = true;
                }
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroys.Clear();
            resources.Clear();
            scenes.Clear();
            pendingScene = null;
            Time.clock = 0;
            Time.unscaledClock = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.pending.Clear();
            Input.down.Clear();
            Input.mousePosition = Vector3.zero;
            Object.ResetIds();
        }

        /// <summary>
        /// Unity also skips a disabled Behaviour; components here have no enabled flag, so only
        /// destruction or an inactive object stops Update.
        /// </summary>
        internal static bool Runs(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy;
        }

        // Awake for every component of the hierarchy that has become active: parent first.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken && !c.destroyed && go.activeInHierarchy)
                {
                    Awake(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Awake(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void StopOrphanCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
            }
        }

        // Calls the most-derived declaration of a message (any visibility, no parameters).
        static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                // A Start that returns IEnumerator is only called here, so its body never runs;
                // Unity runs such a Start as a coroutine.
                method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        // As in Unity, an exception in a script's message or coroutine is logged and the frame goes on.
        internal static void LogException(Exception e)
        {
            Debug.Log(e);
        }
    }
}
