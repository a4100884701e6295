/*
 * Runs launcher.exe under mono against a fresh registry directory that MONO_REGISTRY_PATH points
 * to, holding one value under the .NET CF key whose name is the version the launcher should find.
 * Launch writes that value, starts the launcher and, when keys are given, uses xdotool to focus
 * the dialog window and answer it from the keyboard. It asserts exit code 0 and returns everything
 * the launcher printed, which each fact compares with the expected ShellExecuteEx line or with
 * empty output.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// The launcher as a user starts it: mono launcher.exe, with the .NET CF value names in a
// registry of the test's own and the Yes/No box answered from the keyboard.
public class LauncherTests
{
    static readonly string Dir = Path.GetDirectoryName(typeof(LauncherTests).Assembly.Location);

    /// <summary>
    /// Only the launcher gets the registry variable; chmod and xdotool run without it.
    /// UseShellExecute must be false for both the output redirect and the environment change to
    /// apply.
    /// </summary>
    static Process Start(string file, string arguments, string registry = null)
    {
        var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
        if (registry != null) start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
        return Process.Start(start);
    }

    static string Launch(string cfValueName, string keys = null)
    {
        // A random temp directory per call keeps the facts from reading each other's registry.
        string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string key = Path.Combine(registry, "LocalMachine/software/microsoft/.netcompactframework");
        Directory.CreateDirectory(key);
        // The version is the value's name, not its data, so "2.0.7045.00" writes a value named
        // 2.0.7045.00 whose data is 1.
        File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"" + cfValueName + "\" type=\"string\">1</value></values>");
        using (Process launcher = Start("mono", Path.Combine(Dir, "launcher.exe"), registry))
        {
            if (keys != null)
            {
                // --sync waits until the window exists, and the one-second sleep gives the box
                // time to take keys before they are typed.
                Start("xdotool", "search --sync --name \"Ralmevia IM\" windowfocus --sync sleep 1").WaitForExit();
                Start("xdotool", "key " + keys).WaitForExit();
            }
            // Reading to the end before waiting keeps a full output pipe from stalling the
            // launcher.
            string output = launcher.StandardOutput.ReadToEnd();
            launcher.WaitForExit();
            Assert.Equal(0, launcher.ExitCode);
            return output;
        }
    }

    [Fact]
    public void WithCF2StartsTheMessengerBesideIt()
    {
        string messenger = Path.Combine(Dir, "RalmeviaIM.exe");
        string started = messenger + ".started";
        // The script touches a marker file when run, so the test can see that the launcher really
        // started it.
        File.WriteAllText(messenger, "#!/bin/sh\ntouch '" + started + "'\n");
        Start("chmod", "+x " + messenger).WaitForExit();
        try
        {
            Assert.Equal("ShellExecuteEx: opening " + messenger + "\n", Launch("2.0.7045.00"));
            // Polls at most 50 times, 100 ms apart, about five seconds, because the launcher can
            // exit before the started script has run.
            for (int i = 0; i < 50 && !File.Exists(started); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(started));
        }
        finally
        {
            File.Delete(messenger);
            File.Delete(started);
        }
    }

    [Fact]
    public void WithoutCF2YesOpensTheDownload()
    {
        Assert.Equal("ShellExecuteEx: opening https://downloads.example/releases/NETCFv2.wm.armv4i.cab\n", Launch("1.0.4292.00", "Return"));
    }

    [Fact]
    public void WithoutCF2NoEndsQuietly()
    {
        // Tab then Return answers the box, and the expected output is empty because nothing gets
        // opened.
        Assert.Equal("", Launch("1.0.4292.00", "Tab Return"));
    }
}
