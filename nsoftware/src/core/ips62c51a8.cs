namespace nsoftware.core {
  /// <summary>
  /// Triple DES.
  /// </summary>
  internal class ips62c51a8 : ips62c51bg {
    internal ips62c51a8() : base(System.Security.Cryptography.TripleDES.Create()) {
    }
  }
}
