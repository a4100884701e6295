using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A certificate: from its encoded bytes or a system context, to its encoded bytes (the issue
  /// "Https over SSL").
  /// </summary>
  internal class ips62c51cm : ips62c51an {
    internal ips62c51cm(object owner, object lockObject) : base(lockObject) {
    }

    internal void ey(object context) { throw new NotImplementedException(); }
    internal byte[] ct() { throw new NotImplementedException(); }
    internal void e3(byte[] buffer, int offset, int length) { throw new NotImplementedException(); }
    internal object co() { throw new NotImplementedException(); }
  }
}
