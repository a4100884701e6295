namespace nsoftware.core.j2cs {
  /// <summary>
  /// Splits a text into the tokens between any of the delimiter characters, skipping empty ones.
  /// </summary>
  internal class StringTokenizer {
    private readonly string[] tokens;
    private int next;

    internal StringTokenizer(JString text, JString delimiters) {
      tokens = JString.ToString(text).Split(JString.ToString(delimiters).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
    }

    internal bool HasMoreTokens() {
      return next < tokens.Length;
    }

    internal JString NextToken() {
      return JString.ValueOf(tokens[next++]);
    }
  }
}
