using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A stream that wraps another one (inner), the transport's socket stream.
  /// </summary>
  internal class WrappedStream : TransportStream {
    internal object inner;

    internal WrappedStream(TransportStream inner) : base(inner.stream) {
      this.inner = inner;
    }
  }
}
