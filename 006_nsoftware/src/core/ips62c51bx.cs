using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The worker of a component's event thread (the issue "Https over plain HTTP").
  /// </summary>
  internal class ips62c51bx {
  }
}
