using System.Text;

namespace nsoftware.core {
	/// <summary>
	/// The string forms of the byte properties (UTF-8); null stays null.
	/// </summary>
	internal static class Utf8 {
		internal static byte[] GetBytes(string text) {
			return text == null ? null : Encoding.UTF8.GetBytes(text);
		}

		internal static string GetString(byte[] bytes) {
			return bytes == null ? null : Encoding.UTF8.GetString(bytes);
		}
	}
}
