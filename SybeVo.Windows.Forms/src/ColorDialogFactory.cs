using System.Windows.Forms;
using SybeVo.WMDevice.ColorDialog;

namespace SybeVo.Windows.Forms {
	/// <summary>
  /// This class makes ColorDialog instance by current platform.
	/// </summary>
	public class ColorDialogFactory {
		/// <summary>
		/// Only the Smartphone platform gets the base dialog; every other platform, including
		/// unrecognised ones, gets the PocketPC dialog.
		/// </summary>
		public static ColorDialog MakeColorDialog() {
			PlatformInfo.Platform platform = PlatformInfo.GetPlatform();
			if (PlatformInfo.Platform.Smartphone == platform)
				return new ColorDialog();
			else
				return new ColorDialogPPC();
		}
	}
}
