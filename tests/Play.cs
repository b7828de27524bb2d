using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

/// <summary>
/// Runs the host as its own process (the game keeps static state) with a data folder and typed commands.
/// </summary>
public static class Play
{
    /// <summary>A 45 degree jump at the least power: 10 units, one platform on.</summary>
    public const string Jump = "down 960 540\ndrag 900 480\nwait 0.2\nup 900 480\n";

    /// <summary>A longer drag: 12 units.</summary>
    public const string LongJump = "down 960 540\ndrag 861 441\nwait 0.2\nup 861 441\n";

    public const string ToLevel1 = "wait 1\nclick play\nwait 1\nclick 1\nwait 3\n";

    /// <summary>Level_1 from its start: both platforms painted, then the finish and the results.</summary>
    public const string Level1 = Jump + "wait 2\n" + LongJump + "wait 2\n" + Jump + "wait 10\n";

    /// <summary>Level_2 from its start: 10 (paint, switch), 20 (hidden), 30 (paint), 40 (moving), then the finish.</summary>
    public const string Level2 = Jump + "wait 3\n" + Jump + "wait 1.5\n" + Jump + "wait 2\n" + Jump + "wait 3\n" + Jump + "wait 12\n";

    /// <summary>Too strong for the next platform: the player falls onto the hazard.</summary>
    public const string Overshoot = "down 960 540\ndrag 800 380\nwait 0.2\nup 800 380\n";

    public static string NewData()
    {
        return Directory.CreateTempSubdirectory("job").FullName;
    }

    public static string Run(string data, string script, params string[] options)
    {
        string output = Output(data, script, options);
        Assert.DoesNotContain("[exception]", output);
        return output;
    }

    public static string Output(string data, string script, params string[] options)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        foreach (string option in new[] { "--data", data, "--seed", "1" })
        {
            start.ArgumentList.Add(option);
        }
        foreach (string option in options)
        {
            start.ArgumentList.Add(option);
        }
        using (Process host = Process.Start(start))
        {
            var errors = host.StandardError.ReadToEndAsync();
            host.StandardInput.Write(script);
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            Assert.True(host.WaitForExit(120000));
            Assert.Equal("", errors.Result);
            return output;
        }
    }

    /// <summary>What the last `show` printed.</summary>
    public static string LastScreen(string output)
    {
        return output.Substring(output.LastIndexOf("scene ", StringComparison.Ordinal));
    }

    public static PlayerProfiler.SaveClass Save(string data, string file = "save.dat")
    {
        using (FileStream stream = File.OpenRead(Path.Combine(data, file)))
        {
            return (PlayerProfiler.SaveClass)new BinaryFormatter().Deserialize(stream);
        }
    }

    public static int Count(string output, string part)
    {
        return output.Split(part).Length - 1;
    }
}
