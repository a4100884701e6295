namespace nsoftware.core {
  /// <summary>
  /// MD5.
  /// </summary>
  internal class ips62c51a : ips62c51co {
    internal ips62c51a() : base(System.Security.Cryptography.MD5.Create()) {
    }
  }
}
