using System.ComponentModel;
using System.Runtime.InteropServices;

namespace nsoftware.Sys.Internal.Private {
	/// <summary>
	/// The last error of a system call, as a code and as text.
	/// </summary>
	internal static class CSystem {
		internal static int GetLastError() {
			return Marshal.GetLastWin32Error();
		}

		internal static string FormatLastError() {
			return new Win32Exception(GetLastError()).Message;
		}
	}
}
