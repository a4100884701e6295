namespace nsoftware.core.j2cs {
  /// <summary>
  /// Splits a text into the tokens between any of the delimiter characters, skipping empty ones.
  /// </summary>
  internal class ips62c51c {
    private readonly string[] tokens;
    private int next;

    internal ips62c51c(JString text, JString delimiters) {
      tokens = JString.ToString(text).Split(JString.ToString(delimiters).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
    }

    internal bool e() {
      return next < tokens.Length;
    }

    internal JString d() {
      return JString.ValueOf(tokens[next++]);
    }
  }
}
