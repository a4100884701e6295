namespace nsoftware.core {
  /// <summary>
  /// The transport's socket over System.Net.Sockets.
  /// </summary>
  internal class NetSocket : TransportSocket {
    internal NetSocket(Transport owner, System.Net.Sockets.Socket socket, object lockObject) : base(owner, socket, lockObject) {
    }
  }
}
