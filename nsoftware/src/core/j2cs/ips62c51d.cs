using System.Threading;

namespace nsoftware.core.j2cs {
  /// <summary>
  /// The lock of a component: enter, exit, pulse and a timed wait on its lock object.
  /// </summary>
  internal static class ips62c51d {
    internal static void d(object lockObject) {
      Monitor.Enter(lockObject);
    }

    internal static void c(object lockObject) {
      Monitor.Exit(lockObject);
    }

    internal static void b(object lockObject) {
      Monitor.PulseAll(lockObject);
    }

    internal static void a(object lockObject, int milliseconds) {
      Monitor.Wait(lockObject, milliseconds);
    }
  }
}
