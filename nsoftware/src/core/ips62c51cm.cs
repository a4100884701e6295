using System;
using System.Runtime.InteropServices;

namespace nsoftware.core {
  /// <summary>
  /// A certificate: made from its encoded bytes (DER, base64 or PEM) or taken from a context, and
  /// giving its context and its DER bytes.
  /// </summary>
  internal class ips62c51cm : ips62c51an {
    private IntPtr context;

    internal ips62c51cm(object owner, object lockObject) : base(lockObject) {
    }

    internal void ey(object value) {
      context = (IntPtr)value;
    }

    internal unsafe void e3(byte[] buffer, int offset, int length) {
      CertificateContext* created = null;
      new CryptoProvider().SetCertificate(ref created, ips62c51aj.an(buffer, offset, length));
      context = (IntPtr)created;
    }

    internal object co() {
      return context;
    }

    internal unsafe byte[] ct() {
      if (context == IntPtr.Zero) return b;
      CertificateContext* certificate = (CertificateContext*)context;
      byte[] der = new byte[certificate->EncodedLength];
      Marshal.Copy((IntPtr)certificate->EncodedData, der, 0, der.Length);
      return der;
    }
  }
}
