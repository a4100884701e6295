using System;
using System.Text;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Conversions between text and bytes: text one byte a character (ISO-8859-1, so that any
  /// bytes, a PFX blob among them, survive the way through a string), hex, base64 and PEM bodies.
  /// </summary>
  internal static class TextConvert {
    internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

    // The DER bytes of a PEM block with that label, of base64 text, or of DER bytes as they are.
    internal static byte[] DecodePem(byte[] data, JString label) {
      return CryptoProvider.DecodePem(data, null, JString.ToString(label));
    }

    // A name as a null-terminated character array for the system calls.
    internal static char[] ToNullTerminated(string name) {
      return (name + "\0").ToCharArray();
    }

    internal static JString ToText(byte[] data, int offset, int length) {
      return ToText(Slice(data, offset, length));
    }

    internal static byte[] Slice(byte[] data, int offset, int length) {
      byte[] part = new byte[length];
      Array.Copy(data, offset, part, 0, length);
      return part;
    }

    // The first count bytes written in hex in data[offset..offset+length).
    internal static byte[] FromHex(int count, byte[] data, int offset, int length) {
      byte[] bytes = new byte[count];
      for (int i = 0; i < count && 2 * i + 1 < length; i++) {
        bytes[i] = Convert.ToByte(Encoding.ASCII.GetString(data, offset + 2 * i, 2), 16);
      }
      return bytes;
    }

    internal static JString FromAscii(byte[] data) {
      return JString.ValueOf(Encoding.ASCII.GetString(data));
    }

    internal static JString ToText(byte[] data) {
      return JString.ValueOf(Latin1.GetString(data));
    }

    // True for bytes that are not base64 text (letters, digits, + / = and white space).
    internal static bool IsNotBase64(byte[] data) {
      foreach (byte c in data) {
        if (!(char.IsLetterOrDigit((char)c) && c < 128 || c == '+' || c == '/' || c == '=' || char.IsWhiteSpace((char)c))) return true;
      }
      return false;
    }

    // The text of a reply line, empty when there is none.
    internal static JString LineText(byte[] data) {
      return data == null ? ComponentBase.Empty : ToText(data);
    }

    // Base64 text to bytes; white space is skipped.
    internal static byte[] FromBase64(byte[] data) {
      StringBuilder text = new StringBuilder();
      foreach (byte c in data) {
        if (!char.IsWhiteSpace((char)c)) text.Append((char)c);
      }
      try {
        return Convert.FromBase64String(text.ToString());
      } catch (FormatException) {
        throw new CodecException(446);
      }
    }

    // A copy of the bytes; none gives an empty array.
    internal static byte[] Copy(byte[] data) {
      return data == null ? ComponentBase.EmptyBytes : (byte[])data.Clone();
    }

    internal static JString ToHex(byte value) {
      return JString.ValueOf(value.ToString("x2"));
    }

    internal static bool Equal(byte[] first, byte[] second) {
      if (first.Length != second.Length) return false;
      for (int i = 0; i < first.Length; i++) {
        if (first[i] != second[i]) return false;
      }
      return true;
    }

    internal static byte[] ToBytes(JString text) {
      return text.GetBytes();
    }

    internal static JString Trim(JString text) {
      return text == null ? ComponentBase.Empty : JString.ValueOf(JString.ToString(text).Trim());
    }
  }
}
