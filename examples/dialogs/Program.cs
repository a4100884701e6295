using System;
using SybeVo.Windows.Forms;

// Opens the colour dialog and the base hue dialog that the factories give for this platform and
// prints what was chosen.
static class Program
{
    static void Main()
    {
        ColorDialog color = ColorDialogFactory.MakeColorDialog();
        Console.WriteLine("{0}: {1} {2}", color.GetType().Name, color.ShowDialog(), color.Color);

        BaseHueDialog hue = BaseHueDialogFactory.MakeColorDialog();
        Console.WriteLine("{0}: {1} {2} Index {3}", hue.GetType().Name, hue.ShowDialog(), hue.Color, hue.Index);
    }
}
