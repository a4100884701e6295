using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Base of the library's components: the lock they share with their owner, the settings chain
  /// of Config, and the common empty values and line ends.
  /// </summary>
  internal class ips62c51an {
    internal static readonly byte[] b = new byte[0];
    internal static readonly JString d = JString.ValueOf("");
    internal static readonly JString g = JString.ValueOf("\r\n");
    internal static readonly byte[] hd = { 13, 10 };
    internal static readonly byte[] j = { 10 };
    internal static readonly TextDecoder he = new TextDecoder();

    internal object s;

    internal ips62c51an(object lockObject) {
      s = lockObject != null ? lockObject : new object();
    }

    // A setting this component does not know gives null, so that the caller can ask the next one.
    protected internal virtual JString bj(ips62c51as setting) {
      return null;
    }

    internal virtual void be(bool value) {
    }

    public virtual void q(bool value) {
    }

    internal sealed class TextDecoder {
      internal JString l(byte[] data) {
        return ips62c51aj.e(data);
      }
    }
  }
}
