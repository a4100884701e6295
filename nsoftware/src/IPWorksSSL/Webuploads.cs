using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Private;
using nsoftware.core;

namespace nsoftware.IPWorksSSL {
  /// <summary>
  ///  The type of authentication to use.
  /// </summary>
  public enum WebuploadsAuthSchemes { 
        /// <summary>
        /// Members take implicit values from 0 in declaration order. Inserting or reordering a
        /// member changes the number of every later one.
        /// </summary>
        authBasic,
        authDigest,
};
  /// <summary>
  ///  The firewall type.
  /// </summary>
  public enum WebuploadsFirewallTypes { 
        /// <summary>
        /// fwNone is 0, so it is the default value of an unset field of this type.
        /// </summary>
        fwNone,
        fwTunnel,
        fwSOCKS4,
        fwSOCKS5,
};
  /// <summary>
  ///  Determines if and how redirects are followed.
  /// </summary>
  public enum WebuploadsFollowRedirects { 
        /// <summary>
        /// frNever is 0 and is therefore the default when nothing is assigned.
        /// </summary>
        frNever,
        frAlways,
        frSameScheme,
};
  /// <summary>
  ///  Determines whether a proxy connection should be used for SSL connections.
  /// </summary>
  public enum WebuploadsProxySSLs { 
        /// <summary>
        /// psAutomatic is 0 and is therefore the default when nothing is assigned.
        /// </summary>
        psAutomatic,
        psAlways,
        psNever,
        psTunnel,
};
  /// <summary>
  ///  The type of external certificate store. 
  /// </summary>
  public enum WebuploadsSSLCertStoreTypes { 
        /// <summary>
        /// sstUser is 0. Adding a member anywhere but the end renumbers the ones after it.
        /// </summary>
        sstUser,
        sstMachine,
        sstPFXFile,
        sstPFXBlob,
        sstPEMKey,
};
}
namespace nsoftware.Sys.Internal.Private {
  public enum KeyDisposition {
    /// <summary>
    /// The values follow the Win32 registry disposition codes and must not be renumbered.
    /// </summary>
    REG_CREATED_NEW_KEY = 1,
    REG_OPENED_EXISTING_KEY = 2,
  }

  public enum RootKey : uint {
    /// <summary>
    /// These values exceed int.MaxValue (2147483647), which is why the enum is based on uint.
    /// 2147483648 is 0x80000000, and each later key adds one, matching the Win32 predefined
    /// registry handles.
    /// </summary>
    HKEY_CLASSES_ROOT = 2147483648u,
    HKEY_CURRENT_USER = 2147483649u,
    HKEY_LOCAL_MACHINE = 2147483650u,
    HKEY_USERS = 2147483651u,
  }

  /// <summary>
  /// EditorBrowsable Never only hides the type from IntelliSense in referencing projects. It stays
  /// public and usable.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum SystemErrors {
    /// <summary>
    /// Each member must keep its Win32 system error code number.
    /// </summary>
    ERROR_SUCCESS = 0,
    ERROR_GEN_FAILURE = 31,
    ERROR_BUFFER_OVERFLOW = 111,
    ERROR_INSUFFICIENT_BUFFER = 122,
    ERROR_MOD_NOT_FOUND = 126,
  }
}
namespace nsoftware.core {
  /// <summary>
  ///  Determines which cipher mode to use when used for encryption/decryption.
  /// </summary>
  /// <remarks>
  ///  <para>The mode determines how a cipher deals with a plaintext larger then the cipher block size (128 bits). ECB will take the plaintext, convert it into 128-bit blocks, and encrypt each one separately. CBC does the same, but it XORs each block with the encrypted version of the previous block, thus creating a "chain effect" from the beginning to the end of the data stream. This reduces the feasibility for brute-force code breaking.</para>
  /// </remarks>
  public enum CipherMode {   
    /// <summary>
    ///  Cipher-block chaining mode. Each block of plain text is XORed with the previous block of cipher text before being encrypted.
    /// </summary>
    CBC = 1,   
    /// <summary>
    ///  Electronic code book mode. Each block of text is encoded separately. The block-cipher is best suited for inputs which consist a multiple of an encryption block size (128 bits). 
    /// </summary>
    ECB = 2,   
    /// <summary>
    ///  Output feedback mode. One block of plain text is incrementally enciphered, and each new cipher text block added to the cipher text stream. This mode uses the algorithm as a stream cipher, but can encrypt units smaller than 128 bits.
    /// </summary>
    OFB = 3,
    /// <summary>
    ///  Cipher feedback mode. The incoming data stream is fed in small segments, and each segment is encrypted and XORed with the plain text to form the cipher text.
    /// </summary>
    CFB = 4,
    /// <summary>
    ///  Cipher text stealing mode. The cipher text is padded using the actual data in the encrypted cipher text and then encrypted.
    /// </summary>
    CTS = 5,
  }

