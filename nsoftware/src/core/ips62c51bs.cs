using System.IO;

namespace nsoftware.core {
  /// <summary>
  /// A stream of the transport: the socket's, or an SSL stream over it.
  /// </summary>
  internal class ips62c51bs {
    internal Stream stream;

    internal ips62c51bs(Stream stream) {
      this.stream = stream;
    }
  }
}
