using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A stream of the transport: the socket's or the SSL stream over it.
  /// </summary>
  internal abstract class ips62c51bs {
  }
}
