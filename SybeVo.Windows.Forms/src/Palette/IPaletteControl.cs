using System.Windows.Forms;

namespace SybeVo.Windows.Forms.Palette {
	/// <summary>
	/// A grid of palette elements as the dialogs set it up: its size and margins, its elements, the
	/// click event and where it is placed.
	/// </summary>
	public interface IPaletteControl {
		int MaxColSize { get; set; }
		int MaxRowSize { get; set; }
		int ColMargin { get; set; }
		int RowMargin { get; set; }

		event ElementClickEventHandler ElementClickEvent;

		int Add(IPaletteElement value);
		void Locate(Control parent, int x, int y);
	}
}
