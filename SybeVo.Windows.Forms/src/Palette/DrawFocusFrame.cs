/*
 * Draws a focus frame as Size nested one-pixel rectangles, each inset one pixel further. With Size
 * 2 and a rect of (0,0,20,20), it draws (0,0,20,20) then (1,1,18,18). Size 0 draws nothing.
 */
using System.Drawing;

namespace SybeVo.Windows.Forms.Palette
{
    class DrawFocusFrame : IPaletteElementDraw {
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Color FrameColor = Color.Empty;

        public int Size;

        public DrawFocusFrame() { }

        public DrawFocusFrame(Color frameColor, Rectangle rect, int size)
		{
            FrameColor = frameColor;
            X = rect.X;
            Y = rect.Y;
            Width = rect.Width;
            Height = rect.Height;
            Size = size;
		}
		
		#region IPaletteElementImpl メンバ
		public void Draw(IPaletteElement element, Graphics g) {
            using (Pen pen = new Pen(FrameColor))
            for (int i = 0; i < Size; i++ )
            {
                g.DrawRectangle(pen, X + i, Y + i, Width-(i + i), Height-(i + i));
            }
        }
		#endregion

	}

}
