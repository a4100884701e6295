using System;
using System.Runtime.InteropServices;

namespace nsoftware.core {
  /// <summary>
  /// A certificate: made from its encoded bytes (DER, base64 or PEM) or taken from a context, and
  /// giving its context and its DER bytes.
  /// </summary>
  internal class Certificate : ComponentBase {
    private IntPtr context;

    internal Certificate(object owner, object lockObject) : base(lockObject) {
    }

    internal void SetContext(object value) {
      context = (IntPtr)value;
    }

    internal unsafe void SetEncoded(byte[] buffer, int offset, int length) {
      CertificateContext* created = null;
      new CryptoProvider().SetCertificate(ref created, TextConvert.Slice(buffer, offset, length));
      context = (IntPtr)created;
    }

    internal object GetContext() {
      return context;
    }

    internal unsafe byte[] GetEncoded() {
      if (context == IntPtr.Zero) return EmptyBytes;
      CertificateContext* certificate = (CertificateContext*)context;
      byte[] der = new byte[certificate->EncodedLength];
      Marshal.Copy((IntPtr)certificate->EncodedData, der, 0, der.Length);
      return der;
    }
  }
}
