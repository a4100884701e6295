using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Base of the library's components: the lock they share with their owner, the settings chain
  /// of Config, and the common empty values and line ends.
  /// </summary>
  internal class ComponentBase {
    internal static readonly byte[] EmptyBytes = new byte[0];
    internal static readonly JString Empty = JString.ValueOf("");
    internal static readonly JString CrLf = JString.ValueOf("\r\n");
    internal static readonly byte[] CrLfBytes = { 13, 10 };
    internal static readonly byte[] LfBytes = { 10 };
    internal static readonly TextDecoder Decoder = new TextDecoder();

    internal object lockObject;

    internal ComponentBase(object lockObject) {
      this.lockObject = lockObject != null ? lockObject : new object();
    }

    // A setting this component does not know gives null, so that the caller can ask the next one.
    protected internal virtual JString Config(ConfigSetting setting) {
      return null;
    }

    internal virtual void Dispose(bool value) {
    }

    public virtual void SetGuiAvailable(bool value) {
    }

    internal sealed class TextDecoder {
      internal JString Decode(byte[] data) {
        return TextConvert.ToText(data);
      }
    }
  }
}
