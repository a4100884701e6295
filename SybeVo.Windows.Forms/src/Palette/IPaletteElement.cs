using System.Drawing;
using System.Windows.Forms;

namespace SybeVo.Windows.Forms.Palette {
	/// <summary>
	/// One cell of a palette: its colour, its place in the grid, its focus and its drawing.
	/// </summary>
	public interface IPaletteElement {
		int Index { get; set; }
		Color ForeColor { get; set; }
		bool Focused { get; set; }
		IPaletteControl ParentControl { get; set; }

		int Width { get; set; }
		int Height { get; set; }
		Rectangle Bounds { get; set; }
		Size Size { get; set; }
		Point Location { get; set; }
		Control Parent { get; set; }

		void GotFocus();
		void LostFocus();
	}
}
