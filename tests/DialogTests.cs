using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SybeVo.Windows.Forms;
using SybeVo.WMDevice.ColorDialog;
using ColorDialog = SybeVo.Windows.Forms.ColorDialog;
using Xunit;

// The colour-dialog library: its factories' dialogs shown under Xvfb and answered from
// the keyboard and the menu bar, on the device settings of the coredll stand-in.
[Collection("dialogs")]
public class DialogTests : IDisposable
{
    public DialogTests()
    {
        Environment.SetEnvironmentVariable("COREDLL_PLATFORM", "PocketPC");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("COREDLL_PLATFORM", null);
    }

    // Shows the dialog; once it is up, presses the keys and then clicks a menu item of the menu bar
    // (Select is the first, Cancel the second), if one is named. A dialog that is still open 10
    // seconds later is closed, so that the test fails instead of waiting.
    static DialogResult Show(Form dialog, string keys, string menu = null)
    {
        dialog.Shown += (sender, e) =>
        {
            string script = "xdotool windowfocus --sync " + dialog.Handle + "; sleep 1;"
                + (keys != null ? " xdotool key --delay 100 " + keys + ";" : "")
                + (menu != null ? " xdotool mousemove " + (dialog.Left + (menu == "Select" ? 20 : 60)) + " " + (dialog.Top + 9) + " sleep 0.5 click 1;" : "");
            new Thread(() =>
            {
                Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false }).WaitForExit();
                Thread.Sleep(10000);
                try { dialog.BeginInvoke(new Action(() => dialog.Close())); } catch (Exception) { }
            }).Start();
        };
        return dialog.ShowDialog();
    }

    [Theory]
    [InlineData("Right Return", 255, 255, 128)]  // the next cell
    [InlineData("Down Return", 255, 0, 0)]       // a row of 8 down
    [InlineData("Left Return", 255, 255, 255)]   // before the first cell wraps to the last
    [InlineData("Up Return", 255, 255, 255)]     // above the first row wraps to the last cell
    [InlineData("Down Down Down Down Down Down Return", 255, 128, 128)]  // below the last row wraps to the first
    public void SmartphoneColorDialogMovesOnTheGridAndReturnsTheFocusedColour(string keys, int r, int g, int b)
    {
        Environment.SetEnvironmentVariable("COREDLL_PLATFORM", "SmartPhone");
        using (ColorDialog dialog = ColorDialogFactory.MakeColorDialog())
        {
            Assert.IsNotType<ColorDialogPPC>(dialog);
            Assert.Equal(DialogResult.OK, Show(dialog, keys));
            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), dialog.Color.ToArgb());
        }
    }

    [Fact]
    public void CancelGivesAnEmptyColour()
    {
        using (ColorDialog dialog = ColorDialogFactory.MakeColorDialog())
        {
            Assert.Equal(DialogResult.Cancel, Show(dialog, "Right", "Cancel"));
            Assert.Equal(Color.Empty, dialog.Color);
        }
    }

    [Theory]
    [InlineData("Right Right Down", 128, 255, 0)]  // the grid used last
    [InlineData("Left Up", 0, 0, 1)]               // Left from the first cell goes to Blue, Up raises it
    [InlineData("Left Up Right Right", 255, 255, 128)]  // Right from Blue goes back to the grid
    public void PocketPCColorDialogSelectsTheColourOfTheAreaUsedLast(string keys, int r, int g, int b)
    {
        using (ColorDialog dialog = ColorDialogFactory.MakeColorDialog())
        {
            Assert.IsType<ColorDialogPPC>(dialog);
            Assert.Equal(DialogResult.OK, Show(dialog, keys, "Select"));
            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), dialog.Color.ToArgb());
        }
    }

    [Fact]
    public void PocketPCBaseHueDialogSetsColourAndIndex()
    {
        using (BaseHueDialog dialog = BaseHueDialogFactory.MakeColorDialog())
        {
            Assert.IsType<BaseHueDialogPPC>(dialog);
            dialog.Index = 300;
            // Focus starts on the first box; back from it is the number box.
            Assert.Equal(DialogResult.OK, Show(dialog, "shift+Tab Up", "Select"));
            Assert.Equal(301, dialog.Index);
            Assert.Equal(dialog.BaseHueIndex.Get(301), dialog.Color);
        }
        using (BaseHueDialog dialog = BaseHueDialogFactory.MakeColorDialog())
        {
            dialog.Index = 300;
            Assert.Equal(DialogResult.Cancel, Show(dialog, "shift+Tab Up", "Cancel"));
            Assert.Equal(0, dialog.Index);
            Assert.Equal(Color.Empty, dialog.Color);
        }
    }

    [Fact]
    public void SmartphoneBaseHueDialogSetsColourAndIndex()
    {
        Environment.SetEnvironmentVariable("COREDLL_PLATFORM", "SmartPhone");
        using (BaseHueDialog dialog = BaseHueDialogFactory.MakeColorDialog())
        {
            Assert.IsType<BaseHueDialogSP>(dialog);
            dialog.Index = 511;
            Assert.Equal(DialogResult.OK, Show(dialog, "Down Return"));
            Assert.Equal(510, dialog.Index);
            Assert.Equal(dialog.BaseHueIndex.Get(510), dialog.Color);
        }
        using (BaseHueDialog dialog = BaseHueDialogFactory.MakeColorDialog())
        {
            dialog.Index = 511;
            Assert.Equal(DialogResult.Cancel, Show(dialog, "Down", "Cancel"));
            Assert.Equal(0, dialog.Index);
            Assert.Equal(Color.Empty, dialog.Color);
        }
    }

    [Fact]
    public void BaseHueIndexesGiveTheMonoBarTheHueCircleAndTheTypicalColours()
    {
        BaseHue hue = new BaseHue();
        Assert.Equal(Color.FromArgb(0, 0, 0), hue.Get(0));
        Assert.Equal(Color.FromArgb(255, 255, 255), hue.Get(255));
        Assert.Equal(Color.FromArgb(255, 0, 12), hue.Get(511));     // the bright circle's end, back at red
        // Dark Red, Green, Dark Yellow, Dark Blue, Violet, Teal, Gray-25%, Gray-50%, Red,
        // Bright Green, Yellow, Blue, Pink, Turquoise, as the dialog lists them.
        int[][] typical = {
            new[] {128, 0, 0}, new[] {0, 128, 0}, new[] {128, 128, 0}, new[] {0, 0, 128}, new[] {128, 0, 128},
            new[] {0, 128, 128}, new[] {192, 192, 192}, new[] {128, 128, 128}, new[] {255, 0, 0}, new[] {0, 255, 0},
            new[] {255, 255, 0}, new[] {0, 0, 255}, new[] {255, 0, 255}, new[] {0, 255, 255} };
        for (int i = 0; i < typical.Length; i++)
            Assert.Equal(Color.FromArgb(typical[i][0], typical[i][1], typical[i][2]).ToArgb(), hue.Get(hue.GetTypicalColorNumber(i)).ToArgb());
    }

    // Writes dialogs.dll.0407.mui beside the library with the strings of the first count ids
    // (1000 Cancel, 1001 Select, 1100..1117 the colour names, 1200 Color, 1300..1302 R, G, B),
    // built by the mingw resource compiler and linker.
    static string WriteMui(int count)
    {
        int[] ids = new[] { 1000, 1001 }.Concat(Enumerable.Range(1100, 18)).Concat(new[] { 1200, 1300, 1301, 1302 }).Take(count).ToArray();
        string dir = Path.GetDirectoryName(typeof(BaseHue).Assembly.Location), rc = Path.Combine(dir, "strings.rc");
        File.WriteAllText(rc, "STRINGTABLE\nBEGIN\n" + string.Concat(ids.Select(id => " " + id + " \"text " + id + "\"\n")) + "END\n");
        string mui = Path.Combine(dir, "dialogs.dll.0407.mui");
        Process.Start(new ProcessStartInfo("sh", "-c \"i686-w64-mingw32-windres --preprocessor=cpp strings.rc -O coff -o strings.o && i686-w64-mingw32-ld --dll -e 0 -o '" + mui + "' strings.o\"") { UseShellExecute = false, WorkingDirectory = dir }).WaitForExit();
        File.Delete(rc);
        File.Delete(Path.Combine(dir, "strings.o"));
        return mui;
    }

    [Theory]
    [InlineData(24, "text 1200", "text 1001", "text 1000")]
    [InlineData(23, "Color", "Select", "Cancel")]   // a short file leaves every default
    public void LabelsComeFromTheMuiFileOfTheCulture(int count, string title, string select, string cancel)
    {
        string mui = WriteMui(count);
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (ColorDialog dialog = ColorDialogFactory.MakeColorDialog())
            {
                Assert.Equal(title, dialog.Text);
                Assert.Equal(select, dialog.Menu.MenuItems[0].Text);
                Assert.Equal(cancel, dialog.Menu.MenuItems[1].Text);
            }
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
            File.Delete(mui);
        }
    }

    [Fact]
    public void PlatformInfoReadsTheDevice()
    {
        Environment.SetEnvironmentVariable("COREDLL_OEMINFO", "Test Device");
        try
        {
            Assert.Equal(PlatformInfo.Platform.PocketPC, PlatformInfo.GetPlatform());
            Environment.SetEnvironmentVariable("COREDLL_PLATFORM", "SmartPhone");
            Assert.Equal(PlatformInfo.Platform.Smartphone, PlatformInfo.GetPlatform());
            Environment.SetEnvironmentVariable("COREDLL_PLATFORM", "Other");
            Assert.Equal(PlatformInfo.Platform.WindowsCE, PlatformInfo.GetPlatform());
            Assert.Equal("Test Device", PlatformInfo.GetOEMInfo());
        }
        finally
        {
            Environment.SetEnvironmentVariable("COREDLL_OEMINFO", null);
        }
    }
}
