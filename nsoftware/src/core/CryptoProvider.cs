namespace nsoftware.core {
	using System;
	using System.Reflection;
	using System.IO;
	using nsoftware.core.j2cs;
	partial class CryptoProvider 
	{
		/// <summary>
		/// Callback shape matching the native get-key function pointer; the credential import below
		/// passes zero for that pointer instead of a delegate.
		/// </summary>
		internal delegate bool GetKeyCallback(IntPtr A_0, uint A_1, IntPtr A_2, IntPtr A_3, IntPtr A_4);

		/// <summary>
		/// The two encoding flags are OR'd together because CryptoAPI certificate calls expect both
		/// the certificate and message encoding types.
		/// </summary>
		private const int X509_ASN_ENCODING = 0x00000001;
		private const int PKCS_7_ASN_ENCODING = 0x00010000;

		// Private variables.
		private IntPtr storeHandle;

		/// <summary>
		/// Evaluated once per process; picks which of the paired secur32 imports the shims below
		/// call.
		/// </summary>
		private static bool notWin32NT = Environment.OSVersion.Platform != PlatformID.Win32NT;

		private static long startTicks = DateTime.Now.Ticks;

		private static Object syncRoot = new Object();

		/// <summary>
		/// Finalizer passes release=true so a store still held by this instance is handed to ReleaseStore
		/// before the handle is cleared.
		/// </summary>
		~CryptoProvider() {
			SetStore(IntPtr.Zero, true);
		}

		internal unsafe void SetCertificate(ref CertificateContext* certContext, byte[] encoded) {
			// Free the existing cert.
			if (certContext != null) {
				// The old context is freed before anything else, so a null or undecodable input
				// still leaves certContext null rather than dangling.
				CertFreeCertificateContext((IntPtr)certContext);
				certContext = null;
			}

			// Reset the context.
			if (encoded == null)
				return;

			// The input may be PEM or raw bytes; der must be non-empty, because indexing der[0]
			// for the pin throws on an empty array.
			byte[] der = TextConvert.DecodePem(encoded, j2cs.JString.ValueOf("CERTIFICATE"));

			fixed (byte *pder = &der[0]) {
				// Create a new cert context.
				certContext = (CertificateContext*) CertCreateCertificateContext(X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, pder, der.Length);
			}

			// Make sure we actually got a context.
			if (certContext == null)
				throw new CertificateStoreError(10280, j2cs.JString.ValueOf("The certificate could not be decoded"));
		}

		internal static RsaKeyComponents ParseRsaPrivateKey(byte[] key, string password) {
			// Input with no "-----" is taken to be a file path, not key text; an empty array skips
			// the file branch and goes straight to DecodePem, which returns an empty array.
			int indexOfDashes = DataBuffer.Find(key, TextConvert.ToBytes(j2cs.JString.ValueOf("-----")));
			if (key.Length > 0 && indexOfDashes == -1) {
				if (!File.Exists(j2cs.JString.ToString(TextConvert.ToText(key)))) {
					throw new Exception("Cannot read RSA private key.");
				}

				FileInfo finfo = new FileInfo(j2cs.JString.ToString(TextConvert.ToText(key)));
				byte[] readIn = new byte[finfo.Length];
				Stream stream = finfo.OpenRead();
				int tmpread = 0, i = 0;
				try {
					// Read may return fewer bytes than asked, so loop until it reports zero; the
					// buffer was sized from the file length up front.
					while ((tmpread = stream.Read(readIn, i, readIn.Length - i)) > 0) {
						i += tmpread;
					}
				}
				finally {
					stream.Close();
				}
				key = readIn;
			}

			try {
				DerReader der = new DerReader(DecodePem(key, j2cs.JString.ValueOf(password), "RSA PRIVATE KEY"));

				// RSAPrivateKey ::= SEQUENCE {
				//    version           Version,
				//    modulus           INTEGER,  -- n
				//    publicExponent    INTEGER,  -- e
				//    privateExponent   INTEGER,  -- d
				//    prime1            INTEGER,  -- p
				//    prime2            INTEGER,  -- q
				//    exponent1         INTEGER,  -- d mod (p-1)
				//    exponent2         INTEGER,  -- d mod (q-1)
				//    coefficient       INTEGER,  -- (inverse of q) mod p
				//}
				der.ReadSequence();
				// Field 0 is the version and is read only to advance past it; fields 1 to 8 follow
				// the RSAPrivateKey order shown above.
				der.GetBytes(0);
				return new RsaKeyComponents {
					Modulus = der.GetBytes(1),
					PublicExponent = (uint) der.GetInt(2),
					PrivateExponent = der.GetBytes(3),
					Prime1 = der.GetBytes(4),
					Prime2 = der.GetBytes(5),
					Exponent1 = der.GetBytes(6),
					Exponent2 = der.GetBytes(7),
					Coefficient = der.GetBytes(8)
				};
			}
			catch (CoreException er) {
				// ASN.1 parse failures are rethrown with the same 10280 load-error code that a bad
				// certificate uses.
				string s = string.Format("Error parsing PEM ASN.1 structure: {0}", er.GetMessage());
				throw new CertificateStoreError(10280, j2cs.JString.ValueOf(s));
			}
		}

		/// <summary>
		/// Reverses in place and returns the same array, so the caller's buffer is changed too.
		/// </summary>
		private static byte[] ReverseBytes(byte[] data) {
			Array.Reverse(data);
			return data;
		}

		/// <summary>
		/// Returns the decoded body between the BEGIN and END markers for label, decrypting it when
		/// a Proc-Type header is present. With no BEGIN marker the body starts at 0; with no END
		/// marker after it, the body runs to the end of data.
		/// </summary>
		internal static byte[] DecodePem(byte[] data, j2cs.JString password, string label) {
			int load_error = 10280;
			if (data == null || data.Length == 0)
				return new byte[0];
			byte[] BeginTag = TextConvert.ToBytes(j2cs.JString.ValueOf("-----BEGIN " + label.ToUpper() + "-----"));
			byte[] EndTag = TextConvert.ToBytes(j2cs.JString.ValueOf("-----END " + label.ToUpper() + "-----"));
			byte[] ProcType = TextConvert.ToBytes(j2cs.JString.ValueOf("Proc-Type:"));
			byte[] Encrypted = TextConvert.ToBytes(j2cs.JString.ValueOf("4,ENCRYPTED"));
			byte[] DEKInfo = TextConvert.ToBytes(j2cs.JString.ValueOf("DEK-Info:"));
			byte[] DoubleLineFeed = TextConvert.ToBytes(j2cs.JString.ValueOf("\r\n\r\n"));
			byte[] DoubleLineFeedUnix = TextConvert.ToBytes(j2cs.JString.ValueOf("\n\n"));
			DataBuffer ContentWhole = new DataBuffer().Set(data);
			int indexOfBeginTag = ContentWhole.IndexOf(BeginTag);
			if (indexOfBeginTag == -1) {
				indexOfBeginTag = 0;
			}
			else {
				indexOfBeginTag += BeginTag.Length;
			}
			// The END marker is looked up with a different search than the BEGIN marker; if it is
			// found before the BEGIN marker, the whole rest of the data is used.
			int indexOfEndTag = ContentWhole.LastIndexOf(EndTag);
			if (indexOfEndTag < indexOfBeginTag) {
				indexOfEndTag = data.Length;
			}

			// Search for Proc-Type.
			int indexOfProcType = ContentWhole.IndexOf(ProcType, indexOfBeginTag);
			// Only a Proc-Type found after the BEGIN marker counts; the body then starts after the
			// first blank line, CRLF form tried before bare LF.
			if (indexOfProcType >= indexOfBeginTag) {
				indexOfProcType += ProcType.Length;

				// The encoded body starts after the blank line that ends the headers.
				int indexOfBody = -1;
				if ((indexOfBody = ContentWhole.IndexOf(DoubleLineFeed, indexOfProcType)) >= indexOfProcType) {
					indexOfBeginTag = indexOfBody + DoubleLineFeed.Length;
				}
				else if ((indexOfBody = ContentWhole.IndexOf(DoubleLineFeedUnix, indexOfProcType)) >= indexOfProcType) {
					indexOfBeginTag = indexOfBody + DoubleLineFeedUnix.Length;
				}
				else {
					throw new CertificateStoreError(load_error, j2cs.JString.ValueOf("Invalid PEM structure."));
				}
			}

			ICipherTransform keyCipher = null;
			// Index scans from here on read data[] directly with no bounds check, so a header cut
			// off at the end of the data throws IndexOutOfRangeException instead of a load error.
			if (indexOfProcType >= 0) {
				for (; char.IsWhiteSpace((char) data[indexOfProcType]); indexOfProcType++)
					;

				indexOfProcType = ContentWhole.IndexOf(Encrypted, indexOfProcType);
				if (indexOfProcType < 0) {
					throw new CertificateStoreError(load_error, j2cs.JString.ValueOf("Invalid Proc-Type header in PEM structure."));
				}

				// Skip to key cipher.
				indexOfProcType = ContentWhole.IndexOf(DEKInfo, indexOfProcType + Encrypted.Length);
				if (indexOfProcType < 0) {
					throw new CertificateStoreError(load_error, j2cs.JString.ValueOf("Missing DEK-Info header in PEM structure."));
				}
				indexOfProcType += DEKInfo.Length;

				// Skip white space.
				for (; char.IsWhiteSpace((char) data[indexOfProcType]); indexOfProcType++)
					;
				string algoId = "";
				// The algorithm name is upper-case letters, digits and '-', and must be followed
				// directly by a comma.
				while (char.IsUpper((char) data[indexOfProcType]) || char.IsDigit((char) data[indexOfProcType]) || data[indexOfProcType] == '-') {
					algoId += (char) data[indexOfProcType];
					indexOfProcType++;
				}
				if (data[indexOfProcType] != ',') {
					throw new CertificateStoreError(load_error, j2cs.JString.ValueOf("Invalid DEK-Info header in PEM structure."));
				}
				indexOfProcType++;

				// Get the IV.
				int oldIndexOfCipher = indexOfProcType;
				// The IV runs to the end of the line; it is read as hex into 8 bytes, the DES
				// block size.
				for (; data[indexOfProcType] != 13 && data[indexOfProcType] != 10; indexOfProcType++)
					;
				// The IV is also the salt for key derivation, as OpenSSL does for traditional
				// encrypted PEM.
				byte[] iv = TextConvert.FromHex(8, data, oldIndexOfCipher, indexOfProcType - oldIndexOfCipher);

				switch (algoId) {
					case "DES-EDE3-CBC": {
						// 24 bytes give three-key triple DES; DeriveKey makes them from two MD5
						// rounds, 16 + 8 bytes.
						byte[] key = new byte[24];
						BlockCipher triDesAlg = new TripleDes();
						triDesAlg.SetMode(CipherMode.CBC);

						// Derive key per: http://www.openssl.org/docs/crypto/pem.html#PASS_PHRASE_HANDLING_
						DeriveKey(j2cs.JString.ToString(password), iv, 0, key, null);

						// Padding is not removed, so any trailing padding bytes stay on the
						// returned key data.
						triDesAlg.SetPadding(PaddingMode.None);
						keyCipher = triDesAlg.CreateDecryptor(key, iv);
						break;
					}

					default:
						throw new CertificateStoreError(load_error, j2cs.JString.ValueOf("Uknown algorithm identifer in PEM structure."));
				}
			}

			data = ContentWhole.Range(indexOfBeginTag, indexOfEndTag);

			// Data that is not already in binary form is treated as base64 and decoded before
			// decryption.
			if (!TextConvert.IsNotBase64(data)) {
				data = TextConvert.FromBase64(data);
			}

			if (keyCipher != null) {
				// Decrypts in place over the decoded buffer.
				keyCipher.TransformBlock(data, 0, data.Length, data, 0);
			}
			return data;
		}

		/// <summary>
		/// Converts a password into a DES key compatable with OpenSSL using EVP_BytesToKey.
		/// </summary>
		/// <param name="password">The password to to use as the passphrase.</param>
		/// <param name="salt">The salt to use as the initialization vector.</param>
		/// <param name="iterations">The count of MD5 iterations to perform.</param>
		/// <param name="part1">The first member in the length-2 tuple to return as the key/IV.</param>
		/// <param name="part2">The second member in the length-2 tuple to return as the key/IV.</param>
		internal static void DeriveKey(string password, byte[] salt, int iterations, byte[] part1, byte[] part2) {
			// A null output array counts as length 0, so with both null no hashing is done.
			int part1len = part1 == null ? 0 : part1.Length;
			int part2len = part2 == null ? 0 : part2.Length;

			int index = 0;
			MessageDigest md5 = new Md5();
			byte[] data0 = null;
			byte[] passwordBytes = password != null ? TextConvert.ToBytes(j2cs.JString.ValueOf(password)) : new byte[0];
			int outIndex = 0;
			// Each round hashes the previous digest, the password and the salt, then fills part1
			// and then part2. Example: a 24-byte part1 needs two 16-byte MD5 rounds, using 16 + 8
			// bytes.
			while (part1len > 0 || part2len > 0) {
				// data0 = MD5((data||pass))
				md5.Reset();
				// The first round has no earlier digest to prepend.
				if (outIndex > 0) {
					md5.TransformBlock(data0, 0, data0.Length, data0, 0);
				}
				md5.TransformBlock(passwordBytes, 0, passwordBytes.Length, passwordBytes, 0);
				if (salt != null) {
					md5.TransformBlock(salt, 0, salt.Length, salt, 0);
				}
				md5.TransformFinalBlock(new byte[0], 0, 0);
				data0 = md5.GetDigest();

				// Final data for output is MD5^n(MD5(password||salt))
				for (index = 0; index < iterations; index++) {
					md5.Reset();
					md5.TransformFinalBlock(data0, 0, data0.Length);
					data0 = md5.GetDigest();
				}

				index = 0;
				// part1 is filled before any bytes go to part2, continuing from where the previous
				// round stopped.
				for (; part1len > 0 && index < data0.Length; index++, part1len--) {
					part1[part1.Length - part1len] = data0[index];
				}
				for (; part2len > 0 && index < data0.Length; index++, part2len--) {
					part2[part2.Length - part2len] = data0[index];
				}
				outIndex++;
			}
		}

		internal IntPtr LoadStoreFromFile(string fileName, string password, bool readOnly) {
			FileStream fs = null;
			byte[] content;
			try {
				try {
					fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					content = new byte[fs.Length];
					// A single Read is assumed to fill the whole buffer; I/O errors become error
					// 305 with the system message.
					fs.Read(content, 0, content.Length);
				}
				catch (IOException ex) {
					throw new FileReadException(305, j2cs.JString.ValueOf(ex.Message));
				}
			}
			finally {
				if (fs != null) {
					try {
						fs.Close();
					}
					catch {
					}
				}
			}
			return OpenPfxStore(content, password, readOnly);
		}

		private unsafe IntPtr OpenUserStore(string name, bool readOnly) {
			char[] chars = TextConvert.ToNullTerminated(name);
			fixed (char* pname = &chars[0]) {
				// System store provider, current user, open existing (optionally read-only).
				return CertOpenStore(10, 0, IntPtr.Zero, 0x14000 | (readOnly ? 0x8000 : 0), pname);
			}
		}

		private unsafe IntPtr OpenMachineStore(string name, bool readOnly) {
			char[] chars = TextConvert.ToNullTerminated(name);
			fixed (char* pname = &chars[0]) {
				// System store provider, local machine, open existing (optionally read-only).
				return CertOpenStore(10, 0, IntPtr.Zero, 0x24000 | (readOnly ? 0x8000 : 0), pname);
			}
		}

		/// <summary>
		/// storeType: 0 user store name, 1 machine store name, 2 file path, 3 in-memory bytes, any
		/// other value goes to OpenPemKeyStore. A null store gives IntPtr.Zero.
		/// </summary>
		internal IntPtr OpenStore(byte[] store, int storeType, string password, bool readOnly) {
			if (store == null)
				return IntPtr.Zero;

			switch (storeType) {
				case 0:
					return OpenUserStore(j2cs.JString.ToString(TextConvert.ToText(store)), readOnly);
				case 1:
					return OpenMachineStore(j2cs.JString.ToString(TextConvert.ToText(store)), readOnly);
				case 2:
					return LoadStoreFromFile(j2cs.JString.ToString(TextConvert.ToText(store)), password, readOnly);
				case 3:
					return OpenPfxStore(store, password, readOnly);
				default:
					return OpenPemKeyStore(store, password, readOnly);
			}
		}

		internal void CloseStore(IntPtr store) {
			// The handle owned through SetStore is never closed here; it is released only by
			// SetStore or the finalizer.
			if (store != storeHandle) {
				CertCloseStore(store, 0);
			}
		}

		internal void SetStore(IntPtr store, bool release) {
			// The old handle is released only when asked; with release=false the caller keeps
			// ownership of it.
			if (release && storeHandle != IntPtr.Zero) {
				ReleaseStore(storeHandle);
			}
			storeHandle = store;
		}

		internal void LoadCertificate(ICertificateStoreSettings settings, j2cs.JString store, ref string subject, bool readOnly) {
			LoadCertificateFromStore(settings, store.GetBytes(), ref subject, readOnly);
		}

		internal void LoadCertificateFromStore(ICertificateStoreSettings settings, byte[] store, ref string subject, bool readOnly) {
			// An empty store or subject is a silent no-op, not an error.
			if (store == null || store.Length == 0 || subject == null || subject.Length == 0)
				return;

			IntPtr handle = OpenStore(store, settings.GetSSLCertStoreType(), j2cs.JString.ToString(settings.GetSSLCertStorePassword()), readOnly);
			// A store that fails to open raises error 10271.
			if (handle == IntPtr.Zero) {
				throw new CertificateError(10271);
			}
			SelectCertificate(settings, handle, ref subject);
		}
	}

}
