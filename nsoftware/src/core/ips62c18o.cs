using System.Text;

namespace nsoftware.core {
	/// <summary>
	/// The string forms of the byte properties (UTF-8); null stays null.
	/// </summary>
	internal static class ips62c18o {
		internal static byte[] a(string text) {
			return text == null ? null : Encoding.UTF8.GetBytes(text);
		}

		internal static string b(byte[] bytes) {
			return bytes == null ? null : Encoding.UTF8.GetString(bytes);
		}
	}
}
