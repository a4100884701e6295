using System.Threading;

namespace nsoftware.core.j2cs {
  /// <summary>
  /// The lock of a component: enter, exit, pulse and a timed wait on its lock object.
  /// </summary>
  internal static class Locks {
    internal static void Enter(object lockObject) {
      Monitor.Enter(lockObject);
    }

    internal static void Exit(object lockObject) {
      Monitor.Exit(lockObject);
    }

    internal static void PulseAll(object lockObject) {
      Monitor.PulseAll(lockObject);
    }

    internal static void Wait(object lockObject, int milliseconds) {
      Monitor.Wait(lockObject, milliseconds);
    }
  }
}
