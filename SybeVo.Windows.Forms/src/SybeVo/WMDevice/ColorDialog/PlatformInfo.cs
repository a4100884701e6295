/*
 * Reads device information on Windows CE through SystemParametersInfo in CoreDll. GetPlatform asks
 * for the platform type string and maps it to Platform, defaulting to WindowsCE.
 * GetPlatformEdition derives an OSEdition from Environment.OSVersion alone, and uses the platform
 * only for major version 3. LoadString receives these two values to choose its resource source.
 * GetOEMInfo returns the OEM string, or an empty string if the call throws.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SybeVo.WMDevice.ColorDialog
{
	/// <summary>
	/// Summary description for PlatformInfo.
	/// </summary>
	public sealed class PlatformInfo
	{
		// P/Invoke imports and constants
		const uint SPI_GETPLATFORMTYPE = 0x0101;
		const uint SPI_GETOEMINFO = 0x0102;
        /// <summary>
        /// Two overloads of the same entry point: a raw byte buffer for the OEM query, and a
        /// Unicode StringBuilder for the platform type.
        /// </summary>
        [DllImport("CoreDll.dll", EntryPoint = "SystemParametersInfo")]
		internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, byte[] pvParam, uint fWinIni);
    
        [DllImport("CoreDll.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Unicode)]
        internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);
        
		/// <summary>
		/// The buffer holds up to 200 characters, and the return value of the call is not checked.
		/// Only the exact strings "PocketPC" and "SmartPhone", with this casing, select a platform;
		/// anything else yields WindowsCE.
		/// </summary>
		public static Platform GetPlatform()
		{
			Platform p = Platform.WindowsCE;
            StringBuilder sbPlatform = new StringBuilder(200);
			SystemParametersInfo(SPI_GETPLATFORMTYPE, 200, sbPlatform , 0);
			string tmp = sbPlatform.ToString();
			// IsInterned returns null for strings not in the intern pool. Null matches no case,
			// and the case literals are themselves interned, so this behaves like a value
			// comparison.
			switch( string.IsInterned( tmp ) )
			{
				case "PocketPC":
					p = Platform.PocketPC;
					break;
				case "SmartPhone":
					p = Platform.Smartphone;
					break;
			}
			return p;
		}

		/// <summary>
		/// Examples: OS 4.21 gives PPC2003SE and 4.20 gives PPC2003; 5.2 gives WM2006 and 5.1 gives
		/// WM2005. Major versions other than 3, 4 and 5 give Unknown.
		/// </summary>
		public static OSEdition GetPlatformEdition(Platform plat)
		{
            if(System.Environment.OSVersion.Version.Major == 3)
            {
                if(plat == Platform.PocketPC || plat == Platform.Smartphone)
                    return OSEdition.PPC2002;
                else
                    return OSEdition.PPC2000;
            }

            if(System.Environment.OSVersion.Version.Major == 4)
            {
                if(System.Environment.OSVersion.Version.Minor > 20)
                    return OSEdition.PPC2003SE;
                else
                    return OSEdition.PPC2003;
            }

            if(System.Environment.OSVersion.Version.Major == 5)
            {
                if(System.Environment.OSVersion.Version.Minor > 1)
                    return OSEdition.WM2006;
                else
                    return OSEdition.WM2005;
            }

		
			return OSEdition.Unknown;
		}

		// 標識。
		public enum Platform 
		{
			WindowsCE = 0,
			PocketPC,
			Smartphone
		};

		public enum OSEdition
		{
			Unknown = 0,
			PPC2000 = 1,
			PPC2002,
			PPC2003,
			PPC2003SE,
			WM2005,
            WM2006,

		};


		/// <summary>
		/// Decodes all 128 bytes as UTF-16, up to 64 characters, and strips every NUL character.
		/// The return value of SystemParametersInfo is not checked.
		/// </summary>
		public static string GetOEMInfo()
		{			

			byte[] pvParam= new byte[128];
            int sizepvParam = pvParam.Length;

			// The first four bytes of the buffer are set to its own length before the call.
			BitConverter.GetBytes(sizepvParam).CopyTo(pvParam, 0);
           
			try
			{
				SystemParametersInfo(SPI_GETOEMINFO, (uint)sizepvParam, pvParam, 0);
				
			}
			catch
			{
				return "";
			}
 
            return Encoding.Unicode.GetString(pvParam, 0, sizepvParam).ToString().Replace("\0", "");
		}



	}

}//namespace
