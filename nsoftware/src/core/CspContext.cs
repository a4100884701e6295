using nsoftware.Sys.Internal.Private;
namespace nsoftware.core {
	using System;
	using nsoftware.core.j2cs;
	/// <summary>
	/// Holds one CSP handle and at most one imported key, both freed by Release or by the
	/// finalizer.
	/// </summary>
	class CspContext {
		internal CspContext() {
			provHandle = IntPtr.Zero;
			keyHandle = IntPtr.Zero;
		}

		~CspContext() {
			Release();
		}

		/// <summary>
		/// The key is destroyed before the context it belongs to is released. Each handle is zeroed
		/// after freeing, so calling Release again or from the finalizer does nothing more.
		/// </summary>
		internal void Release() {
			if (keyHandle != IntPtr.Zero) {
				CryptoProvider.CryptDestroyKey(keyHandle);
				keyHandle = IntPtr.Zero;
			}
			if (provHandle != IntPtr.Zero) {
				CryptoProvider.CryptReleaseContext(provHandle, 0);
				provHandle = IntPtr.Zero;
			}
		}

		internal void Open(string provider, string container, uint flags) {
			// Provider type 1 is the RSA full provider type.
			Open(provider, container, 1, flags);
		}

		internal void Open(string provider, string container, uint providerType, uint flags) {
			// Release the existing context first.
			Release();

			// Validate the args.
			if (provider != null && provider.Length == 0)
				provider = null;

			// Attempt to acquire the context.
			if (!CryptoProvider.AcquireContext(ref provHandle, container, provider, providerType, flags) && (flags & 0x10) != 0x10) {
				// Attempt to create new keyset if it doesn't exist.
				if (unchecked((int)0x80090016) == CSystem.GetLastError()) {
					// 0x80090016 is the keyset-does-not-exist error; the retry adds 0x8 to create
					// the keyset. With 0x10, the verify-context flag, in the flags, a failure is
					// not reported at all.
					if (!CryptoProvider.AcquireContext(ref provHandle, container, provider, providerType, 0x8 | flags)) {
						string s = string.Format("Could not create new keyset: {0}", CSystem.FormatLastError());
						throw new CertificateError(10221, j2cs.JString.ValueOf(s));
					}
				}
				else {
					string s = string.Format("Could not acquire CSP: {0}", CSystem.FormatLastError());
					throw new CertificateError(10221, j2cs.JString.ValueOf(s));
				}
			}
		}

		internal void ImportKey(byte[] keyBlob, uint flags) {
			// Overwrites keyHandle; a key imported earlier is not destroyed first, and Release
			// frees only the last one.
			if (!CryptoProvider.CryptImportKey(provHandle, keyBlob, keyBlob.Length, IntPtr.Zero, flags, ref keyHandle)) {
				throw new SystemCallException(CSystem.GetLastError(), "Could not import key.");
			}
		}

		// Private attributes.
		private IntPtr provHandle;

		private IntPtr keyHandle;
	}

}
