using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The certificate checks of an SSL stream, answered by the transport.
  /// </summary>
  internal class ips62c51bq {
    private readonly ips62c51ay owner;

    internal ips62c51bq(ips62c51ay owner) {
      this.owner = owner;
    }
  }
}
