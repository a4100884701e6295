using System.Windows.Forms;
using SybeVo.WMDevice.ColorDialog;

namespace SybeVo.Windows.Forms
{
	/// <summary>
  /// This class makes BaseHueDialog instance by current platform.
	/// </summary>
	public class BaseHueDialogFactory
	{
		public static BaseHueDialog MakeColorDialog()
		{
			PlatformInfo.Platform platform = PlatformInfo.GetPlatform();
			// Selection follows the same rule as ColorDialogFactory: Smartphone, otherwise
			// PocketPC.
			if (PlatformInfo.Platform.Smartphone == platform)
				return new BaseHueDialogSP();
			else
				return new BaseHueDialogPPC();
		}
	}
}
