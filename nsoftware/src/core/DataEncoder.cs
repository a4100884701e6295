using System;
using System.Text;

namespace nsoftware.core {
  /// <summary>
  /// An encoder: format is the format (1, base64), SetInput takes the input, Encode(4) encodes it
  /// and GetOutput gives the result.
  /// </summary>
  internal class DataEncoder : ComponentBase {
    internal int format;
    private byte[] input = EmptyBytes;
    private byte[] output = EmptyBytes;

    internal DataEncoder(object owner, object lockObject) : base(lockObject) {
    }

    internal void SetInput(byte[] data) {
      input = data;
    }

    internal void Encode(int action) {
      if (format != 1 || action != 4) throw new CodecException(445);
      output = Encoding.ASCII.GetBytes(Convert.ToBase64String(input));
    }

    internal byte[] GetOutput() {
      return output;
    }
  }
}
