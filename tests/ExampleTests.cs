/*
 * Plays each TouchScript example scene through Game.Play with a script of tap, drag and show
 * commands, then checks the printed output: rotation angles, colours, the order of listed objects
 * and scale. J25 also passes a function that reads the first show's text and builds the drag
 * commands from the circle positions it finds.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test for each of TouchScript's examples, played through the start.</summary>
public class ExampleTests
{
    [Fact]
    public void J24_BoardTurnsWithADragAroundIt()
    {
        // A drag from (200, 0) to (0, 200) is a quarter turn around the origin, and (0, 200) to
        // (-200, 0) is a second one, so the board should read 90 and then 180; the space after
        // each angle keeps 90 from matching the start of a longer number.
        var output = new Game().Play("drag 200 0 0 200; show Board; drag 0 200 -200 0; show Board", "Checkers");
        Game.InOrder(output, "Board turned 90 ", "Board turned 180 ");
    }

    [Fact]
    public void J25_ACircleDraggedOntoAnotherMergesWithIt()
    {
        var output = new Game().Play("show Container", "Colors", shown =>
        {
            // Each match captures a circle's x and y as printed, and the test needs all five
            // before it can pick the last one and the first one.
            var circles = Regex.Matches(shown, @"Circle\(Clone\) color=RGBA\([^)]*\) at \((\S+), (\S+),");
            Assert.Equal(5, circles.Count);
            // The last made is on top; taken far away first, it meets the first one afresh.
            return "drag " + circles[4].Groups[1].Value + " " + circles[4].Groups[2].Value + " 500 300; drag 500 300 "
                + circles[0].Groups[1].Value + " " + circles[0].Groups[2].Value + "; show Container";
        });
        var after = output.Substring(output.LastIndexOf("Container"));
        // After the merge, the final Container listing must still hold between one and four
        // circles.
        Assert.InRange(Regex.Matches(after, "Circle").Count, 1, 4);
        // The merged circle is a clone of a clone, and its scale must start with 1.x or 2.x, or be
        // exactly 2, which prints as "2," because whole numbers lose their decimals.
        Assert.Matches(@"Circle\(Clone\)\(Clone\)[^\n]* scale=\(([12]\.\d|2,)", after);
    }

    [Fact]
    public void J26_ATouchOnTheCubeIsRedirectedToItsTexture()
    {
        var output = new Game().Play("show Target; tap Cube; show Scene Camera; show Target; show Proxy; drag 300 300 300 300; show Proxy; tap Cube; show Target", "Cube");
        // The Target keeps the same position, so these three matches are the three show Target
        // commands, and each tap on the Cube must change the colour between them.
        var colors = Regex.Matches(output, @"Target at \(4616, -104, 0\) color=(RGBA\([^)]*\))");
        Assert.Equal(3, colors.Count);
        Assert.NotEqual(colors[0].Groups[1].Value, colors[1].Groups[1].Value);
        Assert.NotEqual(colors[1].Groups[1].Value, colors[2].Groups[1].Value);
        Game.InOrder(output, "? no active object Proxy", "Proxy [touch] 20x20");
    }

    [Fact]
    public void J27_EachTapGivesTheLogoAnotherColour()
    {
        var colors = Regex.Matches(new Game().Play("show Logo; tap Logo; show Logo; tap Logo; show Logo", "Multiuser"), @"color=RGBA\([^)]*\)");
        Assert.Equal(3, colors.Count);
        Assert.NotEqual(colors[0].Value, colors[1].Value);
        Assert.NotEqual(colors[1].Value, colors[2].Value);
    }

    [Fact]
    public void J28_APressedPhotoGoesOnTopAndAddClonesOne()
    {
        var output = new Game().Play("tap Photo1; show Container; tap Add; show Container", "Photos");
        // Tapping Photo1 moves it after Photo2 and Photo3 in the Container listing, and the clone
        // that Add makes comes after the second listing.
        Game.InOrder(output, "Photo2", "Photo3", "Photo1", "Photo2", "Photo3", "Photo1", "(Clone)");
    }

    [Fact]
    public void J29_EachButtonSetsTheImageColour()
    {
        var output = new Game().Play("tap Green; show Image; tap Blue; show Image; tap Red; show Image", "UI");
        // Each component prints without trailing zeros, so green shows as RGBA(0, 1, 0, 1).
        Game.InOrder(output, "Image color=RGBA(0, 1, 0, 1)", "Image color=RGBA(0, 0, 1, 1)", "Image color=RGBA(1, 0, 0, 1)");
    }
}
