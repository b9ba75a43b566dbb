// The game's three scenes, built in code with the real scripts as Unity's scene load would: each
// public field a scene leaves empty is wired to its own object named after the field. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Scenes
{
    /// <summary>
    /// Set when Host runs the loader at the end of the frame in which the scene was requested, not
    /// when LoadScene is called.
    /// </summary>
    public static string Current;
    /// <summary>
    /// Only objects made through Make are listed here, and the list is cleared on each load.
    /// Objects created with new GameObject, such as prefabs, segments and the EventSystem, stay out
    /// of Get and Snapshot.
    /// </summary>
    public static readonly List<GameObject> Named = new List<GameObject>();

    public static void Register()
    {
        Add("Splash", () => Make("anquan").AddComponent<anquan>());
        Add("Begin", BuildBegin);
        Add("Game", BuildGame);
    }

    /// <summary>
    /// Host clears the old scene first; this wrapper then sets the name and empties Named before
    /// the scene's objects are built.
    /// </summary>
    private static void Add(string sceneName, Action build) => Host.Register(sceneName, () =>
    {
        Current = sceneName;
        Named.Clear();
        build();
    });

    /// <summary>
    /// Gives the first listed object with the name, active or not, or null.
    /// </summary>
    public static GameObject Get(string name) => Named.Find(g => g.name == name);

    private static GameObject Make(string name)
    {
        GameObject made = new GameObject(name);
        Named.Add(made);
        return made;
    }

    /// <summary>
    /// The parent and every child must already be in Named, or this throws. SetParent keeps each
    /// child's world position.
    /// </summary>
    private static void Nest(string parent, params string[] children)
    {
        foreach (string child in children)
        {
            Get(child).transform.SetParent(Get(parent).transform);
        }
    }

    private static void Wire(MonoBehaviour script)
    {
        // Reflection sees only public instance fields. A field typed exactly Component is not a
        // subclass of it and is skipped.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            bool isComponent = field.FieldType.IsSubclassOf(typeof(Component));
            // Fields already set are left alone. That is why links between scripts are assigned
            // before their Wire call.
            if (field.GetValue(script) == null && (isComponent || field.FieldType == typeof(GameObject)))
            {
                GameObject made = Make(field.Name);
                // The field's type is known only at run time, so the generic AddComponent is built
                // by reflection. The type needs a public parameterless constructor.
                field.SetValue(script, isComponent ? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(made, null) : made);
            }
        }
    }

    private static void BuildBegin()
    {
        GameObject canvas = Make("Canvas");
        Begin begin = canvas.AddComponent<Begin>();
        // Begin is wired first, so the objects behind QiuXuan_btn and TotalCoinstext exist for
        // Item and Close to share.
        Wire(begin);
        Item item = canvas.AddComponent<Item>();
        item.QiuPanel = begin.QiuXuan_btn;
        // Made with new GameObject rather than Make, so it is not listed. Host.Prefab then removes
        // it from the scene, so Find never returns it.
        item.itemPrefab = new GameObject("item");
        item.itemPrefab.AddComponent<UnityEngine.UI.Image>();
        item.itemPrefab.AddComponent<UnityEngine.UI.Button>();
        Host.Prefab(item.itemPrefab);
        item.ItemSprites = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
        Wire(item);
        Close close = canvas.AddComponent<Close>();
        close.QiuPanel = begin.QiuXuan_btn;
        close.Zuanshi_text = begin.TotalCoinstext;
        Wire(close);
        // Nesting waits until all three scripts are wired, because the named objects come from
        // their fields.
        Nest("SangeAnniu_obj", "qiuxuanze_btn", "buyzuanshi", "start_btn");
        Nest("QiuXuan_btn", "grid", "btn", "qiubtn", "asdasd", "shiyong_obj", "jiesuoBtn");
        Nest("shiyong_obj", "shiyong_btn");
        Nest("jiesuoBtn", "jiesuo_btn");
        Nest("Image_gift_buy", "gift_close", "buy", "Gift_Panel");
        Nest("xiayiye_11", "xiayiye_1");
        Nest("xiayiye_22", "xiayiye_2");
        Nest("xiayiye_33", "xiayiye_3");
        Make("Preview").AddComponent<PinchZoomController>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // These are hidden after nesting. A hidden parent makes its children not live, so Find and
        // Click skip them as well.
        foreach (GameObject hidden in new[] { begin.QiuXuan_btn, begin.Image_gift_buy, begin.xiayiye_11, begin.xiayiye_22, begin.xiayiye_33, item.asdasd, item.shiyong_obj, close.jiesuoBtn })
        {
            hidden.SetActive(false);
        }
    }

    private static void BuildGame()
    {
        GameObject ball = Make("Sphere");
        // The ball starts two units above the first ring, which sits at the origin.
        ball.transform.position = new Vector3(0, 2, 0);
        Player player = ball.AddComponent<Player>();
        player.Sphere = ball;
        player.playerTransform = ball.transform;
        player._rigidbody = ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        ball.AddComponent<MeshRenderer>();
        player.collisionSound = ball.AddComponent<AudioSource>();
        player.force = 300;
        player.Cylinder = Make("Cylinder");
        // The ring prefab has 36 segments, the count that Play.Segments and the hit range assume.
        player.Scale = new GameObject("Scale") { tag = "Quan" };
        for (int i = 0; i < 36; i++)
        {
            GameObject segment = new GameObject("segment");
            segment.AddComponent<MeshCollider>();
            segment.AddComponent<MeshRenderer>();
            segment.transform.SetParent(player.Scale.transform);
        }
        Host.Prefab(player.Scale);
        // The prefab leaves the scene first, so only this copy under Cylinder is a live ring. Its
        // segments copy the MeshRenderer with a fresh Material.
        player.stage = UnityEngine.Object.Instantiate(player.Scale, Vector3.zero, Quaternion.identity, player.Cylinder.transform);
        player.iiimage = new GameObject("iiimage");
        Host.Prefab(player.iiimage);
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<SphereFollower>();
        // Wired last, so only the player fields still null get objects of their own.
        Wire(player);
        Nest("Panel", "reviveButton", "chongshi_Btn", "Gift_btn_Fuhuo", "ZhengChang_text", "Hei_text");
        Nest("giftPanel", "Gift_2_btn", "buy_btn", "Gift_Close_btn");
        // The panels start hidden, and their nested buttons go with them.
        player.Panel.SetActive(false);
        player.giftPanel.SetActive(false);
    }
}