  /// <summary> 
  ///  Enumerated padding modes.  
  /// </summary> 
  /// <remarks>
  ///   <para>PaddingMode specifies the mode used when padding the data for CBC and ECB mode encryption.</para>
  /// </remarks>  
  public enum PaddingMode {   
    /// <summary>
    ///  A padding of 0 is used for all bytes. Padding is removed after decryption. This mode is not recommended for encryption on binary strings.
    /// </summary>
    None = 1,   
    /// <summary>
    ///  Based on work of RSA Inc. Supported by almost all crypto-providers.
    /// </summary>
    PKCS7 = 2,   
    /// <summary>
    ///  Padding is done by appending enough zeros to the data to make it the length of the cipher block. Removes padding after decryption. This mode is not recommended for use with binary strings.
    /// </summary>
    Zeros = 3,
  }

  /// <summary>
  /// The OnEvent overloads differ only by parameter list. A new member with the same parameters as
  /// an existing one needs another name, as OnSecondEvent and OnThirdEvent already have for (int,
  /// text).
  /// </summary>
  internal interface ITransferEvents {
    void OnEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(nsoftware.core.j2cs.JString name, int code, nsoftware.core.j2cs.JString text);
    void OnSecondEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent();
    void OnThirdEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(nsoftware.core.j2cs.JString name, nsoftware.core.j2cs.JString value);
    void OnEvent(nsoftware.core.j2cs.JString text, bool[] flags);
    void OnEvent(nsoftware.core.j2cs.JString first, nsoftware.core.j2cs.JString second, nsoftware.core.j2cs.JString third, nsoftware.core.j2cs.JString fourth, nsoftware.core.j2cs.JString fifth, bool flag);
    void OnSecondEvent();
    void OnEvent(long amount, byte[] data);
    void OnEvent(int code);
  }

  internal interface IStreamEvents {
    void OnEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(nsoftware.core.j2cs.JString name, int code, nsoftware.core.j2cs.JString text);
    void OnEvent(byte[] data, bool flag);
    void OnSecondEvent(int code, nsoftware.core.j2cs.JString text);
    void OnThirdEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent();
  }

  /// <summary>
  /// Struct fields lie in declaration order, and NativeEntry reaches this record through a
  /// NativeRecord pointer. Moving a field therefore shifts every offset read through that pointer.
  /// </summary>
  internal struct NativeRecord {
    internal uint Flags;
    internal NativeRef FirstRef;
    internal BytePointerRef Pointer;
    internal NativeRef SecondRef;
    internal UIntPair FirstPair;
    internal UIntPair SecondPair;
    internal NativeRef ThirdRef;
    internal BufferPair Buffers;
    internal ByteBuffer FirstBuffer;
    internal ByteBuffer SecondBuffer;
    internal uint Count;
    internal unsafe OwnedBytes* Items;
  }

  internal struct IndexedPointerList {
    internal int Index;
    internal TaggedPointerList Entry;
  }

  /// <summary>
  /// Implementers must also supply the IStateHolder members.
  /// </summary>
  internal interface IDataSource : IStateHolder {
    void SetText(nsoftware.core.j2cs.JString value);
    nsoftware.core.j2cs.JString GetText();
    void SetBytes(byte[] value);
    byte[] GetBytes();
    void SetAltText(nsoftware.core.j2cs.JString value);
    nsoftware.core.j2cs.JString GetAltText();
    void SetFirstValue(int value);
    int GetFirstValue();
    void SetSecondValue(int value);
    int GetSecondValue();
    void SetThirdValue(int value);
    int GetThirdValue();
    bool IsReady();
    bool IsValid();
    unsafe void** GetPointers();
  }

  internal interface IDataValidator {
    void Begin(nsoftware.core.j2cs.JString value);
    void Check(byte[] data, nsoftware.core.j2cs.JString first, nsoftware.core.j2cs.JString second, nsoftware.core.j2cs.JString third, bool[] result);
  }

  /// <summary>
  /// The byte[] fields are managed references. A pointer to this struct cannot be taken, unlike the
  /// pointer-holding structs here.
  /// </summary>
  internal struct ByteArraySet {
    internal uint Flags;
    internal byte[] Part1;
    internal byte[] Part2;
    internal byte[] Part3;
    internal byte[] Part4;
    internal byte[] Part5;
    internal byte[] Part6;
    internal byte[] Part7;
  }

  internal struct EntryNodeList {
    internal int Kind;
    internal IntPair Range;
    internal int Count;
    internal unsafe EntryNode** Nodes;
    internal unsafe void* Context;
  }

  internal struct UIntPair {
    private uint First;
    private uint Second;
  }

  internal struct TaggedPointerList {
    internal uint Tag;
    internal PointerList List;
  }

  internal interface ITextReceiver {
    void Receive(nsoftware.core.j2cs.JString value);
  }

  internal struct BytePointerRef {
    internal unsafe byte* Data;
    internal NativeRef Ref;
  }

