using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The transport's socket over System.Net.Sockets (the issue "Https over plain HTTP").
  /// </summary>
  internal class ips62c51ak : ips62c51bu {
    internal ips62c51ak(ips62c51ay owner, System.Net.Sockets.Socket socket, object lockObject) {
    }
  }
}
