/*
 * Paints the whole element, from (0,0) to element.Width and element.Height, with BackColor. A new
 * brush is created and disposed on each Draw call.
 */
using System.Drawing;

namespace SybeVo.Windows.Forms.Palette {
	class FillBackColor : IPaletteElementDraw {
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Color BackColor = Color.Empty;

		public  FillBackColor() { }

        public FillBackColor(Color backColor)	{ BackColor = backColor; }

		#region IPaletteElementImpl メンバ
		public void Draw(IPaletteElement element, Graphics g)	{
			using (SolidBrush brush = new SolidBrush(BackColor)) g.FillRectangle(brush, 0, 0, element.Width, element.Height);
		}

        #endregion
	}

}
