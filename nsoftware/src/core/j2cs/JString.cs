namespace nsoftware.core.j2cs {
  /// <summary>
  /// The library's string: an immutable wrapper over System.String; a null string stays null.
  /// </summary>
  internal sealed class JString {
    private readonly string value;

    private JString(string value) {
      this.value = value;
    }

    internal static JString ValueOf(string value) {
      return value == null ? null : new JString(value);
    }

    internal static string ToString(JString value) {
      return value == null ? null : value.value;
    }

    // Concatenation; a null part counts as empty.
    internal static JString Concat(JString first, JString second) {
      return new JString(ToString(first) + ToString(second));
    }

    internal bool EndsWith(string suffix) {
      return value.EndsWith(suffix, System.StringComparison.Ordinal);
    }

    internal int Length() {
      return value.Length;
    }

    // The bytes of the text, one a character, as the library sends and stores it.
    internal byte[] GetBytes() {
      return TextConvert.Latin1.GetBytes(value);
    }

    public override string ToString() {
      return value;
    }
  }
}
