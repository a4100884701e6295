using System.Collections;

namespace nsoftware.core {
  /// <summary>
  /// Reads a DER structure: ReadSequence enters the outer SEQUENCE, and GetBytes and GetInt give
  /// the contents of its elements by position, INTEGERs without their sign byte.
  /// </summary>
  internal class DerReader {
    private readonly byte[] data;
    private readonly ArrayList elements = new ArrayList();

    internal DerReader(byte[] data) {
      this.data = data;
    }

    internal void ReadSequence() {
      int at = 0;
      int end = Element(ref at, 0x30);
      while (at < end) {
        int start = at;
        int length = Element(ref at, -1) - at;
        elements.Add(new int[] { at, length });
        at += length;
        if (at <= start) throw new CodecException(446);
      }
    }

    internal byte[] GetBytes(int index) {
      int[] element = (int[])elements[index];
      int at = element[0], length = element[1];
      if (length > 1 && data[at] == 0) {
        at++;
        length--;
      }
      byte[] contents = new byte[length];
      System.Array.Copy(data, at, contents, 0, length);
      return contents;
    }

    internal int GetInt(int index) {
      int value = 0;
      foreach (byte part in GetBytes(index)) value = value << 8 | part;
      return value;
    }

    // Reads a tag (which must be the one expected, unless that is -1) and a length; at is left on
    // the contents and the end of the contents is returned.
    private int Element(ref int at, int tag) {
      if (at + 2 > data.Length || tag >= 0 && data[at] != tag) throw new CodecException(446);
      at++;
      int length = data[at++];
      if (length > 0x80) {
        int count = length & 0x7f;
        length = 0;
        for (int i = 0; i < count; i++) length = length << 8 | data[at++];
      }
      if (length < 0 || at + length > data.Length) throw new CodecException(446);
      return at + length;
    }
  }
}
