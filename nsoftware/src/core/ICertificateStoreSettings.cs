using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The certificate store settings: its type and its password, and the certificate chosen from
  /// the store (SetCertificateContext takes its context).
  /// </summary>
  internal interface ICertificateStoreSettings {
    int GetSSLCertStoreType();
    JString GetSSLCertStorePassword();
    void SetCertificateContext(object context);
  }
}
