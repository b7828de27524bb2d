/*
 * Runs the host inside the test process, capturing its console output and feeding it commands
 * through a reader that marks the remove-ads purchase paid when the script reaches the line "#
 * pay". The in-process collection keeps this test from running alongside the rule tests, which
 * change the same console and game state.
 */
using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The remove-ads purchase, paid: only a test's own call can mark it, so the host runs in this process.
/// </summary>
[Collection("in-process")]
public class RemoveAdsPaidTests
{
    /// <summary>The typed commands; the line "# pay" marks the remove-ads purchase paid when it is read.</summary>
    class Script : StringReader
    {
        public Script(string text) : base(text)
        {
        }

        public override string ReadLine()
        {
            string line = base.ReadLine();
            // The line is still returned, so the host reads it just after the payment is marked.
            if (line == "# pay")
            {
                StandInStore.MarkPaid(PurchaseManager.RemoveAdsProductId);
            }
            return line;
        }
    }

    [Fact]
    public void RemoveAds_PaidDropsTheButtonAndReviveNeedsNoVideo()
    {
        string data = Play.NewData();
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Console.SetIn(new Script("wait 2\nshow\n# pay\nclick remove ads\nwait 1\nshow\n" + Play.ToLevel1 + Play.Jump + "wait 2\n"
            + Play.Overshoot + "wait 5\nshow\nclick revive\nwait 2\nshow\n"));
        try
        {
            // The finally block puts the console output back even if Main throws.
            Program.Main(new[] { "--data", data, "--seed", "1" });
        }
        finally
        {
            Console.SetOut(console);
        }

        string[] screens = output.ToString().Split("scene ");
        Assert.Contains("[Remove ads]", screens[1]);
        Assert.Contains("[store] purchase remove_ads: paid", screens[1]);
        Assert.Contains("[Play]\n[Settings]\n[Quit]\n", screens[2]);
        Assert.DoesNotContain("[Remove ads]", screens[2]);
        // Once paid, the game over menu has no Remove ads. Revive then puts the player back near x
        // 10 without showing a video.
        Assert.Contains("[Revive]\n[Settings]\n[Main menu]", screens[3]);
        Assert.Contains("player (10.", screens[4]);
        Assert.DoesNotContain("[ads] rewarded video shown", output.ToString());
        Assert.DoesNotContain("[exception]", output.ToString());
        Assert.True(Play.Save(data).adDisabled);
    }
}
