using System.Security.Cryptography;

namespace nsoftware.core {
  /// <summary>
  /// A message digest: Reset starts it, TransformBlock and TransformFinalBlock feed it
  /// (TransformFinalBlock last), GetDigest gives the digest.
  /// </summary>
  internal abstract class MessageDigest : ICipherTransform {
    private readonly HashAlgorithm hash;

    protected MessageDigest(HashAlgorithm hash) {
      this.hash = hash;
    }

    internal void Reset() {
      hash.Initialize();
    }

    public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset) {
      return hash.TransformBlock(input, inputOffset, inputCount, output, outputOffset);
    }

    public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount) {
      return hash.TransformFinalBlock(input, inputOffset, inputCount);
    }

    internal byte[] GetDigest() {
      return hash.Hash;
    }

    public void Dispose() {
      hash.Dispose();
    }
  }
}
