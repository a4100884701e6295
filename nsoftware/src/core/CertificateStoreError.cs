using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A certificate or key that could not be loaded; the message tells why.
  /// </summary>
  internal class CertificateStoreError : CertificateSelectionError {
    internal CertificateStoreError(int code, JString message) : base(code, message) {
    }
  }
}
