namespace nsoftware.core.j2cs {
  /// <summary>
  /// The library's string: an immutable wrapper over System.String; a null string stays null.
  /// </summary>
  internal sealed class ips62c51l {
    private readonly string value;

    private ips62c51l(string value) {
      this.value = value;
    }

    internal static ips62c51l d(string value) {
      return value == null ? null : new ips62c51l(value);
    }

    internal static string l(ips62c51l value) {
      return value == null ? null : value.value;
    }

    // Concatenation; a null part counts as empty.
    internal static ips62c51l k(ips62c51l first, ips62c51l second) {
      return new ips62c51l(l(first) + l(second));
    }

    internal bool e(string suffix) {
      return value.EndsWith(suffix, System.StringComparison.Ordinal);
    }

    internal int p() {
      return value.Length;
    }

    // The bytes of the text, one a character, as the library sends and stores it.
    internal byte[] r() {
      return ips62c51aj.Bytes.GetBytes(value);
    }

    public override string ToString() {
      return value;
    }
  }
}
