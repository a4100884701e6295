using System.Drawing;

namespace SybeVo.Windows.Forms {
	/// <summary>
	/// The 512 base hues: 0..255 is the mono bar, from black to white; 256..511 is the colour bar,
	/// the hue circle (red, yellow, green, cyan, blue, magenta) dark in 256..383 and bright in
	/// 384..511.
	/// </summary>
	public class BaseHue {
		/// <summary>
		/// The indexes of the typical colours in the order the dialogs list them: Dark Red, Green,
		/// Dark Yellow, Dark Blue, Violet, Teal, Gray-25%, Gray-50%, Red, Bright Green, Yellow,
		/// Blue, Pink, Turquoise.
		/// </summary>
		static readonly int[] TypicalColors = { 256, 298, 277, 341, 362, 320, 192, 128, 384, 426, 405, 469, 490, 448 };

		public Color Get(int index) {
			if (index < 256)
				return Color.FromArgb(index, index, index);
			int value = index < 384 ? 128 : 255;
			int position = (index - 256) % 128;
			// The circle is six sixths, the sixth k starting at k*128/6 (0, 21, 42, 64, 85, 106).
			int sixth = position * 6 / 128;
			while ((sixth + 1) * 128 / 6 <= position)
				sixth++;
			int start = sixth * 128 / 6;
			int rise = (position - start) * value / ((sixth + 1) * 128 / 6 - start);
			switch (sixth) {
				case 0: return Color.FromArgb(value, rise, 0);
				case 1: return Color.FromArgb(value - rise, value, 0);
				case 2: return Color.FromArgb(0, value, rise);
				case 3: return Color.FromArgb(0, value - rise, value);
				case 4: return Color.FromArgb(rise, 0, value);
				default: return Color.FromArgb(value, 0, value - rise);
			}
		}

		public int GetTypicalColorNumber(int typicalColor) {
			return TypicalColors[typicalColor];
		}
	}
}
