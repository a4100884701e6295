using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace SybeVo.Windows.Forms {
	/// <summary>
  /// This class is a dialog to choice a BaseHue.
	/// </summary>
	public class BaseHueDialog : DialogBase {
		
		#region private field
		
		protected CultureInfo culture;
    protected ResourceManager resMan;

    internal LoadString ls;
		#endregion


		#region Property
		
		/// <summary>
		/// A fresh BaseHue is created for every dialog, so picks made in one dialog are not seen by
		/// others.
		/// </summary>
		public BaseHue BaseHueIndex = new BaseHue();

		public Color Color = Color.Empty;

		/// <summary>
		/// Starts at 0, so a caller that reads it without any selection gets the first entry.
		/// </summary>
		public int Index = 0;
		#endregion
	}
}
