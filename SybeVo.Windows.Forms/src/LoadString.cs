/*
 * Holds the localized UI strings for the color dialog. Every field starts with an English default.
 * The constructor first tries a MUI satellite file named after the executing assembly and the
 * current culture's LCID, which must supply all 24 strings. Only if that fails does it run the six
 * platform methods. Each of those checks a distinct platform/edition pair, so at most one of them
 * reads strings from the device's resource DLLs through ReadDLLResources.LoadString. Any field
 * that nothing overwrites keeps its English default.
 */
using System;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using SybeVo.WMDevice.ColorDialog;
using SybeVo.GetFileInfo.ColorDialog;

namespace SybeVo.Windows.Forms
{
	/// <summary>
	/// Callers build one instance with the values from PlatformInfo.GetPlatform and
	/// GetPlatformEdition, then read its public string fields.
	/// </summary>
	class LoadString
	{
        /// <summary>
        /// The MUI file takes precedence; the device DLLs are consulted only when it yields no
        /// usable result.
        /// </summary>
        internal LoadString(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
		{
            if(!SetString_MUI())
            {
                // All six fallbacks are called unconditionally. Each compares the platform and
                // edition itself and returns without effect unless both match its own pair.
                SetString_PPC2003SE(platform, edition);
                SetString_PPC2005(platform, edition);
                SetString_PPC2006(platform, edition);
                SetString_SP2003SE(platform, edition);
                SetString_SP2005(platform, edition);
                SetString_SP2006(platform, edition);
            }
		}

        #region public variables for UI string     
		/// <summary>
		/// The fields are public and writable. Each initializer is the value shown when neither the
		/// MUI file nor a device DLL replaces it.
		/// </summary>
		public string Cancel = "Cancel";
		public string Select = "Select";
		public string Black = "Black";
		public string DarkRed = "Dark Red";
		public string Green = "Green";
		public string DarkYellow = "Dark Yellow";
		public string DarkBlue = "Dark Blue";
		public string Violet = "Violet";
		public string Teal = "Teal";
		public string GrayQuarter = "Gray-25%";
		public string GrayHalf = "Gray-50%";
		public string Red = "Red";
		public string BrightGreen = "Bright Green";
		public string Yellow = "Yellow";
		public string Blue = "Blue";
		public string Pink = "Pink";
		public string Turquoise = "Turquoise";
		public string White = "White";
		public string Auto = "Auto";
		public string Other = "Other";
		public string Color = "Color";
		public string R = "R";
		public string G = "G";
		public string B = "B";
		#endregion
		#region Language from MUI resource
        #region SetString_MUI
        /// <summary>
        /// Returns true only when the MUI file delivered at least 24 strings and every field has
        /// been overwritten from it; otherwise it changes nothing and returns false.
        /// </summary>
        private bool SetString_MUI()
		{            
            // Only the file-name part of the assembly's CodeBase is kept, so the MUI file is
            // looked up by name alone.
            String name = System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			// The LCID is written as four lowercase hex digits. For example, CodeBase ending in
			// Foo.dll with LCID 1041 gives "Foo.dll.0411.mui".
			string muifile = name + "." + System.Globalization.CultureInfo.CurrentCulture.LCID.ToString("x4") + ".mui";

            // Results come back in the order of this ID array, and the assignments below rely on
            // that order. Add or move IDs here and in the index mapping together.
            string[] str = ReadDLLResources.LoadString(muifile, 
                new int[]{
                             1000, // Cancel
                             1001, // Select
                             1100, // Black          
                             1101, // Dark Red
                             1102, // Green          
                             1103, // Dark Yellow
                             1104, // Dark Blue      
                             1105, // Violet         
                             1106, // Teal           
                             1107, // GrayQuarter     
                             1108, // GrayHalf        
                             1109, // Red            
                             1110, // Bright Green   
                             1111, // Yellow         
                             1112, // Blue           
                             1113, // Pink           
                             1114, // Turquoise      
                             1115, // White          
                             1116, // Auto           
                             1117, // Other          
                             1200, // Color          
                             1300, // R              
                             1301, // G              
                             1302, // B              

                         });

            // At least 24 entries are required, one per ID. A shorter result is discarded
            // entirely, so the MUI path is all or nothing.
            if (str.Length > 23)
            {
			    Cancel = str[0];
			    Select = str[1];
			    Black = str[2];
			    DarkRed = str[3];
			    Green = str[4];
			    DarkYellow = str[5];
			    DarkBlue = str[6];
			    Violet = str[7];
			    Teal = str[8];
			    GrayQuarter = str[9];
			    GrayHalf = str[10];
			    Red = str[11];
			    BrightGreen = str[12];
			    Yellow = str[13];
			    Blue = str[14];
			    Pink = str[15];
			    Turquoise = str[16];
			    White = str[17];
			    Auto = str[18];
			    Other = str[19];
			    Color = str[20];
			    R = str[21];
			    G = str[22];
			    B = str[23];
                // Returning true makes the constructor skip every device-DLL fallback.
                return true;
            }
            return false;
		}
		#endregion
        #region SetString_PPC2003SE
        /// <summary>
		/// Windows Mobile 2003 Second Edition for Pocket PC
		/// </summary>
        private void SetString_PPC2003SE(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
		{
            // Matches Pocket PC devices whose OS version maps to PPC2003SE (major 4, minor above
            // 20).
            if (platform == PlatformInfo.Platform.PocketPC
                && edition == PlatformInfo.OSEdition.PPC2003SE
                )
            {
                string str;
                // Single-ID overload. Cancel is replaced only when the returned string is
                // non-empty.
                str = ReadDLLResources.LoadString("Browsres.dll", 6153);
                if (str.Length > 0)
                {
                    Cancel = str;
                }
                string[] strs;
                // The 20 IDs map by position to the fields below. Here Select and Color come from
                // the last two positions, whereas in the MUI mapping they come from positions 1
                // and 20.
                strs = ReadDLLResources.LoadString("Officeres.dll",
                    new int[]{ 
                                7299, 7300, 7301, 7302, 7303, 7304, 7305, 7306, 7307, 7308, //"Black", "Dark red", "Green", "Dark yellow", "Dark blue", "Violet", "Teal", "Gray-25%", "Gray-50%", "Red",               
                                7309, 7310, 7311, 7312, 7313, 7314, 7315, 7316, 12820, 14530, //"Bright green", "Yellow", "Blue", "Pink", "Turquoise", "White", "Automatic", "Other...", "Select", "Font Color"                  
                              });

                // Requires at least 20 strings. With fewer, all color names keep their current
                // values, while Cancel may already have been replaced above.
                if (strs.Length > 19)
                {
                    Black = strs[0];
                    DarkRed = strs[1];
                    Green = strs[2];
                    DarkYellow = strs[3];
                    DarkBlue = strs[4];
                    Violet = strs[5];
                    Teal = strs[6];
                    GrayQuarter = strs[7];
                    GrayHalf = strs[8];
                    Red = strs[9];
                    BrightGreen = strs[10];
                    Yellow = strs[11];
                    Blue = strs[12];
                    Pink = strs[13];
                    Turquoise = strs[14];
                    White = strs[15];
                    Auto = strs[16];
                    Other = strs[17];
                    Select = strs[18];
                    Color = strs[19];
                }

            }	   
        }
        #endregion
        #region SetString_SP2003SE
        /// <summary>
        /// Windows Mobile 2003 Second Edition for Smrtphone
        /// </summary>
        private void SetString_SP2003SE(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
        {
            // Pairs Smartphone with the PPC2003SE edition value, because GetPlatformEdition
            // returns the same edition values regardless of platform for OS major 4.
            if (platform == PlatformInfo.Platform.Smartphone
                && edition == PlatformInfo.OSEdition.PPC2003SE
                )
            {
                String[] strs;
                // Only Cancel and Select are looked up on Smartphone. The color names stay at
                // their defaults.
                strs = ReadDLLResources.LoadString(
                    "Browsres.dll",
                    new int[] { 4100,    // Cancel
                                4117 
                              }
                    );

                // Both strings must be present; a single returned string is ignored.
                if (strs.Length > 1)
                {
                    Cancel = strs[0];
                    Select = strs[1];
                }
            }
        }
        #endregion
        #region SetString_PPC2005
        /// <summary>
		/// Windows Mobile 2005 for Pocket PC
		/// </summary>
		private void SetString_PPC2005(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
		{
            // Same resource lookups as the PPC2003SE method; only the edition gate differs
            // (WM2005, OS major 5 with minor 0 or 1).
            if (platform == PlatformInfo.Platform.PocketPC
			&& edition == PlatformInfo.OSEdition.WM2005
			)
            {
                string str;
                str = ReadDLLResources.LoadString("Browsres.dll", 6153);
                if (str.Length > 0)
                {
                    Cancel = str;
                }
                String[] strs;
                strs = ReadDLLResources.LoadString("Officeres.dll",
                    new int[]{ 
                                7299, 7300, 7301, 7302, 7303, 7304, 7305, 7306, 7307, 7308, //"Black", "Dark red", "Green", "Dark yellow", "Dark blue", "Violet", "Teal", "Gray-25%", "Gray-50%", "Red",               
                                7309, 7310, 7311, 7312, 7313, 7314, 7315, 7316, 12820, 14530, //"Bright green", "Yellow", "Blue", "Pink", "Turquoise", "White", "Automatic", "Other...", "Select", "Font Color"                  
                              });

                if (strs.Length > 19)
                {
                    Black = strs[0];
                    DarkRed = strs[1];
                    Green = strs[2];
                    DarkYellow = strs[3];
                    DarkBlue = strs[4];
                    Violet = strs[5];
                    Teal = strs[6];
                    GrayQuarter = strs[7];
                    GrayHalf = strs[8];
                    Red = strs[9];
                    BrightGreen = strs[10];
                    Yellow = strs[11];
                    Blue = strs[12];
                    Pink = strs[13];
                    Turquoise = strs[14];
                    White = strs[15];
                    Auto = strs[16];
                    Other = strs[17];
                    Select = strs[18];
                    Color = strs[19];

                }

            }
        }
        #endregion
        #region SetString_SP2005
        /// <summary>
        /// Windows Mobile 2005 Pro for Smartphone
        /// </summary>
        private void SetString_SP2005(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
        {
            // Same lookups as the Smartphone PPC2003SE method, gated on edition WM2005.
            if (platform == PlatformInfo.Platform.Smartphone
                && edition == PlatformInfo.OSEdition.WM2005
                )
            {
                String[] strs;
                strs = ReadDLLResources.LoadString(
                    "Browsres.dll",
                    new int[] { 4100,    // Cancel
                                4117 
                              }
                    );

                if (strs.Length > 1)
                {
                    Cancel = strs[0];
                    Select = strs[1];
                }
            }
        }
        #endregion
        #region SetString_PPC2006
        /// <summary>
		/// Windows Mobile 6.0
		/// </summary>
		void SetString_PPC2006(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
		{
			// Same lookups as the other Pocket PC methods, gated on WM2006, which
			// GetPlatformEdition returns for OS major 5 with minor above 1.
			if (platform == PlatformInfo.Platform.PocketPC 
				&& edition == PlatformInfo.OSEdition.WM2006
				)
			{
                string str;
                str = ReadDLLResources.LoadString("Browsres.dll", 6153);
                if (str.Length > 0)
                {
                    Cancel = str;
                }
                string[] strs;
                strs = ReadDLLResources.LoadString("Officeres.dll",
                    new int[]{ 
                                7299, 7300, 7301, 7302, 7303, 7304, 7305, 7306, 7307, 7308, //"Black", "Dark red", "Green", "Dark yellow", "Dark blue", "Violet", "Teal", "Gray-25%", "Gray-50%", "Red",               
                                7309, 7310, 7311, 7312, 7313, 7314, 7315, 7316, 12820, 14530, //"Bright green", "Yellow", "Blue", "Pink", "Turquoise", "White", "Automatic", "Other...", "Select", "Font Color"                  
                              });

                if (strs.Length > 19)
                {
                    Black = strs[0];
                    DarkRed = strs[1];
                    Green = strs[2];
                    DarkYellow = strs[3];
                    DarkBlue = strs[4];
                    Violet = strs[5];
                    Teal = strs[6];
                    GrayQuarter = strs[7];
                    GrayHalf = strs[8];
                    Red = strs[9];
                    BrightGreen = strs[10];
                    Yellow = strs[11];
                    Blue = strs[12];
                    Pink = strs[13];
                    Turquoise = strs[14];
                    White = strs[15];
                    Auto = strs[16];
                    Other = strs[17];
                    Select = strs[18];
                    Color = strs[19];
                }
            }
		}
        #endregion
        #region SetString_SP2006
        /// <summary>
        /// Windows Mobile 6.0 Standard
        /// </summary>
        void SetString_SP2006(PlatformInfo.Platform platform, PlatformInfo.OSEdition edition)
        {
            // Same two-string Smartphone lookup, gated on WM2006.
            if (platform == PlatformInfo.Platform.Smartphone
                && edition == PlatformInfo.OSEdition.WM2006
                )
            {
                String[] strs;
                strs = ReadDLLResources.LoadString(
                    "Browsres.dll",
                    new int[] { 4100,    // Cancel
                                4117 
                              }
                    );

                if (strs.Length > 1)
                {
                    Cancel = strs[0];
                    Select = strs[1];
                }
            }
        }
        #endregion
    #endregion
	}
}
