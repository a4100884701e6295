/*
 * Keeps bytes in one array that Set, Append and Clear each replace with a new array, and finds
 * byte patterns in it by a plain forward or backward scan. IndexOf and LastIndexOf search the held
 * bytes and return -1 when the pattern is absent, while the static Find searches any array.
 */
using System;

namespace nsoftware.core {
  /// <summary>
  /// A growing byte buffer with searches for byte patterns.
  /// </summary>
  internal class DataBuffer {
    private byte[] data = new byte[0];

    // Replaces the contents.
    internal DataBuffer Set(byte[] bytes) {
      // Cloning means later changes to the caller's array do not reach the buffer.
      data = (byte[])bytes.Clone();
      return this;
    }

    internal DataBuffer Append(byte[] bytes) {
      return Append(bytes, 0, bytes.Length);
    }

    internal DataBuffer Append(byte[] bytes, int offset, int length) {
      // Builds a new array holding the old bytes followed by the given slice, e.g. 3 held bytes
      // plus length 2 gives 5.
      byte[] joined = new byte[data.Length + length];
      Array.Copy(data, joined, data.Length);
      Array.Copy(bytes, offset, joined, data.Length, length);
      data = joined;
      return this;
    }

    internal byte[] ToArray() {
      // Returns the internal array itself; because every change replaces the array, an array
      // returned earlier keeps its contents after later appends.
      return data;
    }

    internal int Length() {
      return data.Length;
    }

    internal void Clear() {
      data = new byte[0];
    }

    // The bytes from start up to (not including) end.
    internal byte[] Range(int start, int end) {
      byte[] part = new byte[end - start];
      Array.Copy(data, start, part, 0, part.Length);
      return part;
    }

    internal int IndexOf(byte[] pattern) {
      return IndexOf(pattern, 0);
    }

    internal int IndexOf(byte[] pattern, int start) {
      return Find(data, pattern, start);
    }

    // The last place of the pattern.
    internal int LastIndexOf(byte[] pattern) {
      // Starts at the last offset where the whole pattern fits, e.g. 10 bytes and a 3-byte pattern
      // start at 7.
      for (int i = data.Length - pattern.Length; i >= 0; i--) {
        if (At(data, pattern, i)) return i;
      }
      return -1;
    }

    internal static int Find(byte[] bytes, byte[] pattern) {
      return Find(bytes, pattern, 0);
    }

    private static int Find(byte[] bytes, byte[] pattern, int start) {
      // A negative start counts as 0, and a pattern longer than the bytes gives -1 without
      // entering the loop.
      for (int i = Math.Max(start, 0); i <= bytes.Length - pattern.Length; i++) {
        if (At(bytes, pattern, i)) return i;
      }
      return -1;
    }

    /// <summary>
    /// Callers keep at plus the pattern length within bytes, so no bounds check is done here.
    /// </summary>
    private static bool At(byte[] bytes, byte[] pattern, int at) {
      for (int i = 0; i < pattern.Length; i++) {
        if (bytes[at + i] != pattern[i]) return false;
      }
      return true;
    }
  }
}
