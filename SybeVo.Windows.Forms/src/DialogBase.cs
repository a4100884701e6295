using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SybeVo.Windows.Forms {
	/// <summary>
  /// This class is base class of ColorDialog and BaseHueDialog.
	/// </summary>
	public class DialogBase : Form {
		
		#region protected field
		
		protected Size LogicalPixel;

    /// <summary>
    /// Every layout size in the derived dialogs is multiplied by this factor: 1 at 96 dpi, 2 at
    /// 192 dpi.
    /// </summary>
    protected int DisplayExpand;

    protected int ToolBarHeight;
		#endregion

    public DialogBase() {
      LogicalPixel = new Size(GetLogicalPixelX(), GetLogicalPixelY());
      DisplayExpand = LogicalPixel.Width / 96;
    }

		
		#region DllImport
    /// <summary>
    /// GetDeviceCaps is imported from coredll.dll, so this class runs only on Windows CE based
    /// devices.
    /// </summary>
    [DllImport("coredll.dll")]
    static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
		#endregion
		
		#region protected method

    //Get the device logical pixels(X) to display.
    protected static int GetLogicalPixelX() {
      // A null device context queries the screen; index 88 is the logical-pixels-per-inch value
      // along the X axis.
      return GetDeviceCaps(IntPtr.Zero, 88 );
    }
    //Get the device logical pixels(Y) to display.
    protected static int GetLogicalPixelY() {
      // Index 90 is the logical-pixels-per-inch value along the Y axis.
      return GetDeviceCaps(IntPtr.Zero, 90 );
    }

    #endregion
	}
}
