/*
 * Drives the level editor and the outline merger with simulated mouse and keys. EditorScene builds
 * the editor's scene by hand: a block prefab registered as a resource, the block sprites, the
 * light tables, the camera with its grid, and GenerateLevel and BuildController wired to the Level
 * and Editor objects. MouseAt turns a world point into a screen position for the main camera, and
 * Click presses and releases a button across two frames. The tests check block placement and
 * shaping, moving, deleting, scrolling and play testing, and the merging of overlapping square
 * colliders into one path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : Play
{
    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        // Distinct names let a failing assertion show which sprite was chosen.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = "bloc" + i };
        return sprites;
    }

    /// <summary>The mouse over a world point, seen from the main camera at the origin.</summary>
    static void MouseAt(float x, float y)
    {
        Camera cam = Camera.main;
        // The camera is orthographic and centred at the origin, so the view spans ±halfWidth
        // across and ±orthographicSize up; with size 5 on a 1600×900 screen halfWidth is
        // 5×1600/900 ≈ 8.89, world x 0 maps to 800 and world y 5 to 900.
        float halfWidth = cam.orthographicSize * Screen.width / Screen.height;
        Input.mousePosition = new Vector3((x / halfWidth + 1) / 2 * Screen.width, (y / cam.orthographicSize + 1) / 2 * Screen.height, 0);
        // The frame lets the editor read the new mouse position before the next input.
        Host.Frame();
    }

    static void Click(int button)
    {
        // The button is held for one frame and released in the next, so both the press and the
        // release are seen.
        Input.SetMouseButton(button, true);
        Host.Frame();
        Input.SetMouseButton(button, false);
        Host.Frame();
    }

    static void EditorScene()
    {
        Host.RegisterResource("Level Editor/Blocs/Bloc", Host.BuildAsset(() =>
        {
            GameObject bloc = new GameObject("Bloc");
            // The block prefab is on layer 13 with a 0.5 collider, matching the 0.5 spacing the
            // placement assertions expect.
            bloc.layer = 13;
            bloc.AddComponent<SpriteRenderer>();
            bloc.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            bloc.AddComponent<BlocScript>();
            // DragAndDrop is added by its name in the Game assembly instead of by a type
            // reference.
            bloc.AddComponent(Type.GetType("DragAndDrop, Game"));
            return bloc;
        }));
        Host.RegisterResource("Level Editor/Characters/vridniX", Host.BuildAsset(() => new GameObject("vridniX")));
        GameObject cam = Scenes.MainCamera();
        cam.AddComponent<gridOverlay>().lineMaterial = new Material();
        cam.AddComponent<EditorMoveCameraArrows>();
        new GameObject("Blocs");
        // World 0 gets 14 block sprites, and the light tables get 2, 2, 4, 4 and 4 sprites; the
        // shaping test below reads indices 4 and 2 from the world's sprites.
        new GameObject("StockImages").AddComponent<StockImages>()._worlds = new[] { new StockImages.World { _blocs = Sprites(14) } };
        TabLights lights = new GameObject("TabLights").AddComponent<TabLights>();
        lights.BlocsBords = Sprites(2); lights.BlocsTranches = Sprites(2); lights.BlocsBouts = Sprites(4); lights.BlocsSeuls = Sprites(4); lights.BlocsCoins = Sprites(4);
        GameObject start = new GameObject("vridniX");
        start.tag = "ObjectEditor";
        GameObject level = new GameObject("Level");
        // Level stays inactive until play testing turns it on, as the test checks after
        // LaunchLevel.
        level.SetActive(false);
        GameObject editor = new GameObject("Editor");
        GameObject builder = new GameObject("BuildController");
        GenerateLevel generate = builder.AddComponent<GenerateLevel>();
        generate._level = level; generate._editor = editor; generate._parent = level; generate._levelWalls = level;
        builder.AddComponent<BuildController>()._textInfo = Text("Info").GetComponent<Text>();
    }

    [Fact]
    public void ClicksMakeBlocksShapedByTheirNeighboursThatMoveDeleteAndPlayTest()
    {
        StartThenLoad("editor", EditorScene);
        Sprite[] sprites = GameObject.Find("StockImages").GetComponent<StockImages>()._worlds[0]._blocs;
        MouseAt(0, 0);
        Click(0);
        MouseAt(0.5f, 0);
        Click(0);
        // Blocks are named in creation order, bloc 0 then bloc 1.
        GameObject first = GameObject.Find("bloc 0"), second = GameObject.Find("bloc 1");
        Assert.Equal(new Vector3(0.5f, 0, 0), second.transform.position);
        // Each block's sprite depends on its neighbour: the block with a neighbour on its right
        // gets sprite 4, the one with a neighbour on its left gets sprite 2.
        Assert.Same(sprites[4], first.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(sprites[2], second.GetComponent<SpriteRenderer>().sprite);

        // Tab puts the editor in its move mode, which the Info text reports.
        Line(KeyCode.Tab);
        Assert.Equal("Move", TextOf("Info"));
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetKey(KeyCode.RightControl, true);
        // Dragged to (2.1, 1.4) with right Control held, the block lands on (2, 1.5), the nearest
        // point on the 0.5 grid.
        MouseAt(2.1f, 1.4f);
        Input.SetKey(KeyCode.RightControl, false);
        Input.SetMouseButton(0, false);
        Host.Frame();
        Assert.Equal(new Vector3(2, 1.5f, 0), second.transform.position);

        MouseAt(0, 0);
        // A right click deletes the block under the mouse; the comparison with null uses Unity's
        // equality, which is true for a destroyed object.
        Click(1);
        Assert.True(first == null);
        Assert.Equal(1, GameObject.Find("Blocs").transform.childCount);

        Line(KeyCode.RightArrow);
        // The right arrow moves the camera by 0.5 and the grid's start moves with it.
        Assert.Equal(0.5f, Camera.main.transform.position.x);
        Assert.Equal(0.5f, Camera.main.GetComponent<gridOverlay>().startX);

        GenerateLevel play = GameObject.Find("BuildController").GetComponent<GenerateLevel>();
        // LaunchLevel toggles play testing: the first call shows Level, hides Editor and puts the
        // player first among Level's children, the second call brings the editor back.
        play.LaunchLevel();
        Assert.True(play._playTest);
        Assert.True(GameObject.Find("Level").activeSelf);
        Assert.Null(GameObject.Find("Editor"));
        Assert.Equal("vridniX", play._level.transform.GetChild(0).name);
        play.LaunchLevel();
        Assert.False(play._playTest);
        Assert.NotNull(GameObject.Find("Editor"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ReturnMergesOverlappingSquaresIntoOneLevelOutline()
    {
        StartThenLoad("clip", () =>
        {
            GameObject walls = new GameObject("Walls");
            foreach (float x in new[] { 0f, 1f })
            {
                GameObject square = new GameObject("Square");
                square.transform.SetParent(walls.transform);
                square.transform.position = new Vector3(x, 0, 0);
                // Each square is 2 wide, from -1 to 1 around its centre, so the squares at x 0 and
                // x 1 overlap between 0 and 1 and their union runs from x -1 to 2 and y -1 to 1.
                square.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
            }
            GameObject clip = new GameObject("Clip");
            clip.AddComponent<ClipController>();
            clip.AddComponent<ClipView>()._parent = walls;
        });
        // Return merges the walls: the result is a single path on LevelCollider, every point of it
        // on the union's outer edges, and the source colliders are gone from Walls.
        Line(KeyCode.Return);
        PolygonCollider2D level = GameObject.Find("LevelCollider").GetComponent<PolygonCollider2D>();
        Assert.Equal(1, level.pathCount);
        Vector2[] outline = level.GetPath(0);
        Assert.All(outline, p => Assert.True(p.x == -1 || p.x == 2 || p.y == -1 || p.y == 1));
        Assert.Equal(-1f, System.Linq.Enumerable.Min(outline, p => p.x));
        Assert.Equal(2f, System.Linq.Enumerable.Max(outline, p => p.x));
        Assert.Empty(GameObject.Find("Walls").GetComponentsInChildren<PolygonCollider2D>());
    }
}
