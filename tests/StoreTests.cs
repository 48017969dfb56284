/*
 * Runs store purchases end to end in this process: the module initializer gives each run its own
 * prefs file, Play registers the scenes, captures output and feeds script commands into the chosen
 * scene, and each test approves purchases first, then checks the printed coins, purchase messages
 * and whether ads appear.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Purchases that the store processes: the store stand-in approves only when a test asks it to,
/// so these load their scenes in this process through the start's scene code.
/// </summary>
[Collection("in-process")]
public class StoreTests
{
    [ModuleInitializer]
    internal static void OwnPrefs()
    {
        // Runs once when the assembly loads; a new GUID file name keeps each test run's saved
        // prefs apart from every other run.
        System.Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".txt"));
    }

    public static string Play(int scene, string commands)
    {
        Scenes.Register();
        var output = new StringWriter();
        Player.output = output;
        Commands.Start(scene);
        // Commands are written on one line separated by "; " and turned into one command per line
        // for the reader.
        new Commands().Run(new StringReader(commands.Replace("; ", "\n")));
        return output.ToString();
    }

    [Fact]
    public void J14_AProcessedCoinsPurchaseAddsItsCoins()
    {
        UnityPurchasing.ApprovePurchases();
        var output = Play(1, "wait 1; show Coins; tap ShopButton; wait 0.5; tap ToCoins; wait 0.5; tap Offer1; show Coins");
        var coins = Regex.Matches(output, "Coins \"(\\d+)\"");
        // The first match is the count before the purchase, the second after; buying Offer1 must
        // add exactly 20.
        Assert.Equal(int.Parse(coins[0].Groups[1].Value) + 20, int.Parse(coins[1].Groups[1].Value));
        Game.InOrder(output, "In ProcessPurchase", "coins20 - success.", "Coins \"");
    }

    [Fact]
    public void J15_AProcessedRemoveAdsPurchaseRemovesAdsAndItsButton()
    {
        UnityPurchasing.ApprovePurchases();
        var output = Play(0, "wait 2.5; tap MapBack; wait 2.5; tap RemoveAds; show Menu");
        Game.InOrder(output, "In ProcessPurchase remove_ads - success.", "Menu 100x100");
        Assert.DoesNotContain("RemoveAds", output.Substring(output.LastIndexOf("Menu 100x100")));
        // A second run, in scene 1, must still see the removal: pausing and exiting must print
        // neither a banner nor an interstitial ad.
        output = Play(1, "net lan; wait 4; tap PauseButton; wait 0.5; tap SaveExit; wait 4");
        Assert.DoesNotContain("ad: banner", output);
        Assert.DoesNotContain("ad: interstitial", output);
    }
}
