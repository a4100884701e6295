/*
 * Binds native Windows security functions: SSPI calls from secur32 for credentials, security
 * contexts and message protection, certificate store, context and chain calls from crypt32, and
 * CryptoAPI key calls from coredll. The SSPI calls go through instance shims, most of them
 * virtual, that forward to the imports; where two imports share an entry point, the shim picks one
 * by notWin32NT. Credential and context handles travel as a ulong passed by reference.
 * AcquireCredentialsHandle fills the credential, InitializeSecurityContext or
 * AcceptSecurityContext take it and fill a context, SealMessage and UnsealMessage use that
 * context, and DeleteSecurityContext and FreeCredentialsHandle release them. The certificate
 * imports are called directly, as the store methods in this class do.
 */
namespace nsoftware.core {
	using System;
	using System.Runtime.InteropServices;
	using j2cs;
	partial class CryptoProvider {
		// Windows imports.
		[DllImport("secur32.dll", EntryPoint="AcquireCredentialsHandleW")]
		internal static extern unsafe int AcquireCredentialsHandleW(
			string principal,							//   LPWSTR pszPrincipal
			string package,								//   LPWSTR pszPackage
			int credentialUse,							//   ULONG fCredentialUse
			void* logonId,								//   void* pvLogonID
			SecureChannelCredentials* authData,						//   void* pAuthData
			uint getKeyFn,								//   SEC_GET_KEY_FN pGetKeyFn
			uint getKeyArgument,						//   void* pvGetKeyArgument
			ref ulong credential,						//   PCredHandle phCredential
			void* expiry								//   PTimeStamp ptsExpiry
		);
		/// <summary>
		/// The client side of the handshake. The current context is a pointer so that the first
		/// call can pass null, while later calls pass the handle that newContext received. The
		/// input and output buffer descriptors are typed as NameValueList pointers.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="InitializeSecurityContextW")]
		internal static extern unsafe int InitializeSecurityContextW(
			ref ulong credential,						//   PCredHandle phCredential
			ulong* context,								//   PCtxtHandle phContext
			string targetName,							//   LPWSTR pszTargetName
			uint contextReq,							//   ULONG fContextReq
			uint reserved1,								//   ULONG Reserved1
			uint targetDataRep,							//   ULONG TargetDataRep
			NameValueList* input,							//   PSecBufferDesc pInput
			uint reserved2,								//   ULONG Reserved2
			ref ulong newContext,						//   PCtxtHandle phNewContext
			NameValueList* output,							//   PSecBufferDesc pOutput
			ref uint contextAttr,						//   ULONG *pfContextAttr
			ref ulong expiry							//   PTimeStamp ptsExpiry
		);
		/// <summary>
		/// The server counterpart of InitializeSecurityContextW, with the same handle convention: a
		/// null context on the first call, then the handle from newContext. It takes no string, so
		/// its entry has no W suffix, and it has no shim here.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="AcceptSecurityContext")]
		internal static extern unsafe int AcceptSecurityContext(
			ref ulong credential,						//   PCredHandle phCredential
			ulong* context,								//   PCtxtHandle phContext
			NameValueList* input,							//   PSecBufferDesc pInput
			uint contextReq,							//   ULONG fContextReq
			uint targetDataRep,							//   ULONG TargetDataRep
			ref ulong newContext,						//   PCtxtHandle phNewContext
			NameValueList* output,							//   PSecBufferDesc pOutput
			ref uint contextAttr,						//   ULONG *pfContextAttr
			ref ulong expiry							//   PTimeStamp ptsExpiry
		);
		/// <summary>
		/// Each paired import binds the same native entry; the shims choose one by notWin32NT.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="DeleteSecurityContext")]
		internal static extern int DeleteSecurityContext_0(ref ulong context /* PCtxtHandle phContext */);
		[DllImport("secur32.dll", EntryPoint="DeleteSecurityContext")]
		internal static extern int DeleteSecurityContext_1(ref ulong context /* PCtxtHandle phContext */);
		/// <summary>
		/// Releases a buffer that SSPI allocated itself, such as an output token or an attribute
		/// result. Memory the caller allocated must not be passed here.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="FreeContextBuffer")]
		internal static extern unsafe int FreeContextBuffer_0(void* contextBuffer /* void* pvContextBuffer */);
		[DllImport("secur32.dll", EntryPoint="FreeContextBuffer")]
		internal static extern unsafe int FreeContextBuffer_1(void* contextBuffer /* void* pvContextBuffer */);
		/// <summary>
		/// The buffer is caller-allocated, and its layout depends on the attribute requested.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="QueryContextAttributes")]
		internal static extern unsafe int QueryContextAttributes_0(ref ulong context /* PCtxtHandle phContext */, uint attribute /* ULONG ulAttribute */, void* buffer /* void* pBuffer */);
		[DllImport("secur32.dll", EntryPoint="QueryContextAttributes")]
		internal static extern unsafe int QueryContextAttributes_1(ref ulong context /* PCtxtHandle phContext */, uint attribute /* ULONG ulAttribute */, void* buffer /* void* pBuffer */);
		[DllImport("secur32.dll", EntryPoint="FreeCredentialsHandle")]
		internal static extern int FreeCredentialsHandle_0(ref ulong credential /* PCredHandle phCredential */);
		[DllImport("secur32.dll", EntryPoint="FreeCredentialsHandle")]
		internal static extern int FreeCredentialsHandle_1(ref ulong credential /* PCredHandle phCredential */);
		/// <summary>
		/// The message is a buffer descriptor that is decrypted in place. The qop pointer receives
		/// the quality of protection the peer applied.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="UnsealMessage")]
		internal static extern unsafe int UnsealMessageNative(ref ulong context, void* message, uint sequence, int* qop);
		/// <summary>
		/// Encrypts the buffers that the message descriptor points to, in place, using the same
		/// context handle that UnsealMessageNative takes.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="SealMessage")]
		internal static extern unsafe int SealMessageNative(ref ulong context, uint qop, void* message, uint sequence);
		/// <summary>
		/// Passes a token descriptor into an existing context; Schannel takes its shutdown control
		/// token this way.
		/// </summary>
		[DllImport("secur32.dll", EntryPoint="ApplyControlToken")]
		internal static extern int ApplyControlToken_0(ref ulong context, ref NameValueList input);
		[DllImport("secur32.dll", EntryPoint="ApplyControlToken")]
		internal static extern int ApplyControlToken_1(ref ulong context, ref NameValueList input);
		/// <summary>
		/// Adds a reference to the context rather than copying it, so each duplicate needs its own
		/// CertFreeCertificateContext.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertDuplicateCertificateContext")]
		internal static extern IntPtr CertDuplicateCertificateContext(IntPtr certContext);
		[DllImport("crypt32.dll", EntryPoint="CertFreeCertificateContext")]
		internal static extern int CertFreeCertificateContext(IntPtr certContext);
		/// <summary>
		/// With flags 0, as ReleaseStore passes, the store stays alive until the last context taken
		/// from it is freed.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertCloseStore")]
		internal static extern bool CertCloseStore(IntPtr store, int flags);
		/// <summary>
		/// Returns the character count including the terminator, so a call with a null psz and a
		/// csz of 0 gives the size to allocate.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertNameToStr", CharSet=CharSet.Unicode)]
		internal static extern unsafe int CertNameToStr(int encodingType, ref Blob name, uint strType, char* psz, int csz);
		/// <summary>
		/// Searching starts with a zero prevCertContext. A returned context must be freed, or
		/// passed back as prevCertContext, which continues the search and frees it.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertFindCertificateInStore")]
		internal static extern IntPtr CertFindCertificateInStore(IntPtr store /* HANDLE hCertStore */, int encodingType /* DWORD dwCertEncodingType */, int findFlags /* DWORD dwFindFlags */, int findType /* DWORD dwFindType */, IntPtr findPara /* HANDLE pvFindPara */, IntPtr prevCertContext /* HANDLE pPrevCertContext */);
		/// <summary>
		/// A call with a zero encoded pointer stores the needed length in encodedLength, and a
		/// second call fills the buffer.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertStrToName", CharSet=CharSet.Unicode)]
		internal static extern bool CertStrToName(int encodingType, string x500, int strType, IntPtr reserved, IntPtr encoded, ref int encodedLength, IntPtr error);
		/// <summary>
		/// How para is read depends on the store provider.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertOpenStore", CharSet=CharSet.Auto)]
		internal static extern unsafe IntPtr CertOpenStore(int storeProvider, int encodingType, IntPtr cryptProv, int flags, void* para);
		/// <summary>
		/// The pfx argument points to a data blob. A wrong password or bad data returns zero, and a
		/// store it does return is closed with CertCloseStore.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="PFXImportCertStore", CharSet=CharSet.Auto)]
		internal static extern unsafe IntPtr PFXImportCertStore(void* pfx, string password, uint flags);
		/// <summary>
		/// A first call whose blob has no data pointer reports the size, and a second call writes
		/// the export.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="PFXExportCertStore", CharSet=CharSet.Auto)]
		internal static extern unsafe bool PFXExportCertStore(IntPtr store, void* pfx, string password, uint flags);
		/// <summary>
		/// The passed context is freed by this call even when the call fails, so it must not be
		/// freed again.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertDeleteCertificateFromStore")]
		internal static extern bool CertDeleteCertificateFromStore(IntPtr certContext /* PCCERT_CONTEXT  pCertContext */);
		/// <summary>
		/// On success, chainContext receives a chain that must be released with
		/// CertFreeCertificateChain. A zero time means the current time.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertGetCertificateChain")]
		internal static extern unsafe int CertGetCertificateChain(IntPtr chainEngine /* HCERTCHAINENGINE hChainEngine */, CertificateContext* certContext /* PCCERT_CONTEXT       pCertContext */, IntPtr time /* LPFILETIME          pTime */, void* additionalStore /* HCERTSTORE           hAdditionalStore */, void* chainPara /* PCERT_CHAIN_PARA     pChainPara */, int flags /* DWORD               dwFlags */, IntPtr reserved /* LPVOID              pvReserved */, ref CertificateChainContext* chainContext /* PCCERT_CHAIN_CONTEXT *ppChainContext */);
		[DllImport("crypt32.dll", EntryPoint="CertFreeCertificateChain")]
		internal static extern void CertFreeCertificateChain(IntPtr chainContext /* PCCERT_CHAIN_CONTEXT pChainContext */);
		/// <summary>
		/// The encoded bytes are copied, so Add can unpin its DER array and free the context once
		/// it is in the store.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertCreateCertificateContext")]
		internal static extern unsafe IntPtr CertCreateCertificateContext(int encodingType, void* encoded, int encodedLength);
		/// <summary>
		/// A call with null data stores the needed size in dataLength, and a second call with a
		/// buffer of that size fills it.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertGetCertificateContextProperty")]
		internal static extern unsafe bool CertGetCertificateContextProperty(IntPtr certContext /* PCCERT_CONTEXT  pCertContext */, int propId /* DWORD dwPropId */, KeyProviderInfo* data /* void* pvData */, ref int dataLength /* DWORD *pcbData */);
		/// <summary>
		/// CryptoAPI key calls come from coredll.dll, the Windows CE system library, not advapi32.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="CryptAcquireContextW")]
		internal static extern bool CryptAcquireContextW(ref IntPtr prov, string container, string provider, uint providerType, uint flags);
		/// <summary>
		/// The flags are reserved and must be zero.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="CryptReleaseContext")]
		internal static extern bool CryptReleaseContext(IntPtr prov, uint flags);
		/// <summary>
		/// Releases only the key handle; the key stays in its container.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="CryptDestroyKey")]
		internal static extern bool CryptDestroyKey(IntPtr key);
		/// <summary>
		/// The data is a CryptoAPI key blob, such as the PRIVATEKEYBLOB that PrivateKeyBlob writes.
		/// A zero pubKey means the blob is not encrypted.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="CryptImportKey")]
		internal static extern bool CryptImportKey(IntPtr prov, byte[] data, int dataLength, IntPtr pubKey, uint flags, ref IntPtr key);
		/// <summary>
		/// The storeContext argument may be null when the caller needs no handle to the stored
		/// copy, as in Add.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertAddCertificateContextToStore")]
		internal static extern unsafe bool CertAddCertificateContextToStore(IntPtr store /* HCERTSTORE     hCertStore */, CertificateContext* certContext /* PCCERT_CONTEXT pCertContext */, int addDisposition /* DWORD           dwAddDisposition */, CertificateContext** storeContext /* PCCERT_CONTEXT *ppStoreContext */);
		/// <summary>
		/// The layout of data depends on propId.
		/// </summary>
		[DllImport("crypt32.dll", EntryPoint="CertSetCertificateContextProperty")]
		internal static extern unsafe bool CertSetCertificateContextProperty(CertificateContext* certContext /* PCCERT_CONTEXT  pCertContext */, int propId /* DWORD           dwPropId */, int flags /* DWORD           dwFlags */, void* data /* const void      *pvData */);
		// Generic shims.
		internal virtual unsafe int AcquireCredentialsHandle(string principal, string package, int credentialUse, void* logonId, SecureChannelCredentials* authData, uint getKeyFn, uint getKeyArgument, ref ulong credential, void* expiry) {
			// Virtual, like most shims, so a derived class can replace the native call.
			return AcquireCredentialsHandleW(principal, package, credentialUse, logonId, authData, getKeyFn, getKeyArgument, ref credential, expiry);
		}
		/// <summary>
		/// Releases a context from InitializeSecurityContext or AcceptSecurityContext. The
		/// credential handle it used is freed separately.
		/// </summary>
		internal virtual int DeleteSecurityContext(ref ulong context /* PCtxtHandle phContext */) {
			// Both branches call the same secur32 entry.
			return notWin32NT ? DeleteSecurityContext_0(ref context) : DeleteSecurityContext_1(ref context);
		}
		internal virtual unsafe int InitializeSecurityContext(ref ulong credential, ulong* context, string targetName, uint contextReq, uint reserved1, uint targetDataRep, NameValueList* input, uint reserved2, ref ulong newContext, NameValueList* output, ref uint contextAttr, ref ulong expiry) {
			return InitializeSecurityContextW(ref credential, context, targetName, contextReq, reserved1, targetDataRep, input, reserved2, ref newContext, output, ref contextAttr, ref expiry);
		}
		internal virtual unsafe int FreeContextBuffer(void* contextBuffer /* void* pvContextBuffer */) {
			return notWin32NT ? FreeContextBuffer_0(contextBuffer) : FreeContextBuffer_1(contextBuffer);
		}
		internal virtual int FreeCredentialsHandle(ref ulong credential /* PCredHandle phCredential */) {
			return notWin32NT ? FreeCredentialsHandle_0(ref credential) : FreeCredentialsHandle_1(ref credential);
		}
		internal virtual unsafe int QueryContextAttributes(ref ulong context /* PCtxtHandle phContext */, uint attribute /* ULONG ulAttribute */, void* buffer /* void* pBuffer */) {
			return notWin32NT ? QueryContextAttributes_0(ref context, attribute, buffer) : QueryContextAttributes_1(ref context, attribute, buffer);
		}
		internal virtual unsafe int UnsealMessage(ref ulong context, void* message, uint sequence, int* qop) {
			return UnsealMessageNative(ref context, message, sequence, qop);
		}
		internal virtual unsafe int SealMessage(ref ulong context, uint qop, void* message, uint sequence) {
			return SealMessageNative(ref context, qop, message, sequence);
		}
		/// <summary>
		/// Unlike the other SSPI shims, this one is not virtual, so a derived class cannot replace
		/// it.
		/// </summary>
		internal int ApplyControlToken(ref ulong context, ref NameValueList input) {
			return notWin32NT ? ApplyControlToken_0(ref context, ref input) : ApplyControlToken_1(ref context, ref input);
		}
		/// <summary>
		/// Static, because it needs no instance state; it returns false when the provider context
		/// cannot be acquired.
		/// </summary>
		internal static bool AcquireContext(ref IntPtr prov, string container, string provider, uint providerType, uint flags) {
			return CryptAcquireContextW(ref prov, container, provider, providerType, flags);
		}
	}
}
