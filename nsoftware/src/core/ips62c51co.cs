using System.Security.Cryptography;

namespace nsoftware.core {
  /// <summary>
  /// A message digest: u starts it, TransformBlock and TransformFinalBlock feed it (TransformFinalBlock last), e gives the digest.
  /// </summary>
  internal abstract class ips62c51co : ICipherTransform {
    private readonly HashAlgorithm hash;

    protected ips62c51co(HashAlgorithm hash) {
      this.hash = hash;
    }

    internal void u() {
      hash.Initialize();
    }

    public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset) {
      return hash.TransformBlock(input, inputOffset, inputCount, output, outputOffset);
    }

    public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount) {
      return hash.TransformFinalBlock(input, inputOffset, inputCount);
    }

    internal byte[] e() {
      return hash.Hash;
    }

    public void Dispose() {
      hash.Dispose();
    }
  }
}
