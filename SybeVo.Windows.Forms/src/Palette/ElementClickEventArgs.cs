/*
 * Event data carrying the color of the palette element that was clicked.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace SybeVo.Windows.Forms.Palette {
	public class ElementClickEventArgs : EventArgs {
		public Color ForeColor;

		public ElementClickEventArgs() { }
	}
}
