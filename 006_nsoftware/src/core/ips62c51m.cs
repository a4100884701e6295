using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The SSL stream over the transport's stream (the issue "Https over SSL").
  /// </summary>
  internal class ips62c51m : ips62c51bs {
    internal object lj;

    internal ips62c51m(ips62c51bs stream, ips62c51ac owner, ips62c51ay transport, object lockObject) : base(null) {
    }

    internal bool a() { throw new NotImplementedException(); }
    internal void af(ips62c51bq checks) { throw new NotImplementedException(); }
    internal void ab(ips62c51ay transport) { throw new NotImplementedException(); }
    internal IAsyncResult ba(object state, AsyncCallback callback, object asyncState) { throw new NotImplementedException(); }
    internal void b(IAsyncResult result) { throw new NotImplementedException(); }
  }
}
