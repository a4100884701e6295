using System;

namespace nsoftware.core {
  /// <summary>
  /// A growing byte buffer with searches for byte patterns.
  /// </summary>
  internal class ips62c51b {
    private byte[] data = new byte[0];

    // Replaces the contents.
    internal ips62c51b p(byte[] bytes) {
      data = (byte[])bytes.Clone();
      return this;
    }

    internal ips62c51b r(byte[] bytes) {
      return c(bytes, 0, bytes.Length);
    }

    internal ips62c51b c(byte[] bytes, int offset, int length) {
      byte[] joined = new byte[data.Length + length];
      Array.Copy(data, joined, data.Length);
      Array.Copy(bytes, offset, joined, data.Length, length);
      data = joined;
      return this;
    }

    internal byte[] y() {
      return data;
    }

    internal int u() {
      return data.Length;
    }

    internal void v() {
      data = new byte[0];
    }

    // The bytes from start up to (not including) end.
    internal byte[] b(int start, int end) {
      byte[] part = new byte[end - start];
      Array.Copy(data, start, part, 0, part.Length);
      return part;
    }

    internal int s(byte[] pattern) {
      return e(pattern, 0);
    }

    internal int e(byte[] pattern, int start) {
      return IndexOf(data, pattern, start);
    }

    // The last place of the pattern.
    internal int q(byte[] pattern) {
      for (int i = data.Length - pattern.Length; i >= 0; i--) {
        if (At(data, pattern, i)) return i;
      }
      return -1;
    }

    internal static int h(byte[] bytes, byte[] pattern) {
      return IndexOf(bytes, pattern, 0);
    }

    private static int IndexOf(byte[] bytes, byte[] pattern, int start) {
      for (int i = Math.Max(start, 0); i <= bytes.Length - pattern.Length; i++) {
        if (At(bytes, pattern, i)) return i;
      }
      return -1;
    }

    private static bool At(byte[] bytes, byte[] pattern, int at) {
      for (int i = 0; i < pattern.Length; i++) {
        if (bytes[at + i] != pattern[i]) return false;
      }
      return true;
    }
  }
}
