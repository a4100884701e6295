/*
 * Provides the fixed color tables for the palette through a single shared instance. The private
 * constructor fills Palette with 48 colors in six rows of eight, then Selection with 16 colors in
 * four rows of four. Both lists are ColorList, an ArrayList whose indexer returns Color directly.
 */
using System.Drawing;
using System.Collections;

namespace SybeVo.Windows.Forms.Palette {
	class ColorCode {
		/// <summary>
		/// Public mutable field. Because GetInstance always returns the same object, any change is
		/// seen by every caller.
		/// </summary>
		public ColorList Palette = new ColorList();
        public ColorList Selection = new ColorList();
		
		/// <summary>
		/// Initialized once when the type is first used. The private constructor prevents any other
		/// instance.
		/// </summary>
		static ColorCode colorCode = new ColorCode();

		private ColorCode() {
			Set_PaletteColor();
			Set_SelectionColor();
		}
		public static ColorCode GetInstance() {
			return colorCode;
		}


		/// <summary>
		/// Adds 48 colors, grouped in six blocks of eight that correspond to palette rows when laid
		/// out eight per row.
		/// </summary>
		private void Set_PaletteColor() {

            Palette.Add(Color.FromArgb(255, 128, 128)); 
            Palette.Add(Color.FromArgb(255, 255, 128));
            Palette.Add(Color.FromArgb(128, 255, 128)); 
            Palette.Add(Color.FromArgb(0, 255, 128));
            Palette.Add(Color.FromArgb(128, 255, 255)); 
            Palette.Add(Color.FromArgb(0, 128, 255));
            Palette.Add(Color.FromArgb(255, 128, 192)); 
            Palette.Add(Color.FromArgb(255, 128, 255)); 

            Palette.Add(Color.Red); 
            Palette.Add(Color.Yellow);
            Palette.Add(Color.FromArgb(128, 255, 0)); 
            Palette.Add(Color.FromArgb(0, 255, 64));
            Palette.Add(Color.Aqua); 
            Palette.Add(Color.FromArgb(0, 128, 192));
            Palette.Add(Color.FromArgb(128, 128, 192)); 
            Palette.Add(Color.Magenta);

            Palette.Add(Color.FromArgb(128, 64, 64)); 
            Palette.Add(Color.FromArgb(255, 128, 64));
            Palette.Add(Color.Lime); 
            Palette.Add(Color.Teal);
            Palette.Add(Color.FromArgb(0, 64, 128)); 
            Palette.Add(Color.FromArgb(128, 128, 255));
            Palette.Add(Color.FromArgb(128, 0, 64)); 
            Palette.Add(Color.FromArgb(255, 0, 128));

            Palette.Add(Color.Maroon); 
            Palette.Add(Color.FromArgb(255, 128, 0));
            Palette.Add(Color.FromArgb(0, 128, 0)); 
            Palette.Add(Color.FromArgb(0, 128, 64));
            Palette.Add(Color.Blue); 
            Palette.Add(Color.FromArgb(0, 0, 160));
            Palette.Add(Color.Purple); 
            Palette.Add(Color.FromArgb(128, 0, 255));

            Palette.Add(Color.FromArgb(64, 0, 0)); 
            Palette.Add(Color.FromArgb(128, 64, 0));
            Palette.Add(Color.FromArgb(0, 64, 0)); 
            Palette.Add(Color.FromArgb(0, 64, 64));
            Palette.Add(Color.Navy); 
            Palette.Add(Color.FromArgb(0, 0, 64));
            Palette.Add(Color.FromArgb(64, 0, 64)); 
            Palette.Add(Color.FromArgb(64, 0, 128));

            Palette.Add(Color.Black); 
            Palette.Add(Color.Olive);
            Palette.Add(Color.FromArgb(128, 128, 64)); 
            Palette.Add(Color.Gray);
            Palette.Add(Color.FromArgb(64, 128, 128)); 
            Palette.Add(Color.Silver);
            Palette.Add(Color.FromArgb(64, 0, 64)); 
            Palette.Add(Color.White);


            // Capacity equals Count (48) at this point. Adding more colors above without raising
            // this value would make the assignment throw, because ArrayList rejects a Capacity
            // below Count.
            Palette.Capacity = 48;

		}

		/// <summary>
		/// Sixteen colors in four groups of four. Added after Palette, so construction fills both
		/// lists before GetInstance can be used.
		/// </summary>
		private void Set_SelectionColor() {

            Selection.Add(Color.Black);
            Selection.Add(Color.FromArgb(132, 000, 000));
            Selection.Add(Color.FromArgb(000, 130, 000));
            Selection.Add(Color.FromArgb(132, 130, 000));

            Selection.Add(Color.FromArgb(000, 000, 132));
            Selection.Add(Color.FromArgb(132, 000, 132));
            Selection.Add(Color.FromArgb(000, 130, 132));
            Selection.Add(Color.FromArgb(198, 195, 198));

            Selection.Add(Color.FromArgb(132, 130, 132));
            Selection.Add(Color.FromArgb(255, 000, 000));
            Selection.Add(Color.FromArgb(000, 255, 000));
            Selection.Add(Color.FromArgb(255, 255, 000));

            Selection.Add(Color.FromArgb(000, 000, 255));
            Selection.Add(Color.FromArgb(255, 000, 255));
            Selection.Add(Color.FromArgb(000, 255, 255));
            Selection.Add(Color.FromArgb(255, 255, 255));
		}

		
	}

    /// <summary>
    /// The new indexer only takes effect through a ColorList reference. Through an ArrayList
    /// reference items come back as object, and a non-Color item added via Add(object) throws
    /// InvalidCastException when read here.
    /// </summary>
    class ColorList : ArrayList
    {

        public new Color this[int index]
        {
            get { return (Color)base[index]; }
            set { base[index] = value; }
        }

    }
}
