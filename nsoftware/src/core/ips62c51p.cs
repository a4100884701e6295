using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A stream that wraps another one (ln), the transport's socket stream.
  /// </summary>
  internal class ips62c51p : ips62c51bs {
    internal object ln;

    internal ips62c51p(ips62c51bs inner) : base(inner.stream) {
      ln = inner;
    }
  }
}
