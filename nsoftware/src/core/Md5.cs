/*
 * Supplies MessageDigest with a new MD5 hash to compute digests.
 */
namespace nsoftware.core {
  /// <summary>
  /// MD5.
  /// </summary>
  internal class Md5 : MessageDigest {
    /// <summary>
    /// MessageDigest.Dispose releases the MD5 object created here.
    /// </summary>
    internal Md5() : base(System.Security.Cryptography.MD5.Create()) {
    }
  }
}
