using nsoftware.core.j2cs;

namespace nsoftware.core {
	/// <summary>
	/// The bytes of a library string.
	/// </summary>
	internal static class ips62c18j {
		internal static byte[] b(JString text) {
			return text.GetBytes();
		}
	}
}