  internal struct IntQuintuple {
    internal int Value1;
    internal int Value2;
    internal int Value3;
    internal int Value4;
    internal int Value5;
  }

  /// <summary>
  /// With default packing, 2 bytes of padding follow each ushort to realign the next uint. The
  /// struct is then 4+2+2 three times plus 4 = 28 bytes rather than 22.
  /// </summary>
  internal struct PortedValues {
    internal uint Value1;
    internal ushort Short1;
    internal uint Value2;
    internal ushort Short2;
    internal uint Value3;
    internal ushort Short3;
    internal uint Value4;
  }

  internal struct IntPair {
    internal int First;
    internal int Second;
  }

  /// <summary>
  /// Pack = 1 removes alignment padding between fields, and Size makes the block at least 512
  /// bytes. In a 64-bit process the fields take 8+8+4+4+4+8+4 = 40 bytes (28 in a 32-bit process),
  /// so Context sits unaligned at offset 28 and the rest up to 512 is filler. Fields that run past
  /// 512 bytes would grow the struct.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 512)]
  internal struct NativeStringBlock {
    internal unsafe char* FirstText;
    internal unsafe char* SecondText;
    internal uint Value1;
    internal uint Value2;
    internal uint Value3;
    internal unsafe void* Context;
    internal uint Value4;
  }

  /// <summary>
  /// In a 64-bit process Data must start on an 8-byte boundary, so the size is 4 + 4 padding + 8 +
  /// 4 + 4 padding = 24 bytes.
  /// </summary>
  internal struct ByteBuffer {
    internal int Length;
    internal unsafe byte* Data;
    internal int Extra;
  }

  internal interface ITextProvider {
    nsoftware.core.j2cs.JString Provide();
  }

  internal struct EntryListSet {
    internal int Kind;
    internal IntPair Range;
    internal int Count;
    internal unsafe EntryNodeList** Lists;
  }

  internal struct CredentialTable {
    internal uint Flags;
    internal uint EntryCount;
    internal unsafe NativeEntry** Entries;
    internal unsafe void* Context;
    internal uint PointerCount;
    internal unsafe void** Pointers;
    internal uint ValueCount;
    internal unsafe uint* Values;
    internal int Value1;
    internal int Value2;
    internal int Value3;
    internal uint Option1;
    internal uint Option2;
    internal uint Option3;
  }

  internal struct BufferPair {
    internal BytePointerRef Pointer;
    internal ByteBuffer Buffer;
  }

  internal struct NativeRef {
    internal int Tag;
    internal IntPtr Value;
  }

  internal interface ICodeReceiver {
    void Receive(int code);
  }

  /// <summary>
  /// This interface inherits IDisposable, so every transform should be disposed when it is no
  /// longer used.
  /// </summary>
  internal interface IBlockTransform : IDisposable {
    int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
    byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount);
  }

  internal struct PointerList {
    internal uint Count;
    internal unsafe void** Items;
  }

  internal struct EntryNode {
    internal int Kind;
    internal unsafe NativeEntry* Entry;
    internal IntPair Range;
    internal unsafe void* Context;
  }

  internal interface IConnectionEvents {
    void OnEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(nsoftware.core.j2cs.JString name, int code, nsoftware.core.j2cs.JString text);
    void OnSecondEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(int code);
    void OnThirdEvent(int code, nsoftware.core.j2cs.JString text);
    void OnEvent(nsoftware.core.j2cs.JString name, nsoftware.core.j2cs.JString value);
    void OnEvent(nsoftware.core.j2cs.JString text, bool[] flags);
    void OnEvent(nsoftware.core.j2cs.JString first, nsoftware.core.j2cs.JString second, nsoftware.core.j2cs.JString third, nsoftware.core.j2cs.JString fourth, nsoftware.core.j2cs.JString fifth, bool flag);
    void OnSecondEvent(int code);
    void OnSecondEvent(nsoftware.core.j2cs.JString name, int code, nsoftware.core.j2cs.JString text);
    void OnEvent(int code, long amount, byte[] data);
  }

  internal interface ILengthProvider {
    long GetLength();
  }

  internal interface IStateHolder {
    void SetTag(object value);
    object GetTag();
    nsoftware.core.j2cs.JString GetValue();
    int GetCode();
  }

  internal struct OwnedBytes {
    private unsafe byte* Data;
    private bool Owned;
    private NativeRef Ref;
  }

  internal struct ItemArray {
    internal uint Count;
    internal uint Capacity;
    internal unsafe DataItem* Items;
  }

  internal interface ICodeSink {
    void Accept(int code);
  }

  internal struct DataItem {
    internal int Kind;
    internal uint Length;
    internal unsafe byte* Data;
  }

  internal struct NativeEntry {
    internal int Kind;
    internal unsafe byte* Data;
    internal uint Length;
    internal unsafe NativeRecord* Record;
    internal unsafe void* Context;
  }
}
