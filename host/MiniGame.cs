/*
 * Builds scene 2 from GameScene's initializer: the shop and pause parts, a freezer started by taps
 * on a full-screen blocker, and a MiniGameManager with two hidden items. Each item is wired to its
 * own line slot, fades, particle effects and flying object, and the mini-game sequence is filled
 * last.
 */
using UnityEngine;

/// <summary>
/// Scene 2, MiniGame: two hidden items with their line slots, shop, pause and freezer.
/// </summary>
public static partial class Scenes
{
    static void MiniGame()
    {
        var initializer = GameScene();
        var root = initializer.transform;
        ShopPart(root);
        PausePart(root);

        // Five taps on the frosty window behind everything start the freeze.
        var freezerGo = Obj("Freezer", root);
        var freezer = freezerGo.AddComponent<Freezer>();
        // The blocker's two depths: behind everything at z = 10, or in front at z = -50.
        freezer.blockingColliderBehind = new Vector3(0, 0, 10);
        freezer.blockingColliderForward = new Vector3(0, 0, -50);
        // Starts at z = 10, the same depth as blockingColliderBehind.
        var blocker = Obj("FreezeBlocker", freezerGo, 0, 0, 10);
        Box(blocker, 1280, 720);
        freezer.gesture = Tap(blocker);
        freezer.mainPart = Obj("Frost", freezerGo, 0, 0, -45);
        Sprite(freezer.mainPart, "frost", 1280, 720);
        var frost = Fades(freezer.mainPart, 0, false, 1);
        // The frost's second fade waits 4 seconds before it runs.
        frost[1].delay = 4;

        var items = Obj("Items", root);
        var manager = items.AddComponent<MiniGameManager>();
        manager.levelNumber = 2;
        // Items at (-300, 100) and (300, 150).
        manager.items = new[] { Hidden(items, 1, -300, 100), Hidden(items, 2, 300, 150) };
        initializer.FillMiniGameSequence();
    }

    /// <summary>A hidden item, its line slot, and the effect that flies from one to the other.</summary>
    static MiniGameItem Hidden(GameObject parent, int n, float x, float y)
    {
        var go = Obj("Hidden" + n, parent, x, y, -1);
        var item = go.AddComponent<MiniGameItem>();
        Sprite(go, "hidden" + n, 80, 80);
        item.thisCollider = Box(go, 80, 80);
        item.gesture = Tap(go);
        item.spriteFadeIn = Tween<TweenAlpha>(go, 0.5f, false);
        item.spriteFadeIn.to = 0;
        item.glowEffect = Particles("Glow" + n, go.transform);
        item.highlightEffect = Particles("Highlight" + n, go.transform);
        item.effectsTransform = go.transform;
        // Line slots at x = -100 for item 1 and x = 100 for item 2, both at y = -300.
        var line = Obj("Line" + n, parent, -100 + 200 * (n - 1), -300, -1);
        Sprite(line, "line" + n, 80, 80);
        item.linePosition = line.transform;
        item.lineFadeIn = Tween<TweenAlpha>(line, 0.5f, false);
        item.lineFadeIn.from = 0;
        var fly = Obj("Fly" + n, parent, x, y, -2);
        item.move = Move(fly, Vector3.zero, Vector3.zero, 1);
        item.trailEffect = fly.AddComponent<ParticleSystem>();
        return item;
    }
}
