// A level's scene as its scene file would hold it: the registry reset, a DataControl copy that
// refills the registry, the transition gauge, the main camera, "CinematicScripts", the
// GameController, the ground, and the player "vridniX" under "Livings".
using System;
using UnityEngine;

public static class LevelScene
{
    /// <summary>
    /// These are layer indices, and the character's masks take them as bits: 1 &lt;&lt; GroundLayer
    /// is 512 and 1 &lt;&lt; WallLayer is 1024.
    /// </summary>
    public const int PlayerLayer = 8, GroundLayer = 9, WallLayer = 10;

    /// <summary>Registers the level's builder, so a reload (a death) builds it again.</summary>
    public static void Register(string name, int world, int level, Action<GameController> extra = null, Func<GameObject> player = null)
    {
        // The lambda captures world, level, extra and the player factory, so each load of this
        // name, a reload included, rebuilds the whole scene with fresh objects.
        Host.SceneBuilders[name] = () => Build(world, level, extra, player ?? Player);
        // This builder is added only when absent, so a chambre builder that a test set earlier
        // stays in place.
        if (!Host.SceneBuilders.ContainsKey("chambre")) Host.SceneBuilders["chambre"] = () => Build(0, 0, null, Player);
        // The exit the level loads by path is a trigger collider whose ExitController has fakeExit
        // set.
        Host.RegisterResource("Prefabs/Interactive Objects/new sortie", Host.BuildAsset(() =>
        {
            GameObject portal = new GameObject("new sortie");
            portal.AddComponent<BoxCollider2D>().isTrigger = true;
            portal.AddComponent<ExitController>().fakeExit = true;
            return portal;
        }));
        // The saving icon starts fully transparent, with alpha 0, and carries FadeColor.
        Host.RegisterResource("Prefabs/Others/saving", Host.BuildAsset(() =>
        {
            GameObject saving = new GameObject("saving");
            GameObject icon = new GameObject("Icon");
            icon.transform.SetParent(saving.transform);
            icon.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            icon.AddComponent<FadeColor>();
            return saving;
        }));
    }

    static void Build(int world, int level, Action<GameController> extra, Func<GameObject> player)
    {
        new GameObject("Init").AddComponent<Init>();
        Gauge();

        GameObject cam = Scenes.MainCamera();
        cam.AddComponent<SmoothCamera2D>();
        cam.AddComponent<CameraZoom>();
        GameObject cinematic = new GameObject("CinematicScripts");
        cinematic.AddComponent<ChangeScene>();
        cinematic.AddComponent<MoveCharacter>();
        cinematic.AddComponent<ChangeCamera>();

        GameObject controller = new GameObject("GameController");
        controller.tag = "GameController";
        GameController game = controller.AddComponent<GameController>();
        game.numMonde = world;
        game.numLevel = level;

        GameObject ground = new GameObject("Ground");
        ground.layer = GroundLayer;
        // With its centre at y = -1 and a 200 by 1 box, the ground spans x from -100 to 100 and
        // has its top at y = -0.5.
        ground.transform.position = new Vector3(0, -1, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);

        GameObject livings = new GameObject("Livings");
        player().transform.SetParent(livings.transform);
        // This runs after the player is in place and receives the GameController, so a test's
        // zones and objects are rebuilt on every reload too.
        extra?.Invoke(game);
        // DataControl is created last, after the player and anything that extra adds.
        new GameObject("DataControl").AddComponent<DataControl>();
    }

    /// <summary>The scene-transition gauge: six sliders on a canvas of their own.</summary>
    public static TransitionJaugeScript Gauge()
    {
        GameObject canvas = new GameObject("CanvasJauge");
        canvas.AddComponent<Canvas>();
        TransitionJaugeScript gauge = canvas.AddComponent<TransitionJaugeScript>();
        gauge.myCanvas = canvas.GetComponent<Canvas>();
        gauge.valuePlus = 0.5f;
        // The six sliders, Jauge0 to Jauge5, are children of the canvas and fill lesJauge in the
        // same order.
        gauge.lesJauge = new UnityEngine.UI.Slider[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject slider = new GameObject("Jauge" + i);
            slider.transform.SetParent(canvas.transform);
            gauge.lesJauge[i] = slider.AddComponent<UnityEngine.UI.Slider>();
        }
        return gauge;
    }

    /// <summary>The dash effects a dashing character loads, as their prefabs hold them.</summary>
    public static void RegisterDashEffects()
    {
        // Each foreach iteration has its own fx, so each built asset takes its own path as its
        // name.
        foreach (string fx in new[] { "Prefabs/FX/FXDash", "Prefabs/FX/TraineeDash" })
            Host.RegisterResource(fx, Host.BuildAsset(() =>
            {
                GameObject go = new GameObject(fx);
                go.AddComponent<ParticleSystem>();
                return go;
            }));
    }

    /// <summary>The player as its prefab holds it: mouth, feet and animated sprite as children.</summary>
    public static GameObject Player()
    {
        GameObject player = new GameObject("vridniX");
        player.tag = "Player";
        player.layer = PlayerLayer;
        // A box 0.8 high centred at y = -0.1 has its bottom at -0.5, which is the ground's top,
        // and with gravityScale 0 it stays there instead of falling.
        player.transform.position = new Vector3(0, -0.1f, 0);
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.8f);
        // A second box of the same size acts as a trigger alongside the solid one.
        BoxCollider2D trigger = player.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(0.5f, 0.8f);
        trigger.isTrigger = true;
        CharacterControllerScript chara = player.AddComponent<CharacterControllerScript>();
        chara.controlOK = true;
        chara.whatIsGround = 1 << GroundLayer;
        chara.whatIsSolDur = 1 << GroundLayer;
        chara.whatIsWall = 1 << WallLayer;
        chara.lengthRay = 0.3f;
        chara.waitEnd = 0.01f;
        foreach (string part in new[] { "Bouche", "GroundCheck", "Visual" })
        {
            GameObject child = new GameObject(part);
            // With worldPositionStays set to false, each child sits at the player's own position;
            // only GroundCheck gets no SpriteRenderer or Animator.
            child.transform.SetParent(player.transform, false);
            if (part != "GroundCheck")
            {
                child.AddComponent<SpriteRenderer>();
                child.AddComponent<Animator>();
            }
        }
        return player;
    }

    /// <summary>
    /// The player is looked up by name on each use, so a reload's new player is found; with no
    /// active vridniX, GameObject.Find returns null and the call throws.
    /// </summary>
    public static CharacterControllerScript Chara { get { return GameObject.Find("vridniX").GetComponent<CharacterControllerScript>(); } }

    /// <summary>A trigger zone of the level, with its script.</summary>
    public static T Zone<T>(string name, float x, float y = 0, float size = 1) where T : Component
    {
        GameObject zone = new GameObject(name);
        zone.transform.position = new Vector3(x, y, 0);
        BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        return zone.AddComponent<T>();
    }
}
