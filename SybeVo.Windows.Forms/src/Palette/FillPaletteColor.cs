/*
 * Fills the stored rectangle with the element's ForeColor. Unless BorderColor is Color.Empty, it
 * then draws BorderSize nested one-pixel outlines inset inward, as DrawFocusFrame does. The fill
 * comes first, so the border is painted over the colored area.
 */
using System;
using System.Drawing;

namespace SybeVo.Windows.Forms.Palette {
	class FillPaletteColor : IPaletteElementDraw {
		public int X;
		public int Y;

		public int Width;
		public int Height;

		public int BorderSize;
		public Color BorderColor = Color.Empty;

		public FillPaletteColor() { }

        public FillPaletteColor(Rectangle rect, Color borderColor, int borderSize)
		{
			this.X = rect.X;
			this.Y = rect.Y;
			this.Width  = rect.Width;
			this.Height = rect.Height;
			this.BorderColor = borderColor;
			this.BorderSize = borderSize;
		}

		#region IPaletteElementImpl メンバ

		public void Draw(IPaletteElement element, Graphics g) {

			using (SolidBrush brush = new SolidBrush(element.ForeColor)) g.FillRectangle(brush, X, Y, Width, Height);

            Color empty = Color.Empty;
            // Color.Equals also compares the color's name and state, so a transparent black built
            // with FromArgb is not equal to Color.Empty and still draws a border.
            if (empty.Equals(BorderColor) == false)
            {
                using (Pen pen = new Pen(BorderColor))
                for (int i = 0; i < BorderSize; i++)
                {
                    g.DrawRectangle(pen, X + i, Y + i, Width - (i + i), Height - (i + i));
                }
            }
		}

		#endregion
	}

}
