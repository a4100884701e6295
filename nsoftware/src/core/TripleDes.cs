namespace nsoftware.core {
  /// <summary>
  /// Triple DES.
  /// </summary>
  internal class TripleDes : BlockCipher {
    internal TripleDes() : base(System.Security.Cryptography.TripleDES.Create()) {
    }
  }
}
