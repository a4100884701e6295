/*
 * Declares the unmanaged record layouts and the callback interfaces shared by the core code. The
 * structs use C#'s default sequential layout with raw pointer fields, so their field order and
 * types fix the byte layout seen through those pointers. A chain can be walked by pointer from
 * CertificateChainContext through its SimpleChain entries to ChainElement, then
 * CertificateContext, CertificateInfo and CertificateExtension. The interfaces carry strings as
 * JString and binary data as byte arrays, and some event methods take a bool array that the
 * handler can write into.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using nsoftware.core.j2cs;

#pragma warning disable 1591
namespace nsoftware.core {
  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct CertificateContext {
    internal int EncodingType;
    unsafe internal byte* EncodedData;
    internal uint EncodedLength;
    unsafe internal CertificateInfo* Info;
    unsafe internal void *Store;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct CertificateChainContext {
    internal int Size;
    /// <summary>
    /// TrustStatus is embedded by value as two ints, so in a 64-bit process the offsets are Size 0,
    /// TrustStatus 4, ChainCount 12 and Chains 16, for 24 bytes in all.
    /// </summary>
    internal TrustStatus TrustStatus;
    internal int ChainCount;
    /// <summary>
    /// Chains points to an array of pointers, so each chain is reached by indexing and then
    /// dereferencing, for example ctx.Chains[0]-&gt;Size for the first one.
    /// </summary>
    unsafe internal SimpleChain** Chains;
  }

  /// <summary>
  /// Holds only five ints, so the struct is 20 bytes with no padding in both 32-bit and 64-bit
  /// processes.
  /// </summary>
  internal struct ChainPolicyStatus {
    internal int Size;
    internal int Error;
    internal int ChainIndex;
    internal int ElementIndex;
    internal int ExtraStatus;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal interface IStoredItem : IItemBase {
    /// <summary>
    /// Names and values pass as JString, while raw data passes as byte arrays.
    /// </summary>
    void SetName(JString name);
    JString GetName();
    void SetData(byte[] data);
    byte[] GetData();
    void SetValue(JString value);
    JString GetValue();
    void SetFlags(int flags);
    int GetFlags();
    void SetMode(int mode);
    int GetMode();
    void SetOptions(int options);
    int GetOptions();
    bool IsValid();
    bool HasHandle();
    /// <summary>
    /// Returns a pointer to a pointer, so both implementers and callers need an unsafe context.
    /// </summary>
    unsafe void** GetHandle();
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct FileTime {
    /// <summary>
    /// The low half comes first, so on a little-endian machine the 8 bytes read as one 64-bit value
    /// with highDateTime as its upper 32 bits.
    /// </summary>
    private uint lowDateTime;
    private uint highDateTime;
  }

  internal struct TrustStatus {
    internal int ErrorStatus;
    internal int InfoStatus;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct MixedRecord {
    /// <summary>
    /// Under default sequential layout, 2 padding bytes follow each ushort so that the next uint
    /// sits on a 4-byte boundary. The offsets are then 0, 4, 8, 12, 16, 20 and 24, which gives 28
    /// bytes rather than the 22 the fields add up to.
    /// </summary>
    internal uint Value1;
    internal ushort Short1;
    internal uint Value2;
    internal ushort Short2;
    internal uint Value3;
    internal ushort Short3;
    internal uint Value4;
  }

  /// <summary>
  /// The fields keep their natural alignment, as in the native key provider record, so Params
  /// starts on a pointer boundary in a 64-bit process; Size=512 makes the struct at least 512 bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size=512)]
  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct KeyProviderInfo {
    unsafe internal char* ContainerName;
    unsafe internal char* ProviderName;
    internal uint ProviderType;
    internal uint Flags;
    internal uint ParamCount;
    unsafe internal void *Params;
    /// <summary>
    /// In a 64-bit process the fields sit at offsets 0, 8, 16, 20, 24, 32 and 40, with 4 padding
    /// bytes after ParamCount, and end at byte 44. In a 32-bit process they end at byte 28, and in
    /// both cases the rest of the 512 bytes holds no field.
    /// </summary>
    internal uint KeySpec;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct CertificateInfo {
    internal uint Version;
    /// <summary>
    /// Blob, AlgorithmIdentifier, PublicKeyInfo and BitBlob are embedded by value, so changing any
    /// of those structs shifts every later field here, including Extensions.
    /// </summary>
    internal Blob SerialNumber;
    internal AlgorithmIdentifier SignatureAlgorithm;
    internal Blob Issuer;
    internal FileTime NotBefore;
    internal FileTime NotAfter;
    internal Blob Subject;
    internal PublicKeyInfo SubjectPublicKeyInfo;
    internal BitBlob IssuerUniqueId;
    internal BitBlob SubjectUniqueId;
    internal uint ExtensionCount;
    unsafe internal CertificateExtension* Extensions;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct SimpleChain {
    internal int Size;
    internal TrustStatus TrustStatus;
    internal int ElementCount;
    /// <summary>
    /// Elements works like Chains: Elements[i] is a ChainElement pointer that must be dereferenced
    /// to reach the element.
    /// </summary>
    unsafe internal ChainElement** Elements;
    unsafe internal void *TrustListInfo;
  }

  internal interface IHttpEvents {
    void OnConnected(int statusCode, JString description);
    void OnConnectionStatus(JString connectionEvent, int statusCode, JString description);
    void OnDisconnected(int statusCode, JString description);
    void OnEndTransfer(int direction);
    void OnError(int errorCode, JString description);
    void OnHeader(JString field, JString value);
    /// <summary>
    /// accept is an array, so a handler can change its elements and the caller that passed it sees
    /// the new values after the call returns.
    /// </summary>
    void OnRedirect(JString location, bool[] accept);
    void OnSetCookie(JString name, JString value, JString expires, JString domain, JString path, bool secure);
    void OnStartTransfer(int direction);
    void OnStatus(JString httpVersion, int statusCode, JString description);
    void OnTransfer(int direction, long bytesTransferred, byte[] text);
  }

  internal interface ISecureEvents {
    void OnSSLStatus(JString message);
    /// <summary>
    /// As with OnRedirect, accept lets the handler answer back, and the server certificate arrives
    /// both as encoded bytes and as subject and issuer strings.
    /// </summary>
    void OnSSLServerAuthentication(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept);
  }

  internal interface ITickSource {
    long GetTicks();
  }

  internal struct UsageMatch {
    /// <summary>
    /// In a 64-bit process, Usage starts at offset 8 after 4 padding bytes and is itself 16 bytes
    /// (a count, padding and a pointer), so UsageMatch is 24 bytes. In a 32-bit process it is 12
    /// bytes.
    /// </summary>
    internal uint Type;
    [SuppressMessage("Reliability", "CA2020:Prevent from behavioral change", Justification="size of unsigned int is unknown")]
    internal EnhancedKeyUsage Usage;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct Blob {
    internal int Length;
    /// <summary>
    /// Data is pointer-sized, so Blob is 8 bytes in a 32-bit process and 16 bytes in a 64-bit one,
    /// where 4 padding bytes follow Length.
    /// </summary>
    internal nint Data;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct PublicKeyInfo {
    internal AlgorithmIdentifier Algorithm;
    internal BitBlob PublicKey;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct NameValueList {
    internal uint Kind;
    internal uint Count;
    unsafe internal NameValue* Values;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct RsaKeyComponents {
    /// <summary>
    /// Unlike the records around it, this struct holds the key parts as managed byte arrays rather
    /// than pointers, while the public exponent is a single 32-bit value.
    /// </summary>
    internal uint PublicExponent;
    internal byte[] Modulus;
    internal byte[] PrivateExponent;
    internal byte[] Prime1;
    internal byte[] Prime2;
    internal byte[] Exponent1;
    internal byte[] Exponent2;
    internal byte[] Coefficient;
  }

  internal interface ISocketEvents {
    void OnConnected(int statusCode, JString description);
    void OnConnectionStatus(JString connectionEvent, int statusCode, JString description);
    void OnDataIn(byte[] text, bool endOfLine);
    void OnDisconnected(int statusCode, JString description);
    void OnError(int errorCode, JString description);
    void OnReadyToSend();
  }

  internal interface IStateListener {
    void OnStateChanged(int state);
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct CertificateExtension {
    unsafe private byte* objectId;
    private bool critical;
    private Blob value;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct AlgorithmIdentifier {
    unsafe internal byte* ObjectId;
    internal Blob Parameters;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct NameValue {
    internal int ValueType;
    internal uint Length;
    unsafe internal byte* Data;
  }

  internal interface IMessageSink {
    void OnMessage(JString message);
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct EnhancedKeyUsage {
    internal uint IdentifierCount;
    unsafe internal void **Identifiers;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct SecureChannelCredentials {
    internal uint Version;
    internal uint CredentialCount;
    /// <summary>
    /// Credentials, like Mappers, is a pointer to pointers, so each CertificateContext is reached
    /// through its own pointer rather than stored inline.
    /// </summary>
    unsafe internal CertificateContext** Credentials;
    unsafe internal void *RootStore;
    internal uint MapperCount;
    unsafe internal void **Mappers;
    internal uint SupportedAlgorithmCount;
    unsafe internal uint *SupportedAlgorithms;
    internal int EnabledProtocols;
    internal int MinimumCipherStrength;
    [SuppressMessage("Usage", "CA2211")]
    internal int MaximumCipherStrength;
    internal uint SessionLifespan;
    internal uint Flags;
    internal uint CredentialFormat;
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal interface ITextSource {
    JString GetText();
  }

  internal interface IItemBase {
    void SetTag(object tag);
    object GetTag();
    JString GetDescription();
    int GetKind();
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct ChainElement {
    internal int Size;
    /// <summary>
    /// Certificate is a single pointer, unlike the double pointers in SimpleChain, so an element
    /// points straight at its CertificateContext.
    /// </summary>
    unsafe internal CertificateContext *Certificate;
    internal TrustStatus TrustStatus;
    unsafe internal void *RevocationInfo;
  }

  /// <summary>
  /// Extends IDisposable, so whoever holds a transform should dispose it, for example with a using
  /// statement.
  /// </summary>
  internal interface ICipherTransform : System.IDisposable {
    int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
    byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount);
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct BitBlob {
    [SuppressMessage("Reliability", "CA2020:Prevent from behavioral change", Justification="byte can be 16bit for other platforms")]
    internal int Length;
#pragma warning disable 0649
    unsafe internal byte* Data;
    internal int UnusedBits;
#pragma warning restore 0649
  }

  [SuppressMessage("Interoperability", "SYSLIB1054")]
  [SuppressMessage("Reliability", "CA2007")]
  internal struct ChainParameters {
    /// <summary>
    /// RequestedUsage is 8-aligned in a 64-bit process, so it starts at offset 8 and the struct is
    /// 32 bytes. In a 32-bit process the struct is 16 bytes.
    /// </summary>
    internal int Size;
    internal UsageMatch RequestedUsage;
  }
}
