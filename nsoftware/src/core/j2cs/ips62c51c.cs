namespace nsoftware.core.j2cs {
  /// <summary>
  /// Splits a text into the tokens between any of the delimiter characters, skipping empty ones.
  /// </summary>
  internal class ips62c51c {
    private readonly string[] tokens;
    private int next;

    internal ips62c51c(ips62c51l text, ips62c51l delimiters) {
      tokens = ips62c51l.l(text).Split(ips62c51l.l(delimiters).ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
    }

    internal bool e() {
      return next < tokens.Length;
    }

    internal ips62c51l d() {
      return ips62c51l.d(tokens[next++]);
    }
  }
}
