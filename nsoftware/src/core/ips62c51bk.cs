using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A certificate or key that could not be loaded; the message tells why.
  /// </summary>
  internal class ips62c51bk : CertificateSelectionError {
    internal ips62c51bk(int code, JString message) : base(code, message) {
    }
  }
}
