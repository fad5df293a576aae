// What the scene and prefab files would hold, built by hand: the helpers that make their objects.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every node carries a RectTransform, so the scenes can cast any node, sprite ones too, to
/// RectTransform. The node is parented before its position is set, so x and y are local to the
/// parent. A null parent leaves the node as a root object.
/// </summary>
public static class SceneBuilder
{
    public static Transform Node(Transform parent, string name, float x = 0f, float y = 0f)
    {
        var node = new GameObject(name, typeof(RectTransform)).transform;
        if (parent != null)
            node.SetParent(parent, false);
        node.localPosition = new Vector3(x, y);
        return node;
    }

    public static T Add<T>(Transform node) where T : Component
    {
        return node.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Deactivates the component's whole GameObject and hands the same component back, so a call
    /// can be wrapped around a builder and chained, as in Inactive(Sprite(...)).sprite = ....
    /// </summary>
    public static T Inactive<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    public static Image Image(Transform parent, string name, float x = 0f, float y = 0f)
    {
        return Add<Image>(Node(parent, name, x, y));
    }

    public static SpriteRenderer Sprite(Transform parent, string name, float x = 0f, float y = 0f)
    {
        return Add<SpriteRenderer>(Node(parent, name, x, y));
    }

    public static ParticleSystem Particle(Transform parent, string name)
    {
        return Add<ParticleSystem>(Node(parent, name));
    }

    /// <summary>
    /// The Button sits on the same node as its Image, and the click listener is attached at build
    /// time.
    /// </summary>
    public static Button Button(Transform parent, string name, UnityAction onClick, float x = 0f, float y = 0f)
    {
        Image image = Image(parent, name, x, y);
        var button = Add<Button>(image.transform);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Size is in the node's local units; for example, Collider(cakeNode, "Cake1", 0, 1.5, 3, 1) is
    /// a 3-by-1 box centred at (0, 1.5).
    /// </summary>
    public static BoxCollider2D Collider(Transform parent, string name, float x, float y, float width, float height)
    {
        var collider = Add<BoxCollider2D>(Node(parent, name, x, y));
        collider.size = new Vector2(width, height);
        return collider;
    }

    /// <summary>
    /// The "Lock" child image is active exactly when locked is true, mirroring m_IsLocked.
    /// </summary>
    public static ToolIconButton Icon(Transform parent, string name, UnityAction onClick, bool locked, float x = 0f, float y = 0f)
    {
        var icon = Add<ToolIconButton>(Image(parent, name, x, y).transform);
        icon.onClick.AddListener(onClick);
        icon.m_IsLocked = locked;
        icon.m_Lock = Image(icon.transform, "Lock").gameObject;
        icon.m_Lock.SetActive(locked);
        return icon;
    }

    /// <summary>
    /// The UGUIDrag moves the node itself, and the CollisionTriggerTool on the same node reports
    /// hovers over the given targets to onHover.
    /// </summary>
    public static CollisionTriggerTool Tool(Transform node, UnityAction<CollisionTriggerTool> onHover, params Collider2D[] targets)
    {
        var drag = Add<UGUIDrag>(node);
        drag.dragTarget = node;
        var tool = Add<CollisionTriggerTool>(node);
        tool.drager = drag;
        tool.m_Targets.AddRange(targets);
        tool.m_OnHover.AddListener(onHover);
        return tool;
    }

    /// <summary>
    /// The popup is a root object with a child "Mask" at alpha 0.6, which BasePopUp.PlayShow reads
    /// as its fade target, and a child "Container" that PlayShow scales or slides.
    /// </summary>
    public static T Popup<T>(string name) where T : BasePopUp
    {
        Transform root = Node(null, name);
        var popup = Add<T>(root);
        popup.mask = Image(root, "Mask");
        popup.mask.color = new Color(0f, 0f, 0f, 0.6f);
        popup.container = (RectTransform)Node(root, "Container");
        return popup;
    }

    /// <summary>
    /// Indices run from 1 to count; for example, Paths("a/{0}.png", 3) gives a/1.png, a/2.png and
    /// a/3.png, and a count of 0 gives an empty array.
    /// </summary>
    public static string[] Paths(string format, int count)
    {
        return Enumerable.Range(1, count).Select(i => string.Format(format, i)).ToArray();
    }
}
