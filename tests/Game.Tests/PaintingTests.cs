/*
 * Plays level 5-1 from the start: the player walks right through a red puddle, takes its colour,
 * then crosses the canvas zone, whose stroke is expected to grow and then stop. Turning the
 * stopPaint switch is expected to disable painting and write SavedScreen.png into the test's data
 * folder. A chambre built with LoadPainting then shows that file as a sprite the size of the
 * screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PaintingTests : Play
{
    [Fact]
    public void APuddleColoursThePainterWhoseStrokesAreSavedAndShownBack()
    {
        Host.RegisterResource("Prefabs/Painter", Host.BuildAsset(() =>
        {
            GameObject painter = new GameObject("Painter");
            painter.AddComponent<Painting>();
            return painter;
        }));
        // The puddle at x = 1 comes before the canvas, which spans x from 2 to 4 around x = 3.
        LevelScene.Register("level5_1", 5, 1, game =>
        {
            new GameObject("ColorController").AddComponent<ColorController>();
            PaintController canvas = LevelScene.Zone<PaintController>("toile", 3, 0, 2);
            canvas.gameObject.AddComponent<SpriteRenderer>();
            canvas.painter = Resources.Load<GameObject>("Prefabs/Painter");
            ChangeColorTrigger puddle = LevelScene.Zone<ChangeColorTrigger>("Puddle", 1);
            puddle.gameObject.AddComponent<SpriteRenderer>().color = Color.red;
            puddle.numColor = 1;
            GameObject paintCamera = new GameObject("PaintCamera");
            paintCamera.AddComponent<Camera>();
            paintCamera.AddComponent<CaptureScript>();
            paintCamera.SetActive(false);
            new GameObject("StopPaint").AddComponent<TriggerStopPaint>()._cameraPaint = paintCamera;
        });
        Host.LoadSceneNow(Scenes.First);
        Host.Frame();
        Host.LoadSceneNow("level5_1");
        Host.Run(0.5f);

        // The arrow is pressed for one frame, and the 0.6 second run is expected to carry the
        // player through both zones.
        Input.Press(KeyCode.RightArrow);
        Host.Run(0.6f);
        Assert.Equal(Color.red, ColorController.control._color);
        Assert.Equal(Color.red, LevelScene.Chara.anim.GetComponent<SpriteRenderer>().color);
        LineRenderer stroke = GameObject.Find("toile").GetComponentInChildren<LineRenderer>();
        Assert.True(stroke.positionCount > 3);
        // After another second, the stroke's point count must hold steady over 0.2 seconds, which
        // shows the drawing has stopped.
        Host.Run(1);
        int drawn = stroke.positionCount;
        Host.Run(0.2f);
        Assert.Equal(drawn, stroke.positionCount);

        SwitchController.TurnSwitch("stopPaint", true);
        Host.Run(0.1f);
        Assert.False(GameObject.Find("toile").GetComponent<PaintController>().enabled);
        byte[] png = File.ReadAllBytes(Path.Combine(dataPath, "SavedScreen.png"));
        // Only the file's first four bytes are compared with the expected image header.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);

        // This replaces the chambre builder that LevelScene.Register added, so the next load
        // builds only the painting and its loader.
        Host.SceneBuilders["chambre"] = () =>
        {
            GameObject painting = new GameObject("Painting");
            painting.AddComponent<SpriteRenderer>();
            new GameObject("LoadPainting").AddComponent<LoadPainting>()._paint = painting;
        };
        Host.LoadSceneNow("chambre");
        FramesUntil(() => GameObject.Find("Painting").GetComponent<SpriteRenderer>().sprite != null);
        Sprite shown = GameObject.Find("Painting").GetComponent<SpriteRenderer>().sprite;
        Assert.Equal(Screen.width, shown.texture.width);
        Assert.Equal(Screen.height, shown.rect.height);
        Assert.Empty(Host.Errors);
    }
}
