using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The certificate store settings: its type and its password, and the certificate chosen from
  /// the store (bh takes its context).
  /// </summary>
  internal interface ips62c51cf {
    int bf();
    JString bg();
    void bh(object context);
  }
}
