using System;
using System.Text;

namespace nsoftware.core {
  /// <summary>
  /// An encoder: k is the format (1, base64), ab takes the input, bn(4) encodes it and cu gives
  /// the result.
  /// </summary>
  internal class ips62c51ci : ips62c51an {
    internal int k;
    private byte[] input = b;
    private byte[] output = b;

    internal ips62c51ci(object owner, object lockObject) : base(lockObject) {
    }

    internal void ab(byte[] data) {
      input = data;
    }

    internal void bn(int action) {
      if (k != 1 || action != 4) throw new CodecException(445);
      output = Encoding.ASCII.GetBytes(Convert.ToBase64String(input));
    }

    internal byte[] cu() {
      return output;
    }
  }
}
