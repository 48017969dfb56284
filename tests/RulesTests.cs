using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, run in this process through the stand-in engine.</summary>
[Collection("in-process")]
public class RulesTests
{
    static RatioFixer Fixer(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        var go = new GameObject("fixer");
        go.AddComponent<Camera>();
        var fixer = go.AddComponent<RatioFixer>();
        ((IInitialiazable)fixer).Initialize();
        Screen.width = 1280;
        return fixer;
    }

    [Fact]
    public void RatioFixerOverloadsScaleWhatTheirFlagsName()
    {
        var fixer = Fixer(1440, 720);
        var box = new GameObject("box").AddComponent<BoxCollider2D>();
        box.size = new Vector2(100, 40);
        box.offset = new Vector2(8, 8);
        fixer.Adjust(box, false, true);
        Assert.Equal(new Vector2(112.5f, 40), box.size);
        Assert.Equal(new Vector2(9, 9), box.offset);
        fixer.Adjust(box, false, true, false, true);
        Assert.Equal(new Vector2(112.5f, 45), box.size);
        Assert.Equal(new Vector2(9, 10.125f), box.offset);
    }
}
