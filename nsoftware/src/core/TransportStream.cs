using System.IO;

namespace nsoftware.core {
  /// <summary>
  /// A stream of the transport: the socket's, or an SSL stream over it.
  /// </summary>
  internal class TransportStream {
    internal Stream stream;

    internal TransportStream(Stream stream) {
      this.stream = stream;
    }
  }
}
