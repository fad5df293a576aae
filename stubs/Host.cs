// The host's own part: what Unity's player does around the scripts, and no more. Scenes and prefabs by name (their
// builders stand for the scene and prefab files; the example registers them), simulated time in fixed frames, a tap
// and a drag on an object found by name, and a dump of what shows. Taps and drags do not model what covers what.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static string currentScene;

        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
            LoadSceneNow();
        }

        internal static void LoadSceneNow()
        {
            string sceneName = Engine.PendingScene;
            Engine.PendingScene = null;
            Action build;
            if (!Scenes.TryGetValue(sceneName, out build))
            {
                Console.WriteLine("scene " + sceneName + " is not in this project");
                return;
            }
            Engine.Clear();
            Console.WriteLine("scene " + sceneName);
            currentScene = sceneName;
            Engine.Loading = true;
            build();
            Engine.Loading = false;
            foreach (GameObject root in Engine.Roots.ToList()) Engine.AwakeTree(root.transform);
        }

        internal static GameObject BuildPrefab(string prefabName)
        {
            Engine.BuildingPrefab = true;
            try { return Prefabs[prefabName](); }
            finally { Engine.BuildingPrefab = false; }
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--) Engine.Step();
        }

        // Unity's Reset between two plays: no objects, no saved values, sound on.
        public static void Reset()
        {
            Engine.Clear();
            // This also empties PlayerPrefs, whereas in Unity saved PlayerPrefs stay from one play
            // to the next.
            PlayerPrefs.s_Values.Clear();
            AudioListener.volume = 1f;
            Time.time = 0f;
            currentScene = null;
        }

        public static GameObject Find(string objectName)
        {
            GameObject found = null;
            foreach (GameObject root in Engine.Roots.AsEnumerable().Reverse().ToList())
                Engine.Walk(root.transform, t => found == null && t.gameObject.activeInHierarchy, t => { if (t.name == objectName) found = t.gameObject; });
            if (found == null) Console.WriteLine("no active object " + objectName);
            return found;
        }

        /// <summary>
        /// Only the click is sent; Unity's input module sends pointer down and pointer up first,
        /// and handlers for those never run here.
        /// </summary>
        public static bool Tap(string objectName)
        {
            GameObject go = Find(objectName);
            if (go == null) return false;
            var data = new PointerEventData { position = go.transform.position, pointerEnter = go };
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Engine.Step();
            return true;
        }

        /// <summary>
        /// The drag begins at once, with no pointer down and no drag threshold, whereas Unity's
        /// input module starts a drag only after the pointer has moved past the threshold.
        /// </summary>
        public static bool Drag(string objectName, string targetName)
        {
            GameObject go = Find(objectName), target = Find(targetName);
            if (go == null || target == null) return false;
            Vector3 from = go.transform.position, to = target.transform.position;
            var data = new PointerEventData { position = from, pointerEnter = go };
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            for (int i = 1; i <= 10; i++)
            {
                data.position = Vector3.LerpUnclamped(from, to, i / 10f);
                Send<IDragHandler>(go, h => h.OnDrag(data));
                Engine.Step();
            }
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            Engine.Step();
            return true;
        }

        // The event goes to the first object, from the one under the pointer up, with an enabled handler for it.
        static void Send<T>(GameObject go, Action<T> send)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.m_Components.Where(c => c && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).OfType<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { send(h); }
                    catch (Exception e) { Debug.LogError(e); }
                }
                return;
            }
        }

        public static void Dump()
        {
            foreach (GameObject root in Engine.Roots.ToList()) Dump(root.transform, "");
            foreach (var pref in PlayerPrefs.s_Values.OrderBy(p => p.Key)) Console.WriteLine("pref " + pref.Key + " = " + pref.Value);
        }

        static void Dump(Transform t, string indent)
        {
            if (!t.gameObject.activeSelf) { Console.WriteLine(indent + t.name + " (off)"); return; }
            var shows = t.gameObject.m_Components.Where(c => c).Select(Describe).Where(s => s != null).ToList();
            if (t.localScale != Vector3.one) shows.Add("scale " + t.localScale);
            Console.WriteLine(indent + t.name + (shows.Count > 0 ? ": " + string.Join(", ", shows) : ""));
            foreach (Transform child in t.m_Children.ToList()) Dump(child, indent + "  ");
        }

        static string Describe(Component c)
        {
            var image = c as Image;
            if (image != null) return "image " + (image.sprite ? image.sprite.name : "none") + (image.color != Color.white ? " " + image.color : "");
            var sprite = c as SpriteRenderer;
            if (sprite != null)
                return "sprite " + (sprite.sprite ? sprite.sprite.name : "none") + (sprite.color != Color.white ? " " + sprite.color : "")
                    + string.Concat(sprite.material.m_Colors.Select(p => " " + p.Key + " " + p.Value));
            if (c is Button && !((Button)c).interactable) return "not interactable";
            if (c is Toggle) return ((Toggle)c).isOn ? "on" : "off";
            if (c is Animator && ((Animator)c).state != null) return "playing " + ((Animator)c).state;
            if (c is ParticleSystem && ((ParticleSystem)c).isPlaying) return "particles playing";
            return null;
        }
    }
}
