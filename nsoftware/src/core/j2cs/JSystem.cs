using System;

namespace nsoftware.core.j2cs {
  /// <summary>
  /// The clock in milliseconds and the array copy.
  /// </summary>
  internal static class JSystem {
    internal static long CurrentTimeMillis() {
      return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
    }

    internal static void ArrayCopy(byte[] source, int sourceIndex, byte[] target, int targetIndex, int length) {
      Array.Copy(source, sourceIndex, target, targetIndex, length);
    }
  }
}
