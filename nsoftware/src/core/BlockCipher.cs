/*
 * Wraps a framework SymmetricAlgorithm supplied by a subclass, sets its mode and padding, and
 * hands out decryptors as ICipherTransform. Mode and padding must be set before CreateDecryptor,
 * because the framework transform takes the settings in force when it is made.
 */
using System.Security.Cryptography;

namespace nsoftware.core {
  /// <summary>
  /// A block cipher: SetMode sets the mode, SetPadding the padding, and CreateDecryptor gives the
  /// decrypting transform for a key and an IV.
  /// </summary>
  internal abstract class BlockCipher {
    private readonly SymmetricAlgorithm cipher;

    protected BlockCipher(SymmetricAlgorithm cipher) {
      this.cipher = cipher;
    }

    internal void SetMode(CipherMode mode) {
      // The cast keeps the numeric value, so each library mode must have the same number as the
      // framework mode it stands for.
      cipher.Mode = (System.Security.Cryptography.CipherMode)mode;
    }

    internal void SetPadding(PaddingMode padding) {
      cipher.Padding = (System.Security.Cryptography.PaddingMode)padding;
    }

    internal ICipherTransform CreateDecryptor(byte[] key, byte[] iv) {
      return new Transform(cipher.CreateDecryptor(key, iv));
    }

    private sealed class Transform : ICipherTransform {
      private readonly ICryptoTransform transform;

      internal Transform(ICryptoTransform transform) {
        this.transform = transform;
      }

      public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset) {
        return transform.TransformBlock(input, inputOffset, inputCount, output, outputOffset);
      }

      public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount) {
        return transform.TransformFinalBlock(input, inputOffset, inputCount);
      }

      /// <summary>
      /// Disposes only this transform; the shared algorithm object stays usable for further
      /// decryptors.
      /// </summary>
      public void Dispose() {
        transform.Dispose();
      }
    }
  }
}
