namespace nsoftware.core {
	using System;

	/// <summary>
	/// The certificate stores that CryptoProvider opens from bytes and the certificate it picks
	/// from them (the issue "Https over SSL").
	/// </summary>
	partial class CryptoProvider {
		// A PFX blob as a store.
		internal IntPtr b(byte[] content, string password, bool readOnly) { throw new NotImplementedException(); }

		// The other store types, the PEM key among them.
		internal IntPtr c(byte[] store, string password, bool readOnly) { throw new NotImplementedException(); }

		// Frees the store this provider owns.
		internal void al(IntPtr store) { throw new NotImplementedException(); }

		// Finds the certificate with the subject in the store and hands it to the settings.
		internal void ad(ips62c51cf settings, IntPtr store, ref string subject) { throw new NotImplementedException(); }
	}
}
