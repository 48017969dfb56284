using System.Collections.Generic;
using TouchScript.Behaviors.Visualizer;
using TouchScript.Examples.Checkers;
using TouchScript.Examples.Colors;
using TouchScript.Examples.Cube;
using TouchScript.Examples.Multiuser;
using TouchScript.Examples.Photos;
using TouchScript.Examples.UI;
using TouchScript.Gestures;
using TouchScript.Layers;
using UnityEngine;

/// <summary>
/// Scenes 3 to 8: one small scene for each of TouchScript's example scripts.
/// </summary>
public static partial class Scenes
{
    static void RegisterExamples()
    {
        Player.AddScene("Checkers", Checkers);
        Player.AddScene("Colors", Colors);
        Player.AddScene("Cube", Cube);
        Player.AddScene("Multiuser", Multiuser);
        Player.AddScene("Photos", Photos);
        Player.AddScene("UI", UI);
    }

    static GameObject ExampleScene(string camera = "Main Camera")
    {
        var go = Obj(camera);
        go.AddComponent<Camera>();
        atlas = Obj("Atlas").AddComponent<UIAtlas>();
        return go;
    }

    /// <summary>A board that turns with a drag around it.</summary>
    static void Checkers()
    {
        ExampleScene();
        var board = Obj("Board");
        Sprite(board, "board", 600, 600);
        Box(board, 600, 600);
        board.AddComponent<PinnedTransformGesture>();
        board.AddComponent<Board>();
    }

    /// <summary>Circles made from a prefab into the Container; dragged together they merge.</summary>
    static void Colors()
    {
        ExampleScene();
        var prefabs = Obj("Prefabs");
        var circle = Obj("Circle", prefabs);
        circle.AddComponent<Renderer>();
        Box(circle, 40, 40).isTrigger = true;
        circle.AddComponent<TransformGesture>();
        circle.AddComponent<Circle>();
        prefabs.SetActive(false);
        var colors = Obj("Colors");
        Obj("Container", colors);
        var script = colors.AddComponent<Colors>();
        script.Prefab = circle.transform;
        script.Total = 5;
    }

    /// <summary>Touches on the cube are begun again inside its render texture, where only the
    /// render texture's camera layer takes them.</summary>
    static void Cube()
    {
        var sceneCamera = ExampleScene("Scene Camera").AddComponent<CameraLayer>();
        var textureCamera = Obj("Camera", (Component)null, 5000, 0);
        textureCamera.AddComponent<Camera>();
        var init = Obj("Init");
        var layers = init.AddComponent<LayerDelegate>();
        layers.RenderTextureLayer = textureCamera.AddComponent<CameraLayer>();
        init.AddComponent<Init>();
        var cube = Obj("Cube");
        Sprite(cube, "cube", 200, 200);
        Box(cube, 200, 200);
        cube.AddComponent<MetaGesture>();
        layers.Source = cube.AddComponent<RedirectInput>();
        // The texture's middle, (256, 256), seen by the texture's camera.
        var target = Obj("Target", (Component)null, 5000 + 256 - Screen.width / 2f, 256 - Screen.height / 2f);
        Box(target, 100, 100);
        Tap(target);
        target.AddComponent<Renderer>();
        target.AddComponent<Logo>();
        var proxy = Obj("Proxy");
        Sprite(proxy, "touch", 20, 20);
        proxy.AddComponent<CustomTouchProxy>();
    }

    /// <summary>A logo whose colour changes with each tap.</summary>
    static void Multiuser()
    {
        ExampleScene();
        var logo = Obj("Logo");
        Box(logo, 300, 150);
        Tap(logo);
        logo.AddComponent<Renderer>();
        logo.AddComponent<Logo>();
    }

    /// <summary>Photos that come on top when pressed, and a button that adds one more.</summary>
    static void Photos()
    {
        ExampleScene();
        var container = Obj("Container").AddComponent<Container>();
        for (int i = 1; i <= 3; i++)
        {
            var photo = Obj("Photo" + i, container, -500 + 250 * i, 0);
            Sprite(photo, "photo" + i, 200, 150);
            Box(photo, 200, 150);
            photo.AddComponent<PressGesture>();
        }
        Button("Add", null, 0, -300, container.Add);
    }

    /// <summary>An image and three buttons that set its colour.</summary>
    static void UI()
    {
        ExampleScene();
        var image = Obj("Image");
        image.AddComponent<UnityEngine.UI.Image>();
        var setColor = image.AddComponent<SetColor>();
        setColor.Colors = new List<Color> { Color.red, Color.green, Color.blue };
        Button("Red", null, -150, -200, () => setColor.Set(0));
        Button("Green", null, 0, -200, () => setColor.Set(1));
        Button("Blue", null, 150, -200, () => setColor.Set(2));
    }
}
