// Stand-in for Unity's engine (UnityEngine): the player loop behind the objects. One frame runs
// Start, Update, tweens, coroutines, rendering, end-of-frame coroutines, then the pending Destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static double time;
        internal static int frameCount;
        internal static bool inFrame;
        internal static bool inEndOfFrame;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            roots.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            resources.Clear();
            time = 0;
            frameCount = 0;
            inFrame = false;
            inEndOfFrame = false;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition);
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name, as Unity does; an exception is logged and the loop goes on.</summary>
        internal static void Invoke(MonoBehaviour target, string name, object arg)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) return;
            object result;
            try
            {
                int count = method.GetParameters().Length;
                result = method.Invoke(target, count == 0 ? null : count == 1 ? new object[] { arg } : (object[])arg);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException);
                return;
            }
            // Any message that returns IEnumerator becomes a coroutine here, Awake and Update
            // included, while Unity runs only some messages, such as Start, as coroutines.
            if (result is IEnumerator routine) StartCoroutine(target, routine, null);
        }

        internal static void ReportException(Exception e)
        {
            StandIn.Host.Errors.Add(e);
            Debug.LogError(e);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && go.isLive)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null);
                if (mb.m_enabled && !mb.destroyed) Invoke(mb, "OnEnable", null);
            }
            return c;
        }

        internal static List<GameObject> LiveSubtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            if (go.isLive) AddLive(go.transform, list);
            return list;
        }

        static void AddLive(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.m_activeSelf || t.gameObject.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) AddLive(child, list);
        }

        internal static void ActivationChanged(List<GameObject> before, List<GameObject> after)
        {
            foreach (GameObject go in before.Where(o => !after.Contains(o)))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    StopCoroutines(c => c.owner == mb);
                    if (mb.m_enabled && mb.awoken) Invoke(mb, "OnDisable", null);
                }
            }
            foreach (GameObject go in after.Where(o => !before.Contains(o)))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !go.isLive) continue;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Invoke(mb, "Awake", null);
                    }
                    if (mb.m_enabled && go.isLive) Invoke(mb, "OnEnable", null);
                }
            }
        }

        internal static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.m_activeSelf || go.destroyed) return;
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isLive) continue;
                if (go is T self) yield return self;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is T t && !c.destroyed) yield return t;
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(source, parent, map, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
            Transform t = copy.transform;
            Transform s = source.transform;
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                t.position = s.position;
                t.rotation = s.rotation;
                t.m_localScale = parent == null ? s.lossyScale : Vector3.Div(s.lossyScale, parent.lossyScale);
            }
            ActivationChanged(new List<GameObject>(), LiveSubtree(copy));
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_activeSelf = source.m_activeSelf;
            go.m_tag = source.m_tag;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
                sources.Add(c);
                if (c is Transform ct)
                {
                    Transform t = (Transform)clone;
                    go.transform = t;
                    t.m_parent = parent;
                    (parent == null ? roots : parent.children).Add(t);
                    t.m_localPosition = ct.m_localPosition;
                    t.m_localRotation = ct.m_localRotation;
                    t.m_localScale = ct.m_localScale;
                }
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, go.transform, map, sources);
            }
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                bool engineType = type.Assembly == engineAssembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (type == typeof(Transform) || type == typeof(MonoBehaviour) || f.IsInitOnly) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!engineType && (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // A clone gets a new, empty UnityEvent here, whereas Unity's serializer copies the
            // listeners set in the inspector.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other values, including instances of serializable classes, are shared by reference
            // with the original here, while Unity's serializer gives the clone its own copies.
            return value;
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message is sent for destroyed objects or components, though Unity sends one
        /// to scripts that had been activated.
        /// </summary>
        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    List<GameObject> all = new List<GameObject>();
                    Subtree(go.transform, all);
                    ActivationChanged(LiveSubtree(go), new List<GameObject>());
                    go.transform.Siblings.Remove(go.transform);
                    foreach (GameObject dead in all)
                    {
                        dead.destroyed = true;
                        foreach (Component c in dead.components) c.destroyed = true;
                        objects.Remove(dead);
                    }
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(r => r.owner == mb);
                        if (c.gameObject.isLive && mb.m_enabled) Invoke(mb, "OnDisable", null);
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        static void Subtree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t.children) Subtree(child, all);
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.isLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.routines.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportException(e);
                    more = false;
                    c.routines.Clear();
                }
                if (c.done) return;
                if (!more)
                {
                    if (c.routines.Count > 0) c.routines.Pop();
                    if (c.routines.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.routines.Push(nested);
                    continue;
                }
                c.waitingFor = current;
                c.resumeFrame = frameCount + 1;
                c.resumeAt = 0;
                if (current is WaitForSeconds wait) c.resumeAt = (float)time + wait.seconds;
                if (current is WaitForEndOfFrame && inFrame && !inEndOfFrame) c.resumeFrame = frameCount;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.waitingFor is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.isLive)
                {
                    StopCoroutines(r => r == c);
                    continue;
                }
                if (c.resumeFrame > frameCount || time < c.resumeAt) continue;
                if (c.waitingFor is Coroutine nested && !nested.done) continue;
                if (c.waitingFor is WWW www) www.Wait();
                Step(c);
            }
        }

        // ---- The frame ----

        internal static void Frame()
        {
            frameCount++;
            time += StandIn.Host.FrameStep;
            inFrame = true;
            Input.BeginFrame();
            List<MonoBehaviour> scripts = LiveScripts();
            RunStarts(scripts);
            foreach (MonoBehaviour mb in scripts)
            {
                // This loop sends only Update each frame and never calls FixedUpdate or
                // LateUpdate, which Unity does.
                if (mb.started && mb.gameObject.isLive && mb.m_enabled && !mb.destroyed) Invoke(mb, "Update", null);
            }
            LeanTween.Update();
            RunCoroutines(false);
            foreach (Camera camera in FindAll<Camera>().Where(cam => cam.m_enabled).ToArray())
            {
                RenderTexture source = new RenderTexture { width = Screen.width, height = Screen.height };
                foreach (MonoBehaviour mb in camera.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.m_enabled && !mb.destroyed) Invoke(mb, "OnRenderImage", new object[] { source, null });
                }
            }
            // Scripts made or switched on during this frame start before its end, as in Unity.
            RunStarts(LiveScripts());
            inEndOfFrame = true;
            RunCoroutines(true);
            // Destroys take effect here at the very end of the frame, after OnRenderImage and the
            // end-of-frame coroutines, while Unity destroys objects after the Update loop but
            // before rendering.
            FlushDestroys();
            inEndOfFrame = false;
            inFrame = false;
            Input.EndFrame();
        }

        static void RunStarts(List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started || !mb.gameObject.isLive || !mb.m_enabled || mb.destroyed) continue;
                mb.started = true;
                Invoke(mb, "Start", null);
            }
        }

        static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.isLive) list.AddRange(go.components.OfType<MonoBehaviour>());
            }
            return list;
        }
    }
}
