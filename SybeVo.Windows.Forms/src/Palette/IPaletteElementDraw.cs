using System.Drawing;

namespace SybeVo.Windows.Forms.Palette {
	/// <summary>
	/// One drawing step of a palette element, painted on the element's off-screen image.
	/// </summary>
	public interface IPaletteElementDraw {
		void Draw(IPaletteElement element, Graphics g);
	}
}
