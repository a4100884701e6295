namespace nsoftware.core {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using nsoftware.core.j2cs;

	/// <summary>
	/// The certificate stores that CryptoProvider opens from bytes (a PFX blob, a PEM key) as
	/// memory stores, and the certificate it picks from a store.
	/// </summary>
	partial class CryptoProvider {
		/// <summary>
		/// The certificates with their private keys that these stores hold, by their DER bytes in
		/// base64, for the SSL stream to present.
		/// </summary>
		internal static readonly Dictionary<string, X509Certificate2> PrivateKeys = new Dictionary<string, X509Certificate2>();

		// A PFX blob, read with System.Security.Cryptography; a wrong password opens no store.
		internal IntPtr OpenPfxStore(byte[] content, string password, bool readOnly) {
			X509Certificate2Collection certificates = new X509Certificate2Collection();
			try {
				certificates.Import(content, password, X509KeyStorageFlags.Exportable);
			}
			catch (CryptographicException) {
				return IntPtr.Zero;
			}
			IntPtr store = MemoryStore();
			foreach (X509Certificate2 certificate in certificates) {
				Add(store, certificate);
			}
			return store;
		}

		// A PEM key (the text, or a file name): its RSA private key, imported into a key container,
		// and its certificate, which come first and second.
		internal IntPtr OpenPemKeyStore(byte[] store, string password, bool readOnly) {
			if (DataBuffer.Find(store, TextConvert.ToBytes(JString.ValueOf("-----"))) == -1) {
				store = File.ReadAllBytes(JString.ToString(TextConvert.ToText(store)));
			}
			RsaKeyComponents key = ParseRsaPrivateKey(store, password);
			CspContext container = new CspContext();
			container.Open(null, "PEM key " + Guid.NewGuid(), 0);
			container.ImportKey(PrivateKeyBlob(key), 1);
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.ImportParameters(Parameters(key));
			IntPtr handle = MemoryStore();
			Add(handle, new X509Certificate2(DecodePem(store, null, "CERTIFICATE")).CopyWithPrivateKey(rsa));
			return handle;
		}

		internal void ReleaseStore(IntPtr store) {
			CertCloseStore(store, 0);
		}

		// The first certificate whose subject holds the text (CERT_FIND_SUBJECT_STR) goes to the
		// settings; none is error 10272.
		internal unsafe void SelectCertificate(ICertificateStoreSettings settings, IntPtr store, ref string subject) {
			IntPtr context;
			fixed (char* text = subject + "\0") {
				context = CertFindCertificateInStore(store, X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, 0, 0x80007, (IntPtr)text, IntPtr.Zero);
			}
			if (context == IntPtr.Zero) {
				throw new CertificateError(10272);
			}
			settings.SetCertificateContext(context);
			CertFreeCertificateContext(context);
		}

		private static unsafe IntPtr MemoryStore() {
			return CertOpenStore(2, 0, IntPtr.Zero, 0, null);
		}

		private static unsafe void Add(IntPtr store, X509Certificate2 certificate) {
			byte[] der = certificate.RawData;
			fixed (byte* pder = &der[0]) {
				IntPtr context = CertCreateCertificateContext(X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, pder, der.Length);
				CertAddCertificateContextToStore(store, (CertificateContext*)context, 4, null);
				CertFreeCertificateContext(context);
			}
			if (certificate.HasPrivateKey) {
				lock (PrivateKeys) {
					PrivateKeys[Convert.ToBase64String(der)] = certificate;
				}
			}
		}

		// The key as a CryptoAPI PRIVATEKEYBLOB: the headers (RSA2), then the modulus, the primes,
		// the exponents, the coefficient and the private exponent, each little-endian.
		private static byte[] PrivateKeyBlob(RsaKeyComponents key) {
			int size = key.Modulus.Length, half = (size + 1) / 2;
			MemoryStream blob = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(blob);
			writer.Write(new byte[] { 7, 2, 0, 0, 0, 0xa4, 0, 0 });
			writer.Write(0x32415352);
			writer.Write(size * 8);
			writer.Write(key.PublicExponent);
			foreach (byte[] part in new[] { Pad(key.Modulus, size), Pad(key.Prime1, half), Pad(key.Prime2, half), Pad(key.Exponent1, half), Pad(key.Exponent2, half), Pad(key.Coefficient, half), Pad(key.PrivateExponent, size) }) {
				Array.Reverse(part);
				writer.Write(part);
			}
			return blob.ToArray();
		}

		private static RSAParameters Parameters(RsaKeyComponents key) {
			int size = key.Modulus.Length, half = (size + 1) / 2;
			byte[] exponent = BitConverter.GetBytes(key.PublicExponent);
			Array.Reverse(exponent);
			int zeros = 0;
			while (zeros < 3 && exponent[zeros] == 0) zeros++;
			byte[] publicExponent = new byte[4 - zeros];
			Array.Copy(exponent, zeros, publicExponent, 0, publicExponent.Length);
			return new RSAParameters {
				Modulus = key.Modulus, Exponent = publicExponent, D = Pad(key.PrivateExponent, size),
				P = Pad(key.Prime1, half), Q = Pad(key.Prime2, half), DP = Pad(key.Exponent1, half), DQ = Pad(key.Exponent2, half), InverseQ = Pad(key.Coefficient, half)
			};
		}

		// A big-endian number in exactly length bytes.
		private static byte[] Pad(byte[] number, int length) {
			byte[] padded = new byte[Math.Max(length, number.Length)];
			Array.Copy(number, 0, padded, padded.Length - number.Length, number.Length);
			return padded;
		}
	}
}
