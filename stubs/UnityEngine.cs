// Stand-in for the Unity engine (UnityEngine): not the engine. Only the members that src/ calls, with the engine
// rules that the scripts rely on: lifecycle by name, coroutines, deferred Destroy, Instantiate of a whole hierarchy.
// No rendering, no physics but BoxCollider2D.OverlapPoint, and sound is a printed line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        string m_Name;
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a && !b) || ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && !this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Engine.Clone(source, map);
            Engine.AwakeTree(copy.transform);
            return (T)map[original];
        }

        public static void Destroy(Object o, float delay = 0f) { Engine.Destroy(o, delay); }
        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_IsPrefab = Engine.BuildingPrefab;
        internal bool m_Active = true;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!m_IsPrefab) Engine.Roots.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        internal GameObject(string name, bool bare) { this.name = name; }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_IsPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_Active = value;
            // Only Awake is sent here, and only to behaviours not yet awoken; unlike Unity, this
            // stub never calls OnEnable or OnDisable when an object is shown or hidden.
            if (value && activeInHierarchy && !Engine.Loading) Engine.AwakeTree(transform);
        }

        internal Component Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); return c; }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (activeInHierarchy && !Engine.Loading) Engine.Awake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { return m_Components.Where(c => c).OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Engine.Walk(transform, t => includeInactive || t.gameObject.activeInHierarchy,
                t => found.AddRange(t.gameObject.m_Components.Where(c => c).OfType<T>()));
            return found.ToArray();
        }

        /// <summary>
        /// A behaviour without the named method is skipped silently, whereas Unity's SendMessage by
        /// default logs an error when no component has a receiver for it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in m_GameObject.m_Components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && this && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.Coroutines.RemoveAll(c => c.owner == this); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public Quaternion localRotation { get { return new Quaternion(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        /// <summary>
        /// Scale here, and position below, ignore every parent's rotation, unlike Unity, which
        /// rotates child offsets and scales by their parents' rotations.
        /// </summary>
        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Vector3.Unscale(value - m_Parent.position, m_Parent.lossyScale); }
        }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.Roots.Remove(gameObject);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            else if (!gameObject.m_IsPrefab) Engine.Roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        public void SetSiblingIndex(int index)
        {
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(index, this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// anchoredPosition is only localPosition's x and y in this stub; in Unity it is measured
        /// from the anchors and pivot, which are not modelled here.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position, half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            return Math.Abs(point.x - centre.x) <= Math.Abs(half.x) && Math.Abs(point.y - centre.y) <= Math.Abs(half.y);
        }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) { m_Colors[property] = color; }
        public Color GetColor(string property) { return m_Colors[property]; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } }
    }

    public class Texture2D : Object
    {
        public int width, height;
        Color[] m_Pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { m_Pixels[(y % height + height) % height * width + (x % width + width) % width] = color; }
        /// <summary>
        /// Unlike SetPixel above, which wraps its coordinates, this indexes the array directly, so
        /// a coordinate outside the texture throws or reads the wrong row; Unity clamps or repeats
        /// it according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[y * width + x]; }
        /// <summary>
        /// Does nothing: in Unity, Apply uploads the pixels changed since the last call to the GPU,
        /// but here SetPixel writes straight into the array, so a drawing can be read back without
        /// it.
        /// </summary>
        public void Apply() { }
        public byte[] GetRawTextureData()
        {
            return m_Pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)(v * 255f))).ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// rect and pivot are ignored, so the sprite always stands for the whole texture, whereas
        /// Unity cuts the sprite to rect and places its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public class AudioClip : Object { }

    public class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { Say("music " + clip.name); }
        public void PlayOneShot(AudioClip sound, float volumeScale = 1f) { Say("sound " + sound.name); }
        static void Say(string line) { if (AudioListener.volume > 0f) Console.WriteLine(line); }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { int v; return s_Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        /// <summary>
        /// Nothing is written: values live only in the static dictionary for the rest of the
        /// process, whereas Unity's Save writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        // Art and sound are not shipped: a sprite, texture or clip is a blank placeholder of that name.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return (T)(Object)Host.BuildPrefab(path);
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path, texture = new Texture2D(1, 1) { name = path } };
            var blank = (T)Activator.CreateInstance(typeof(T), typeof(T) == typeof(Texture2D) ? new object[] { 1, 1 } : null);
            blank.name = path;
            return blank;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    // The engine's loop: lifecycle messages found by name, coroutines, tweens, deferred destruction and scene loads.
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> s_Doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<Tuple<Type, string>, MethodInfo> s_Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static bool Loading, BuildingPrefab;
        internal static string PendingScene;

        internal static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return s_Methods[key] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object argument = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.m_Awoken) return;
            b.m_Awoken = true;
            s_Behaviours.Add(b);
            Call(b, "Awake");
        }

        internal static void AwakeTree(Transform root)
        {
            Walk(root, t => t.gameObject.activeInHierarchy, t => { foreach (Component c in t.gameObject.m_Components.ToList()) Awake(c); });
        }

        internal static void Walk(Transform t, Func<Transform, bool> enter, Action<Transform> visit)
        {
            if (!enter(t)) return;
            visit(t);
            foreach (Transform child in t.m_Children.ToList()) Walk(child, enter, visit);
        }

        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.m_IsPrefab = false;
            copy.m_Active = source.m_Active;
            foreach (Component c in source.m_Components) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            map[source] = copy;
            foreach (Transform child in source.transform.m_Children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.m_Parent = copy.transform;
                copy.transform.m_Children.Add(t);
            }
            if (source.transform.m_Parent != null && map.ContainsKey(source.transform.m_Parent)) return copy;
            Roots.Add(copy);
            foreach (var pair in map.ToList().Where(p => p.Key is Component)) CopyFields((Object)pair.Key, (Object)pair.Value, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Delegate) return MapDelegate((Delegate)value, map);
            if (value != null && value.GetType().Name.Contains("<>")) return MapClosure(value, map);
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(MapValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList || value is Events.UnityEventBase)
            {
                object copy = Activator.CreateInstance(value.GetType());
                if (value is IList) foreach (object item in (IList)value) ((IList)copy).Add(MapValue(item, map));
                else ((Events.UnityEventBase)copy).m_Calls = ((Events.UnityEventBase)value).m_Calls.Select(d => MapDelegate(d, map)).ToList();
                return copy;
            }
            return value;
        }

        // A listener on an object inside the copied hierarchy, or a lambda that captured one, is pointed at the copy.
        static Delegate MapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] calls = d.GetInvocationList();
            if (calls.Length > 1) return Delegate.Combine(calls.Select(c => MapDelegate(c, map)).ToArray());
            object target = MapValue(d.Target, map);
            return target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }

        static object MapClosure(object closure, Dictionary<object, object> map)
        {
            object copy;
            if (map.TryGetValue(closure, out copy)) return copy;
            copy = map[closure] = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(closure, null);
            foreach (FieldInfo f in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(copy, MapValue(f.GetValue(copy), map));
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.stack.Clear(); }
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    Coroutines.Remove(co);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds - 0.0001f;
                co.waitFor = y as Coroutine;
                return;
            }
        }

        internal static void Destroy(Object o, float delay)
        {
            if (o) s_Doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            if (go == null)
            {
                o.m_Destroyed = true;
                var c = o as MonoBehaviour;
                if (c != null && c.m_Awoken) Call(c, "OnDestroy");
                return;
            }
            foreach (Transform child in go.transform.m_Children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.m_Components) DestroyNow(c);
            go.m_Destroyed = true;
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            Roots.Remove(go);
        }

        // One frame: Start, Update, coroutines, tweens, then what was destroyed, then a scene load asked for.
        public static void Step()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (MonoBehaviour b in s_Behaviours.ToList().Where(b => b.isActiveAndEnabled && !b.m_Started))
            {
                b.m_Started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in s_Behaviours.ToList().Where(b => b.isActiveAndEnabled && b.m_Started)) Call(b, "Update");
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (!co.owner) Coroutines.Remove(co);
                else if (!co.done && Time.time >= co.waitUntil && (co.waitFor == null || co.waitFor.done)) Advance(co);
            }
            DG.Tweening.DOTween.Update(FrameTime);
            foreach (var doomed in s_Doomed.ToList().Where(p => Time.time >= p.Value))
            {
                s_Doomed.Remove(doomed);
                DestroyNow(doomed.Key);
            }
            s_Behaviours.RemoveAll(b => !b);
            if (PendingScene != null) Host.LoadSceneNow();
        }

        internal static void Clear()
        {
            foreach (GameObject root in Roots.ToList()) DestroyNow(root);
            Coroutines.Clear();
            s_Doomed.Clear();
            DG.Tweening.DOTween.KillAll();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.PendingScene = sceneName; }
    }
}
