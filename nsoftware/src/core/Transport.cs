/*
 * Opens one outbound TCP connection, optionally through an HTTP CONNECT, SOCKS4, SOCKS4a or SOCKS5
 * proxy and an SSL handshake, and passes connection, data and disconnection events to its owner.
 * Settings are kept in fields and are pushed to the TransportSocket only while the state is
 * connected, or are applied in one step by CompleteConnection. SetConnected calls Connect, which
 * starts the socket. The socket then calls back into OnSocketConnected and OnSocketData, which run
 * the proxy exchange until CompleteConnection starts SSL if sslMode asks for it and reports the
 * connection as ready. The state field ties these together: 1 while connecting, 2 once connected,
 * 3 while a disconnect runs, and 0 otherwise. Report methods called off the event thread are
 * queued on the dispatcher, and the caller waits until the queue drains.
 */
using nsoftware.core.j2cs;
using System;
using System.Threading;
using System.Net.Sockets;
using System.Windows.Forms;
using nsoftware.core;

namespace nsoftware.core {
	/// <summary>
	/// The class implements the handshake-owner, SSL-event, status-listener and certificate-store
	/// interfaces so it can pass itself to SslTransportStream and CryptoProvider as the object
	/// those helpers call back.
	/// </summary>
	internal class Transport : TimedComponent, IHandshakeOwner, ISecureEvents, IConnection, IStateListener, ICertificateStoreSettings {
		/// <summary>
		/// The static constructor sets this to 1 and AddrTypeDomain to 3. These are the SOCKS5 type
		/// codes for IPv4 and domain names that EncodeAddress writes into the first byte.
		/// </summary>
		private static byte AddrTypeIPv4;
		private static byte AddrTypeDomain;
		private static nsoftware.core.j2cs.JString HttpProtocol;
		/// <summary>
		/// Socks5Errors is indexed directly by the SOCKS5 reply code. Socks4Errors is indexed by
		/// the reply code minus 90, so entry 0 lines up with the success code.
		/// </summary>
		private static nsoftware.core.j2cs.JString[] Socks5Errors;
		private static nsoftware.core.j2cs.JString[] Socks4Errors;
		/// <summary>
		/// Connect sets this to 1 when it blocks until the state changes and to 2 when it returns
		/// at once. Failure handlers reset state to 0 only in mode 1.
		/// </summary>
		private int waitMode;
		private bool lineMode;
		private int remotePort;
		private int boundPort;
		/// <summary>
		/// Holds the address text being built from a SOCKS5 reply. It is null when the reply
		/// address is to be discarded, which is always the case outside listener mode.
		/// </summary>
		private nsoftware.core.j2cs.JString replyAddress;
		protected internal TransportSocket socket;
		private int firewallPort;
		/// <summary>
		/// Holds the first line of the HTTP proxy reply. It stays null until that line is complete,
		/// and then later lines are read as headers.
		/// </summary>
		private byte[] httpStatusLine;
		private EventDispatcher dispatcher;
		private bool statusFromMainThread;
		/// <summary>
		/// Points to an unmanaged certificate context that this object holds its own reference to.
		/// SetCertificateContext frees it when it is replaced, and Dispose frees it too.
		/// </summary>
		internal unsafe CertificateContext* certificate;
		internal int sslSecurityFlags;
		private System.AsyncCallback handshakeCallback;
		private IHandshakeOwner handshakeOwner;
		private ISecureEvents sslListener;
		private ISocketEvents eventSink;
		/// <summary>
		/// 0 means idle, 1 connecting, 2 connected and 3 disconnecting. Most setters accept changes
		/// only in state 0 or 3.
		/// </summary>
		private int state = 0;
		/// <summary>
		/// Tracks which SOCKS5 reply is expected: 1 is the method choice, 2 the authentication
		/// result, 3 the request reply header, and 4 the rest of the reply address.
		/// </summary>
		private int socks5Step = 0;
		private bool acceptData = true;
		private byte[] eol = ComponentBase.EmptyBytes;
		private int maxLineLength = 2048;
		private nsoftware.core.j2cs.JString remoteHost = ComponentBase.Empty;
		private nsoftware.core.j2cs.JString boundHost = ComponentBase.Empty;
		private int firewallType = 0;
		private nsoftware.core.j2cs.JString firewallHost = ComponentBase.Empty;
		private nsoftware.core.j2cs.JString firewallUser = ComponentBase.Empty;
		private nsoftware.core.j2cs.JString firewallPassword = ComponentBase.Empty;
		private nsoftware.core.j2cs.JString firewallAuth = ComponentBase.Empty;
		/// <summary>
		/// These bytes are sent as they stand after the CONNECT line and the optional authorization
		/// line, before the blank line that ends the request.
		/// </summary>
		private byte[] proxyHeaders = ComponentBase.EmptyBytes;
		private DataBuffer lineBuffer = new DataBuffer();
		private bool firewallListener = false;
		private bool synchronizeEvents = false;
		internal string certSubject = nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty);
		internal string certStoreName = "My";
		internal string certStorePassword = nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty);
		internal int certStoreType = 0;
		private CryptoProvider certStore = new CryptoProvider();
		internal byte[] acceptServerCert = ComponentBase.EmptyBytes;
		internal byte[] serverCert = ComponentBase.EmptyBytes;
		internal string serverCertStatus = nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty);
		internal int sslEnabledProtocols = 255;
		internal int sslCipherStrength = 40;
		internal string sslProvider = nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty);
		protected internal int sslState = 0;
		/// <summary>
		/// The constructor changes this to 0 for owners that take SSL events. UseSSLStartMode
		/// copies it into sslMode at each connect.
		/// </summary>
		private int sslStartMode = 3;
		protected internal int sslMode = 3;
		private bool sslClientMode = true;
		/// <summary>
		/// OnSocketData checks this for null once connected. When it is null, the first data chunk
		/// is stored here and receiving is paused.
		/// </summary>
		internal nsoftware.core.j2cs.JString firstData = ComponentBase.Empty;
		/// <summary>
		/// An owner that implements ISocketEvents receives the socket events and one that
		/// implements ISecureEvents receives the SSL events. Owners of the second kind get
		/// sslStartMode 0, which becomes implicit SSL when connecting.
		/// </summary>
		public Transport(object owner, System.Net.Sockets.Socket socket, object lockObject): base(lockObject) {
			if (owner is ISocketEvents) {
				eventSink = ((ISocketEvents) owner);
			}
			dispatcher = new EventDispatcher(this);
			handshakeCallback = new System.AsyncCallback(OnHandshakeCompleted);
			if (owner is ISecureEvents) {
				sslListener = ((ISecureEvents) owner);
				sslStartMode = 0;
			}
			this.socket = new NetSocket(this, socket, lockObject);
		}
		/// <summary>
		/// Reads or writes a named setting. option.IsRead() true means a read. Unknown names go to the
		/// base class.
		/// </summary>
		protected internal override nsoftware.core.j2cs.JString Config(ConfigSetting option)
{
			// Each known name is either written through its setter or read back as text by
			// appending the value to the empty string, so a boolean reads as True or False.
			// Unknown names fall through to base.Config.
			nsoftware.core.j2cs.JString result;
			if (option.Is(nsoftware.core.j2cs.JString.ValueOf("FirewallListener"))) {
				if (!option.IsRead()) {
					SetFirewallListener(option.GetBool());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetFirewallListener());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("TcpNoDelay"))) {
				if (!option.IsRead()) {
					SetTcpNoDelay(option.GetBool());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetTcpNoDelay());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("InBufferSize"))) {
				if (!option.IsRead()) {
					SetInBufferSize(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetInBufferSize());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("OutBufferSize"))) {
				if (!option.IsRead()) {
					SetOutBufferSize(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetOutBufferSize());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("MaxLineLength"))) {
				if (!option.IsRead()) {
					SetMaxLineLength(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetMaxLineLength());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SocketHandle"))) {
				if (!option.IsRead()) {
					SetSocketHandle(option.GetValue());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetSocketHandle());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SynchronizeEvents"))) {
				if (!option.IsRead()) {
					synchronizeEvents = option.GetBool();
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + synchronizeEvents);
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("hf13FireConnectionStatusFromMainThread"))) {
				if (!option.IsRead()) {
					statusFromMainThread = option.GetBool();
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + statusFromMainThread);
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("LocalHost"))) {
				if (!option.IsRead()) {
					SetLocalHost(option.GetTrimmedValue());
					result = ComponentBase.Empty;
				} else {
					result = GetLocalHost();
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("HF12FireFromMasterThread"))) {
				// This option can only be written. A read returns the empty value, as it does for
				// MustUseThreadPool and SocketTraceParams.
				if (!option.IsRead()) {
					SetTrackThreads(option.GetBool());
					result = ComponentBase.Empty;
				} else {
					result = ComponentBase.Empty;
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("MustUseThreadPool"))) {
				if (!option.IsRead()) {
					// Unlike the other options, this one writes straight to the socket field
					// without taking lockObject.
					socket.useThreadPool = option.GetBool();
					result = ComponentBase.Empty;
				} else {
					result = ComponentBase.Empty;
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SocketTraceParams"))) {
				if (!option.IsRead()) {
					SetSocketTraceParams(nsoftware.core.j2cs.JString.ToString(option.GetTrimmedValue()));
					result = ComponentBase.Empty;
				} else {
					result = ComponentBase.Empty;
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SSLProvider"))) {
				if (!option.IsRead()) {
					SetSSLProvider(option.GetValue());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.Concat(ComponentBase.Empty, GetSSLProvider());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SSLCipherStrength"))) {
				if (!option.IsRead()) {
					SetSSLCipherStrength(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetSSLCipherStrength());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SSLEnabledProtocols"))) {
				if (!option.IsRead()) {
					SetSSLEnabledProtocols(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetSSLEnabledProtocols());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SSLSecurityFlags"))) {
				if (!option.IsRead()) {
					SetSSLSecurityFlags(option.GetInt());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetSSLSecurityFlags());
				}
			} else if (option.Is(nsoftware.core.j2cs.JString.ValueOf("SSLClientMode"))) {
				if (!option.IsRead()) {
					SetSSLClientMode(option.GetBool());
					result = ComponentBase.Empty;
				} else {
					result = nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty) + GetSSLClientMode());
				}
			} else {
				result = base.Config(option);
			}
			return result;
		}
		/// <summary>
		/// Once no event thread remains after the pop, the queued dispatcher events run on the
		/// current thread.
		/// </summary>
		internal void PopEventThread() {
 			base.PopEventThread();
			if (base.eventThread == null) {
				dispatcher.Run();
			}
		}
		/// <summary>
		/// The finally block runs even when base.Wait throws. On the event thread it hands the
		/// socket back, runs queued events and then throws any pending error, which replaces an
		/// exception already in flight.
		/// </summary>
		internal override void Wait(int timeout)
{
			try {
				base.Wait(timeout);
			} finally {
				if (System.Threading.Thread.CurrentThread == base.eventThread) {
					socket.HandOn();
					dispatcher.Run();
					if (base.pendingError != null) {
						throw base.pendingError;
					}
				}
			}
		}
		public bool GetLineMode() {
			return lineMode;
		}
		/// <summary>
		/// The value reaches the socket at once only when connected. Otherwise CompleteConnection
		/// applies it through SetLineSettings.
		/// </summary>
		public void SetLineMode(bool value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				lineMode = value;
				if (state == 2) {
					socket.SetLineMode(value);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// Like the other firewall setters, this accepts a change only in state 0 or 3. While
		/// connecting or connected it throws code 211.
		/// </summary>
		public void SetFirewallListener(bool value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallListener = value;
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public bool GetFirewallListener() {
			return firewallListener;
		}
		private void SetSocketTraceParams(string parameters) {
			socket.SetTraceParameters(parameters);
		}
		/// <summary>
		/// Changing the start mode is refused with code 212 while connecting or connected, because
		/// Connect reads it through UseSSLStartMode.
		/// </summary>
		public void SetSSLStartMode(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 1 || state == 2) {
					throw new TransportException(212);
				}
				sslStartMode = value;
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetSSLStartMode() {
			return sslStartMode;
		}
		internal virtual void UseSSLStartMode() {
			// Start mode 0 becomes 1 and any other value is used as it stands. For example, an
			// owner taking SSL events starts at 0, so sslMode becomes 1 and CompleteConnection
			// calls StartSsl.
			sslMode = sslStartMode == 0 ? 1 : sslStartMode;
		}
		public bool GetSSLClientMode() {
			return sslClientMode;
		}
		public void SetSSLClientMode(bool value)
{
			sslClientMode = value;
		}
		public void SetSSLProvider(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				// The value is trimmed, and a lone "*" is replaced by a fixed provider name.
				sslProvider = nsoftware.core.j2cs.JString.ToString(TextConvert.Trim(value));
				if (sslProvider.Equals("*")) {
					sslProvider = "Microsoft Unified Security Protocol Provider";
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public nsoftware.core.j2cs.JString GetSSLProvider() {
			return nsoftware.core.j2cs.JString.ValueOf(sslProvider);
		}
		public void SetSSLAcceptServerCert(byte[] value)
{
			acceptServerCert = TextConvert.Copy(value);
		}
		public void SetSSLAcceptServerCert(byte[] buffer, int offset, int length)
{
			acceptServerCert = TextConvert.Slice(buffer, offset, length);
		}
		public byte[] GetSSLAcceptServerCert() {
			return acceptServerCert;
		}
		private void SetServerCertEncoded(byte[] value)
{
			serverCert = value;
		}
		public byte[] GetServerCertEncoded() {
			return serverCert;
		}
		private void SetServerCertStatus(nsoftware.core.j2cs.JString value)
{
			serverCertStatus = nsoftware.core.j2cs.JString.ToString(value);
		}
		public nsoftware.core.j2cs.JString GetServerCertStatus() {
			return nsoftware.core.j2cs.JString.ValueOf(serverCertStatus);
		}
		public void SetSSLCipherStrength(int value)
{
			sslCipherStrength = value;
		}
		public int GetSSLCipherStrength() {
			return sslCipherStrength;
		}
		public void SetSSLEnabledProtocols(int value)
{
			sslEnabledProtocols = value;
		}
		public int GetSSLEnabledProtocols() {
			return sslEnabledProtocols;
		}
		public void SetSSLSecurityFlags(int value)
{
			sslSecurityFlags = value;
		}
		public int GetSSLSecurityFlags() {
			return sslSecurityFlags;
		}
		public bool ap() {
			return false;
		}
		/// <summary>
		/// Frees any held context and then takes its own reference to the new one through
		/// CertDuplicateCertificateContext. Passing null just clears it. certSubject is reset first
		/// and is refilled only when the subject converts to text.
		/// </summary>
		public unsafe void SetCertificateContext(object context)
{
			certSubject = nsoftware.core.j2cs.JString.ToString(ComponentBase.Empty);
			if (certificate != null) {
				CryptoProvider.CertFreeCertificateContext((System.IntPtr)(void*) certificate);
			}
			certificate = (CertificateContext*)(context == null ? null : (void *) CryptoProvider.CertDuplicateCertificateContext((System.IntPtr) context));
			if (certificate != null) {
				// The buffer holds 1001 chars, the same count passed to CertNameToStr. new
				// string(char*) reads up to the first null char.
				char[] name = new char[1001];
				{
					fixed (char *namePtr = &name[0]) {
						if (CryptoProvider.CertNameToStr((*certificate).EncodingType, ref (*((*certificate).Info)).Subject, 0x20000000 | 0x0003, namePtr, 1001) != 0) {
							certSubject = new string(namePtr);
						}
					}
				}
			}
		}
		public unsafe object GetCertificateContext() {
			return (System.IntPtr)(void*) certificate;
		}
		public void SetSSLCertStore(byte[] value)
{
			SetSSLCertStore(TextConvert.ToText(value));
		}
		public void SetSSLCertStore(byte[] buffer, int offset, int length)
{
			SetSSLCertStore(TextConvert.ToText(buffer, offset, length));
		}
		/// <summary>
		/// Changing the store reloads the certificate selection from the current certSubject in that
		/// store.
		/// </summary>
		public void SetSSLCertStore(nsoftware.core.j2cs.JString value)
{
			// A null store name is stored as empty. The load then runs again with the current
			// subject, and LoadCertificate may rewrite certSubject through the ref argument.
			certStoreName = nsoftware.core.j2cs.JString.ToString(value == null ? ComponentBase.Empty : value);
			certStore.LoadCertificate(this, nsoftware.core.j2cs.JString.ValueOf(certStoreName), ref certSubject, true);
		}
		public byte[] GetSSLCertStore() {
			return TextConvert.ToBytes(nsoftware.core.j2cs.JString.ValueOf(certStoreName));
		}
		public void SetSSLCertStorePassword(nsoftware.core.j2cs.JString value)
{
			certStorePassword = nsoftware.core.j2cs.JString.ToString(value);
		}
		public nsoftware.core.j2cs.JString GetSSLCertStorePassword() {
			return nsoftware.core.j2cs.JString.ValueOf(certStorePassword);
		}
		public void SetSSLCertStoreType(int value)
{
			certStoreType = value;
		}
		public int GetSSLCertStoreType() {
			return certStoreType;
		}
		public void SetSSLCertSubject(nsoftware.core.j2cs.JString value)
{
			// Setting the subject reloads from the current store, so set the store first when
			// changing both.
			certSubject = nsoftware.core.j2cs.JString.ToString(value == null ? ComponentBase.Empty : value);
			certStore.LoadCertificate(this, nsoftware.core.j2cs.JString.ValueOf(certStoreName), ref certSubject, true);
		}
		public nsoftware.core.j2cs.JString GetSSLCertSubject() {
			return nsoftware.core.j2cs.JString.ValueOf(certSubject);
		}
		/// <summary>
		/// Wraps the held context in a temporary Certificate to read its encoded bytes. When no
		/// context is held it returns empty bytes.
		/// </summary>
		public byte[] GetSSLCertEncoded() {
			Certificate certificate;
			byte[] encoded;
			if (GetCertificateContext() != null) {
				certificate = new Certificate(null, lockObject);
				certificate.SetContext(GetCertificateContext());
				encoded = certificate.GetEncoded();
			} else {
				encoded = ComponentBase.EmptyBytes;
			}
			return encoded;
		}
		public void SetSSLCertEncoded(byte[] value)
{
			if (value != null) {
				SetSSLCertEncoded(value, 0, value.Length);
			} else {
				SetCertificateContext(null);
			}
		}
		/// <summary>
		/// The bytes are parsed by a temporary Certificate. SetCertificateContext then takes its
		/// own reference to the resulting context. A null buffer clears the certificate.
		/// </summary>
		public void SetSSLCertEncoded(byte[] buffer, int offset, int length)
{
			if (buffer != null) {
				Certificate certificate = new Certificate(null, lockObject);
				certificate.SetEncoded(buffer, offset, length);
				SetCertificateContext(certificate.GetContext());
			} else {
				SetCertificateContext(null);
			}
		}
		/// <summary>
		/// A handle can be attached only while idle (state 0), not even during a disconnect.
		/// </summary>
		public void SetSocketHandle(object handle)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state != 0) {
					throw new TransportException(211);
				}
				socket.SetSocketHandle(handle);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public object GetSocketHandle() {
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				// Returns null unless connected.
				return state == 2 ? socket.GetSocket() : null;
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public nsoftware.core.j2cs.JString GetFirewallHost() {
			return firewallHost;
		}
		public void SetFirewallHost(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallHost = value != null ? value : ComponentBase.Empty;
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetFirewallPort() {
			return firewallPort;
		}
		public void SetFirewallPort(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallPort = value;
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetFirewallType() {
			return firewallType;
		}
		public void SetFirewallType(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallType = value;
					if (firewallPort == 0) {
						// The default port applies only when no port is set yet: 80 for type 1 and
						// 1080 for any other type. For example, type 3 with port 0 gives 1080, and
						// a port set earlier is kept.
						firewallPort = value == 1 ? 80 : 1080;
					}
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// Builds the text "user:password" and stores its encoded form for the Proxy-authorization
		/// header in SendHttpConnect. When both parts are empty no header is sent. Encoding errors
		/// are ignored and whatever output exists is used.
		/// </summary>
		private void UpdateFirewallAuth() {
			if (firewallUser.Length() == 0 && firewallPassword.Length() == 0) {
				firewallAuth = ComponentBase.Empty;
			} else {
				DataEncoder encoder = new DataEncoder(null, new object());
				encoder.format = 1;
				encoder.SetInput(TextConvert.ToBytes(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(firewallUser, nsoftware.core.j2cs.JString.ValueOf(":")), firewallPassword)));
				try {
					encoder.Encode(4);
				} catch (CoreException) {
				}
				firewallAuth = TextConvert.FromAscii(encoder.GetOutput());
			}
		}
		public nsoftware.core.j2cs.JString GetFirewallUser() {
			return firewallUser;
		}
		public void SetFirewallUser(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallUser = value != null ? value : ComponentBase.Empty;
					UpdateFirewallAuth();
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public nsoftware.core.j2cs.JString GetFirewallPassword() {
			return firewallPassword;
		}
		public void SetFirewallPassword(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					firewallPassword = value != null ? value : ComponentBase.Empty;
					UpdateFirewallAuth();
				} else {
					throw new TransportException(211);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public void SetLocalHost(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					socket.SetLocalHost(nsoftware.core.j2cs.JString.ToString(TextConvert.Trim(value)));
				} else {
					// A local host change while connecting or connected throws code 1119, not the
					// 211 used by the firewall setters.
					throw new TransportException(1119);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public nsoftware.core.j2cs.JString GetLocalHost() {
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				// When connected and a SOCKS5 bind has recorded boundHost, that proxy-side address
				// is reported. Otherwise the socket's own local address is reported.
				return state == 2 && boundHost.Length() > 0 ? boundHost : socket.GetLocalAddress();
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public void SetRemoteHost(nsoftware.core.j2cs.JString value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					remoteHost = TextConvert.Trim(value);
				} else {
					throw new TransportException(101);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public nsoftware.core.j2cs.JString GetRemoteHost() {
			return remoteHost;
		}
		public void SetRemotePort(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (state == 0 || state == 3) {
					remotePort = value;
				} else {
					throw new TransportException(100);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetRemotePort() {
			return remotePort;
		}
		/// <summary>
		/// With synchronizeEvents set, the calling thread becomes the event thread for the call.
		/// SetConnected pops it again in its finally block.
		/// </summary>
		private void ResetEventThread() {
			Reset();
			if (synchronizeEvents) {
				PushEventThread(Thread.CurrentThread);
			}
			sslState = 0;
		}
		/// <summary>
		/// Public connect and disconnect. With a timeout set (base.timeout &gt; 0) and no event thread
		/// yet, the caller's thread becomes the event thread for the call. It is reset afterwards.
		/// </summary>
		public void SetConnected(bool connect)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				// resetThread is true only when a timeout is set and base.timerStart is 0.
				bool resetThread = base.timeout > 0 && base.timerStart == 0;
				if (connect) {
					if (state == 1) {
						throw new TransportException(1105);
					}
					if (state == 2) {
						throw new TransportException(104);
					}
					if (resetThread) {
						ResetEventThread();
					} else {
						sslState = 0;
					}
				}
				try {
					// A nonzero timeout makes Connect block until the state changes. With timeout
					// 0 it returns at once and the result arrives through events.
					Connect(connect, base.timeout != 0 ? true : false);
				} finally {
					if (resetThread) {
						base.timerStart = 0;
						if (synchronizeEvents) {
							PopEventThread();
						}
					}
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// When connecting, the socket targets the proxy if a firewall type is set, and the real
		/// remote host and port are later sent to the proxy. Disconnecting while idle just closes
		/// the socket. Otherwise the state moves to 3 and, if receiving is on, the socket is handed
		/// back.
		/// </summary>
		internal void Connect(bool connect, bool wait)
{
			if (connect) {
				UseSSLStartMode();
				if (firewallType != 0) {
					socket.SetHost(nsoftware.core.j2cs.JString.ToString(firewallHost));
					socket.SetPort(firewallPort);
				} else {
					socket.SetHost(nsoftware.core.j2cs.JString.ToString(remoteHost));
					socket.SetPort(remotePort);
				}
				state = 1;
				SetError(null);
				socket.SetAccept(true);
			} else if (state == 0) {
				socket.Connect(false, false);
				return;
			} else {
				state = 3;
				if (acceptData) {
					socket.HandOn();
				}
			}
			waitMode = wait ? 1 : 2;
			// The wait loop ends when a callback changes the state. For example, a connect starts
			// at 1 and ends at 2 through ReportConnected(null), or at 0 on failure.
			int startState = state;
			try {
				socket.Connect(connect, wait);
			} catch (CoreException ex) {
				// Resetting to 0 lets a later connect proceed instead of failing with 1105.
				state = 0;
				throw ex;
			}
			if (waitMode == 1)
{
				while (startState == state) {
					try {
						Wait();
					} catch (CoreException ex) {
						// If the wait fails, for example on a timeout, the socket is closed and
						// the error is passed up with the state reset.
						state = 0;
						socket.Connect(false, false);
						throw ex;
					}
				}
			}
		}
		public bool IsConnected() {
			return state == 2;
		}
		public void SetAcceptData(bool value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				acceptData = value;
				if (state == 2) {
					socket.SetAccept(value);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public bool GetAcceptData() {
			return acceptData;
		}
		public void SetEol(byte[] value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				eol = TextConvert.Copy(value);
				if (state == 2) {
					socket.SetEol(eol);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// Receiving is paused while the line end, length and mode change, and the earlier receive
		/// setting is then restored. Each setter pushes its value to the socket only when
		/// connected.
		/// </summary>
		public void SetLineSettings(byte[] lineEnd, int maxLength, bool mode)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				bool wasAccepting = GetAcceptData();
				SetAcceptData(false);
				SetEol(lineEnd);
				SetMaxLineLength(maxLength);
				SetLineMode(mode);
				SetAcceptData(wasAccepting);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public byte[] GetEol() {
			return eol;
		}
		/// <summary>
		/// Splits the data into chunks of at most chunkSize bytes and checks the state before each
		/// one. For example, 150000 bytes with chunkSize 65536 go out as 65536, 65536 and 18928. A
		/// disconnect part way through throws 1117 after a partial send.
		/// </summary>
		internal void Send(byte[] buffer, int offset, int length, int flags, int chunkSize)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				while (length > 0) {
					if (state != 2) {
						throw new TransportException(1117);
					}
					int count = length > chunkSize ? chunkSize : length;
					socket.Send(buffer, offset, count, flags);
					offset += count;
					length -= count;
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		internal void Send(byte[] buffer, int flags) {
			Send(buffer, 0, buffer.Length, flags, 65536);
		}
		internal void Send(byte[] buffer, int offset, int length, int flags) {
			Send(buffer, offset, length, flags, 65536);
		}
		public void SetMaxLineLength(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				maxLineLength = value;
				if (state == 2) {
					socket.SetMaxLength(value);
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetMaxLineLength() {
			return maxLineLength;
		}
		public void SetTcpNoDelay(bool value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				socket.SetNoDelay(value);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public bool GetTcpNoDelay() {
			return socket.GetNoDelay();
		}
		public virtual void SetInBufferSize(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				socket.SetInBufferSize(value);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetInBufferSize() {
			return socket.GetInBufferSize();
		}
		public virtual void SetOutBufferSize(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				socket.SetOutBufferSize(value);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public int GetOutBufferSize() {
			return socket.GetOutBufferSize();
		}
		/// <summary>
		/// PulseAll wakes threads waiting on lockObject so they see the new timeout.
		/// </summary>
		public override void SetTimeout(int value)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				base.timeout = value;
				nsoftware.core.j2cs.Locks.PulseAll(lockObject);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		public override int GetTimeout() {
			return base.timeout;
		}
		/// <summary>
		/// Sends "CONNECT host:port HTTP/1.0" and CRLF, then the optional basic Proxy-authorization
		/// line and any proxyHeaders. A final CRLF ends the header block. For example, host h and
		/// port 443 give "CONNECT h:443 HTTP/1.0".
		/// </summary>
		private void SendHttpConnect() {
			nsoftware.core.j2cs.JString request = nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf(nsoftware.core.j2cs.JString.ToString(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("CONNECT "), remoteHost), nsoftware.core.j2cs.JString.ValueOf(":"))) + remotePort + " "), HttpProtocol), ComponentBase.CrLf), firewallAuth.Length() > 0 ? nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Proxy-authorization: basic "), firewallAuth), ComponentBase.CrLf) : ComponentBase.Empty);
			socket.Send(TextConvert.ToBytes(nsoftware.core.j2cs.JString.ValueOf(request.ToString())));
			if (proxyHeaders.Length > 0) {
				socket.Send(proxyHeaders);
			}
			socket.Send(ComponentBase.CrLfBytes);
		}
		/// <summary>
		/// OnSocketConnected sets LF as the line end for this exchange, so a complete chunk is one
		/// line without its LF. Partial chunks build up in lineBuffer until the first line
		/// completes. After that, each complete line is a header, and an empty line or one starting
		/// with CR ends the reply.
		/// </summary>
		private void ProcessHttpTunnelReply(byte[] data, bool complete)
{
			if (httpStatusLine == null) {
				if (complete) {
					int length = data.Length;
					if (data[data.Length - 1] == '\r') {
						// A trailing CR is dropped before the status line is stored.
						length--;
						httpStatusLine = lineBuffer.Append(data, 0, length).ToArray();
					} else {
						httpStatusLine = lineBuffer.Length() == 0 ? data : lineBuffer.Append(data).ToArray();
					}
				} else {
					lineBuffer.Append(data);
				}
			} else if (complete) {
				if (data.Length == 0 || data[0] == '\r') {
					try {
						// "HTTP/1.0 " is 9 characters, so index 9 is the first digit of the status
						// code: "HTTP/1.0 200" has '2' there, and any 2xx status continues. Any
						// exception here, including an index error on a status line shorter than
						// 10 bytes, becomes the same error 118 with the status line.
						if (httpStatusLine[9] == '2') {
							CompleteConnection();
						} else {
							throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. "), TextConvert.LineText(httpStatusLine)), nsoftware.core.j2cs.JString.ValueOf(".")));
						}
					} catch (System.Exception) {
						throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. "), TextConvert.LineText(httpStatusLine)), nsoftware.core.j2cs.JString.ValueOf(".")));
					}
				}
			}
		}
		/// <summary>
		/// A SOCKS4 request carries only an IPv4 address, so a host name is first resolved through
		/// DNS using its first address, and remoteHost is replaced by that address text. A failed
		/// lookup throws 118, which SendSocks4aConnect uses as its signal to send a name instead.
		/// </summary>
		private void SendSocks4Connect() {
			byte[] address = EncodeAddress(remoteHost);
			if (address[0] != AddrTypeIPv4) {
				try {
					remoteHost = nsoftware.core.j2cs.JString.ValueOf(System.Net.Dns.GetHostByName(nsoftware.core.j2cs.JString.ToString(remoteHost)).AddressList[0].ToString());
					address = EncodeAddress(remoteHost);
				} catch (System.Exception) {
					throw new TransportException(118, nsoftware.core.j2cs.JString.ValueOf("Firewall error. Only resolved ip addresses are accepted."));
				}
			}
			byte[] user = TextConvert.ToBytes(firewallUser);
			// The request is version 4, command 1 (connect), the port in network byte order, the
			// four address bytes, the user id and a closing zero. Its length is 9 plus the user
			// length, so user "ab" gives 11 bytes.
			byte[] request = new byte[user.Length + 9];
			request[0] = 4;
			request[1] = 1;
			// The port goes high byte first. For example, 8080 (0x1F90) becomes 0x1F then 0x90.
			request[2] = (byte) (remotePort >> 8);
			request[3] = (byte) (remotePort & 0xff);
			nsoftware.core.j2cs.JSystem.ArrayCopy(address, 1, request, 4, 4);
			nsoftware.core.j2cs.JSystem.ArrayCopy(user, 0, request, 8, user.Length);
			request[request.Length - 1] = 0;
			socket.Send(request);
		}
		/// <summary>
		/// The socket limits this read to 8 bytes, the SOCKS4 reply size. Byte 1 is the status, and
		/// 90 means granted. Codes 91 to 93 pick a message from Socks4Errors, and any other code
		/// raises an index error that gives "&lt;not known&gt;".
		/// </summary>
		private void ProcessSocks4Reply(byte[] data, bool complete)
{
			if (data[1] == 90) {
				CompleteConnection();
			} else {
				nsoftware.core.j2cs.JString message;
				try {
					message = nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf(data[1] + ": "), Socks4Errors[data[1] - 90]);
				} catch (System.Exception) {
					message = nsoftware.core.j2cs.JString.ValueOf(data[1] + ": <not known>");
				}
				throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. "), message), nsoftware.core.j2cs.JString.ValueOf(".")));
			}
		}
		private void SendSocks4aConnect() {
			try {
				SendSocks4Connect();
			} catch (CoreException ex) {
				if (ex.GetCode() == 118) {
					byte[] user = TextConvert.ToBytes(firewallUser);
					byte[] address = EncodeAddress(remoteHost);
					int addressLength = address.Length;
					// EncodeAddress returns a name as type, length and name bytes, so
					// addressLength minus 2 is the name length. For example, a 5-character name
					// with an empty user id gives 8+0+1+5+1 = 15 bytes.
					byte[] request = new byte[8 + user.Length + 1 + (addressLength - 2) + 1];
					request[0] = 4;
					request[1] = 1;
					request[2] = (byte) (remotePort >> 8);
					request[3] = (byte) (remotePort & 0xff);
					request[4] = request[5] = request[6] = 0;
					request[7] = 1;
					nsoftware.core.j2cs.JSystem.ArrayCopy(user, 0, request, 8, user.Length);
					request[8 + user.Length] = 0;
					nsoftware.core.j2cs.JSystem.ArrayCopy(address, 2, request, 9 + user.Length, addressLength - 2);
					request[request.Length - 1] = 0;
					socket.Send(request);
				} else {
					throw ex;
				}
			}
		}
		/// <summary>
		/// Sends version 5 and two methods: 0 for no authentication and 2 for user name and
		/// password. Both are offered even when no credentials are set.
		/// </summary>
		private void SendSocks5Greeting() {
			byte[] greeting = new byte[4];
			greeting[0] = 5;
			greeting[1] = 2;
			greeting[2] = 0;
			greeting[3] = 2;
			socket.Send(greeting);
		}
		/// <summary>
		/// Sends the user name and password sub-request, version 1: a length byte and the user
		/// bytes, then a length byte and the password bytes. Its size is 3 plus both lengths.
		/// </summary>
		private void SendSocks5Auth() {
			byte[] user = TextConvert.ToBytes(firewallUser);
			byte[] password = TextConvert.ToBytes(firewallPassword);
			byte[] request = new byte[3 + user.Length + password.Length];
			request[0] = 1;
			request[1] = (byte) user.Length;
			nsoftware.core.j2cs.JSystem.ArrayCopy(user, 0, request, 2, user.Length);
			request[2 + user.Length] = (byte) password.Length;
			nsoftware.core.j2cs.JSystem.ArrayCopy(password, 0, request, 3 + user.Length, password.Length);
			socket.Send(request);
		}
		private byte[] EncodeAddress(nsoftware.core.j2cs.JString host)
{
			nsoftware.core.j2cs.StringTokenizer parts = new nsoftware.core.j2cs.StringTokenizer(host, nsoftware.core.j2cs.JString.ValueOf("."));
			byte[] encoded = new byte[5];
			encoded[0] = AddrTypeIPv4;
			int index = 1;
			while (parts.HasMoreTokens()) {
				try {
					if (index > 4) {
						index = 6;
						break;
					}
					encoded[index++] = (byte) Int32.Parse(nsoftware.core.j2cs.JString.ToString(parts.NextToken()));
				} catch (System.FormatException) {
					index = 6;
				}
			}
			if (index == 1 || index == 6) {
				byte hostLength = (byte) host.Length();
				encoded = new byte[hostLength + 2];
				encoded[0] = AddrTypeDomain;
				encoded[1] = hostLength;
				nsoftware.core.j2cs.JSystem.ArrayCopy(TextConvert.ToBytes(host), 0, encoded, 2, hostLength);
			}
			return encoded;
		}
		/// <summary>
		/// The next read is limited to 5 bytes: version, reply code, reserved byte, address type
		/// and the first address byte, which ReadSocks5AddressHeader uses to size the rest.
		/// Listener mode clears the bound and remote endpoints and sends BIND instead of CONNECT.
		/// </summary>
		private void SendSocks5Request() {
			replyAddress = null;
			socket.SetMaxLength(5);
			if (firewallListener) {
				boundHost = ComponentBase.Empty;
				boundPort = 0;
				remoteHost = ComponentBase.Empty;
				remotePort = 0;
				SendSocks5Bind();
			} else {
				SendSocks5Connect();
			}
		}
		private void SendSocks5Connect() {
			byte[] address = EncodeAddress(remoteHost);
			int addressLength = address.Length;
			// The request is version 5, command 1 (connect), a reserved zero, the encoded address
			// and a big-endian port, so an IPv4 target gives 3+5+2 = 10 bytes.
			byte[] request = new byte[addressLength + 5];
			request[0] = 5;
			request[1] = 1;
			request[2] = 0;
			nsoftware.core.j2cs.JSystem.ArrayCopy(address, 0, request, 3, addressLength);
			request[3 + addressLength] = (byte) (remotePort >> 8);
			request[4 + addressLength] = (byte) (remotePort & 0xff);
			socket.Send(request);
		}
		private void SendSocks5Bind() {
			// BIND sends command 2 with an empty domain address and port 0, which comes to 7
			// bytes: [5,2,0,3,0,0,0].
			byte[] address = EncodeAddress(ComponentBase.Empty);
			int addressLength = address.Length;
			byte[] request = new byte[addressLength + 5];
			request[0] = 5;
			request[1] = 2;
			request[2] = 0;
			nsoftware.core.j2cs.JSystem.ArrayCopy(address, 0, request, 3, addressLength);
			request[3 + addressLength] = 0;
			request[4 + addressLength] = 0;
			socket.Send(request);
		}
		/// <summary>
		/// firstByte is the first address byte already read with the 5-byte header. remaining is
		/// the rest of the address plus the 2 port bytes: 3+2 = 5 for IPv4, 15+2 = 17 for IPv6, and
		/// for a domain firstByte is the name length, so the length plus 2.
		/// </summary>
		private void ReadSocks5AddressHeader(byte addressType, byte firstByte)
{
			int remaining;
			nsoftware.core.j2cs.JString prefix;
			switch (addressType) {
			case 1:
				prefix = nsoftware.core.j2cs.JString.ValueOf((firstByte & 0xff) + ".");
				remaining = 5;
				break;
			case 3:
				prefix = ComponentBase.Empty;
				remaining = (byte) (firstByte + 2);
				break;
			case 4:
				prefix = nsoftware.core.j2cs.JString.Concat(TextConvert.ToHex(firstByte), nsoftware.core.j2cs.JString.ValueOf(":"));
				remaining = 17;
				break;
			default:
				throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. "), TextConvert.LineText(httpStatusLine)), nsoftware.core.j2cs.JString.ValueOf(".")));
			}
			// Only listener mode keeps the reply address. Otherwise replyAddress stays null and
			// ReadSocks5Address just completes the connection.
			if (firewallListener) {
				replyAddress = prefix;
			}
			socks5Step = 4;
			socket.SetMaxLength(remaining);
		}
		private void ReadSocks5Address(byte[] data)
{
			if (replyAddress == null) {
				CompleteConnection();
			} else {
				int port;
				try {
					int portOffset;
					if (replyAddress.EndsWith(".")) {
						portOffset = 3;
						object[] octets = new object[5];
						octets[0] = data[0] & 0xff;
						octets[1] = ".";
						octets[2] = data[1] & 0xff;
						octets[3] = ".";
						octets[4] = data[2] & 0xff;
						replyAddress = nsoftware.core.j2cs.JString.Concat(replyAddress, nsoftware.core.j2cs.JString.ValueOf(System.String.Concat(octets)));
					} else if (replyAddress.Length() == 0) {
						// A domain reply is the name bytes followed by the two port bytes.
						portOffset = data.Length - 2;
						replyAddress = TextConvert.ToText(data, 0, portOffset);
					} else {
						portOffset = 0;
						// The 15 remaining IPv6 bytes are added as hex with colons between them.
						// The loop leaves portOffset at 15, where the port starts.
						for (; portOffset < 15; portOffset++) {
							replyAddress = nsoftware.core.j2cs.JString.Concat(replyAddress, TextConvert.ToHex(data[portOffset]));
							if (portOffset < 14) {
								replyAddress = nsoftware.core.j2cs.JString.Concat(replyAddress, nsoftware.core.j2cs.JString.ValueOf(":"));
							}
						}
					}
					port = (data[portOffset] & 0xff) << 8 | data[portOffset + 1] & 0xff;
				} catch (System.Exception) {
					throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. "), TextConvert.LineText(httpStatusLine)), nsoftware.core.j2cs.JString.ValueOf(".")));
				}
				// BIND gets two replies. The first gives the proxy's listening endpoint, which is
				// stored as boundHost and boundPort, and the step returns to 3 for the second
				// reply. The second names the peer that connected, which becomes the remote
				// endpoint before the connection completes.
				if (boundHost.Length() == 0) {
					boundHost = replyAddress;
					boundPort = port;
					socks5Step = 3;
				} else {
					remoteHost = replyAddress;
					remotePort = port;
					CompleteConnection();
				}
				replyAddress = null;
			}
		}
		private void ProcessSocks5Reply(byte[] data, bool complete)
{
			// Every SOCKS5 reply keeps its status in byte 1. The step chooses whether that status
			// is a method choice, an authentication result or a request reply.
			switch (socks5Step) {
			case 1:
				// Method 2 asks for credentials and method 0 needs none. Any other choice,
				// including 255 (no acceptable method), ends with error 118.
				if (data[1] == 2) {
					socks5Step = 2;
					SendSocks5Auth();
				} else if (data[1] == 0) {
					socks5Step = 3;
					SendSocks5Request();
				} else {
					if (data[1] == 255) {
						socks5Step = 0;
						throw new TransportException(118, nsoftware.core.j2cs.JString.ValueOf("Firewall error. Authentication method not accepted by server."));
					} else {
						throw new TransportException(118, nsoftware.core.j2cs.JString.ValueOf("Firewall error. Authentication method not accepted by server."));
					}
				}
				break;
			case 2:
				if (data[1] == 0) {
					socks5Step = 3;
					SendSocks5Request();
				} else {
					socks5Step = 0;
					throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error. User "), firewallUser), nsoftware.core.j2cs.JString.ValueOf(" not accepted.")));
				}
				break;
			case 3:
				if (data[1] == 0) {
					ReadSocks5AddressHeader(data[3], data[4]);
				} else {
					nsoftware.core.j2cs.JString message;
					try {
						// Reply codes 1 to 8 pick a message from Socks5Errors. A higher code
						// raises an index error and the message becomes "Unassigned".
						message = nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf(data[1] + ": "), Socks5Errors[data[1]]);
					} catch (System.Exception) {
						message = nsoftware.core.j2cs.JString.ValueOf(data[1] + ": Unassigned");
					}
					socks5Step = 0;
					throw new TransportException(118, nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.Concat(nsoftware.core.j2cs.JString.ValueOf("Firewall error."), message), nsoftware.core.j2cs.JString.ValueOf(".")));
				}
				break;
			case 4:
				ReadSocks5Address(data);
				break;
			}
		}
		/// <summary>
		/// Handles the result of the TCP connect. A failure is reported as a connection status and
		/// a failed connect. On success without a proxy, the connection completes at once. With a
		/// proxy, the socket's read framing is set for the expected reply and the first proxy
		/// request is sent.
		/// </summary>
		internal void OnSocketConnected(CoreException error)
{
			if (error != null) {
				ReportConnectionStatus(nsoftware.core.j2cs.JString.ValueOf("Connection status"), error);
				SetError(error);
				ReportConnected(base.pendingError);
			} else {
				if (firewallType != 0) {
					ReportConnectionStatus(nsoftware.core.j2cs.JString.ValueOf("Firewall connection status"), null);
				}
				try {
					switch (firewallType) {
					case 0:
						CompleteConnection();
						break;
					case 1:
						// The HTTP tunnel reads the reply as LF-ended lines, and the line buffer
						// and status line are reset from any earlier attempt.
						socket.SetEol(ComponentBase.LfBytes);
						lineBuffer.Clear();
						httpStatusLine = null;
						SendHttpConnect();
						break;
					case 2:
						// SOCKS4 and SOCKS4a replies are 8 bytes. SOCKS5 starts with the 2-byte
						// method reply and sets socks5Step to 1 to match.
						socket.SetMaxLength(8);
						SendSocks4Connect();
						break;
					case 4:
						socket.SetMaxLength(8);
						SendSocks4aConnect();
						break;
					case 3:
						socks5Step = 1;
						socket.SetMaxLength(2);
						SendSocks5Greeting();
						break;
					}
				} catch (CoreException ex) {
					// A failure to send the proxy request is recorded. The state resets only when
					// a caller is blocked in Connect, and errors from closing the socket are
					// ignored.
					SetError(ex);
					if (waitMode == 1) {
						state = 0;
					}
					try {
						socket.Connect(false, false);
					} catch (CoreException) {
					}
				}
			}
		}
		/// <summary>
		/// Routes incoming data. Nothing is passed on while an error is pending. Once connected,
		/// data goes to the owner. Before that, it goes to the sslState 2 exchange or to the parser
		/// for the proxy type.
		/// </summary>
		internal void OnSocketData(byte[] data, bool complete)
{
			if (base.pendingError != null)
{
			} else if (state == 2) {
				// When firstData is null, the first connected chunk is stored in firstData and
				// receiving is paused, instead of the chunk being passed on.
				if (firstData == null) {
					firstData = Decoder.Decode(data);
					SetAcceptData(false);
				} else {
					FireDataIn(data, complete);
				}
			} else {
				try {
					// sslState 2 means the protocol exchange driven by Negotiate is in progress. Any
					// reply it produces is sent, and a true result moves on to CompleteConnection.
					if (sslState == 2) {
						byte[][] reply = new byte[1][];
						bool done = Negotiate(data, complete, reply);
						if (reply[0] != null) {
							socket.Send(reply[0]);
						}
						if (done) {
							CompleteConnection();
						}
						return;
					}
					switch (firewallType) {
					case 0:
						// Data that arrives while connecting without a proxy is held here. The
						// loop polls every 100 ms and delivers it again once the state reaches 2.
						// It stops waiting if the socket's stream is replaced or a disconnect
						// starts.
						object stream = socket.GetStream();
						while (stream == socket.GetStream() && state != 3) {
							nsoftware.core.j2cs.Locks.Wait(lockObject, 100);
							if (state == 2) {
								OnSocketData(data, complete);
								break;
							}
						}
						break;
					case 1:
						ProcessHttpTunnelReply(data, complete);
						break;
					case 2:
					case 4:
						ProcessSocks4Reply(data, complete);
						break;
					case 3:
						ProcessSocks5Reply(data, complete);
						break;
					}
				} catch (CoreException ex) {
					// Any proxy or negotiation error is handled as in OnSocketConnected: it is
					// recorded, the state resets if a caller is blocked, and the socket is closed.
					SetError(ex);
					if (waitMode == 1) {
						state = 0;
					}
					try {
						socket.Connect(false, false);
					} catch (CoreException) {
					}
				}
			}
		}
		/// <summary>
		/// A close during connect is reported as a failed connect, with a generic CoreException
		/// when no error is recorded. A close in state 2 or 3 is reported as a disconnect. A close
		/// while idle reports nothing.
		/// </summary>
		internal void OnSocketClosed(CoreException error)
{
			if (error != null) {
				SetError(error);
			}
			if (state == 1) {
				ReportConnected(base.pendingError == null ? new CoreException() : base.pendingError);
			} else if (state != 0) {
				ReportDisconnected(base.pendingError);
			}
		}
		internal void OnSocketError(CoreException error)
{
			// Socket errors reach the owner only while connected. Errors during connect go through
			// the connect failure path.
			if (state == 2) {
				FireError(error);
			}
		}
		internal void OnSocketReadyToSend() {
			if (state == 2)
{
				FireReadyToSend();
			}
		}
		/// <summary>
		/// Default: no extra negotiation is needed, and the exchange is done at once. Subclasses
		/// override this to drive sslState 2.
		/// </summary>
		internal virtual bool Negotiate(byte[] data, bool complete, byte[][] reply) {
			return true;
		}
		/// <summary>
		/// Returns true at once if the socket already has authenticated SSL or its stream is
		/// already an SSL stream. Otherwise it wraps the current stream, installs the wrapper,
		/// starts the handshake asynchronously and blocks in Wait until the handshake is reported.
		/// CompleteConnection passes true, so no time limit applies.
		/// </summary>
		private bool StartSsl(bool noTimeout)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				if (socket.ssl != null && socket.ssl.IsAuthenticated()) {
					return true;
				}
				state = 1;
				TransportStream stream = socket.GetStream();
				if (stream is SslTransportStream) {
					return true;
				}
				if (handshakeOwner == null) {
					handshakeOwner = this;
				}
				SslTransportStream sslStream = new SslTransportStream(stream, handshakeOwner, this, lockObject);
				sslStream.SetChecks(new ServerCertificateCheck(this));
				if (GetGuiAvailable()) {
					sslStream.SetStatusListener(this);
				}
				socket.SetStream(sslStream);
				try {
					sslStream.BeginHandshake(null, handshakeCallback, sslStream);
				} catch (System.Exception ex) {
					throw new CoreException(ex);
				}
				// With noTimeout false, the wait gives up after 20000 ms with CoreException 201.
				// With true, started stays 0 and is never checked.
				long started = noTimeout ? 0 : nsoftware.core.j2cs.JSystem.CurrentTimeMillis();
				// OnHandshakeCompleted, through ReportHandshake, sets sslState to 3. Wait() pumps
				// events until then.
				while (sslState != 3) {
					if (!noTimeout && nsoftware.core.j2cs.JSystem.CurrentTimeMillis() - started > 20000) {
						throw new CoreException(201);
					}
					Wait();
				}
				state = 2;
				// Any WrappedStream is unwrapped before the comparison. A false result tells
				// CompleteConnection that another stream replaced this one, and the ready report
				// is skipped.
				object current = socket.GetStream();
				if (current is WrappedStream) {
					current = ((WrappedStream) current).inner;
				}
				return sslStream == current;
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// Runs on the async callback thread. It ends the handshake, records any failure, and hands
		/// the result to ReportHandshake, which moves it to the event thread when needed. It then
		/// wakes waiters.
		/// </summary>
		private void OnHandshakeCompleted(System.IAsyncResult asyncResult)
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				// AsyncState is the SslTransportStream passed to BeginHandshake. Its handle is
				// read before the handshake ends so that ReportHandshake can ignore a result for a
				// socket that has been replaced since.
				SslTransportStream sslStream = (SslTransportStream) asyncResult.AsyncState;
				object handle = sslStream.socketHandle;
				try {
					sslStream.EndHandshake(asyncResult);
				} catch (System.Exception ex) {
					SetError(new CoreException(ex));
				}
				ReportHandshake(base.pendingError, handle, sslStream);
				nsoftware.core.j2cs.Locks.PulseAll(lockObject);
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		/// <summary>
		/// Ends the proxy stage. Depending on sslMode (3 means no SSL, 1 means implicit SSL, 2 means
		/// explicit), it may start SSL before the connection is reported as ready.
		/// </summary>
		private void CompleteConnection()
{
			ReportConnectionStatus(nsoftware.core.j2cs.JString.ValueOf("Plain connection status"), null);
			try {
				// Receiving is paused while SSL or the explicit exchange is set up. The ready path
				// turns it back on through SetAcceptData.
				socket.SetAccept(false);
				bool ready = true;
				switch (sslMode)
{
				case 3:
					break;
				case 1:
					ready = StartSsl(true);
					break;
				case 2:
					switch (sslState)
{
					// In explicit mode with sslState 0, the connection stays plain and is reported
					// ready at once.
					case 0:
						break;
					case 1:
						// Explicit mode first runs the sslState 2 exchange (see Negotiate) and
						// returns. SSL starts later, when that exchange completes.
						sslState = 2;
						socket.SetEol(ComponentBase.CrLfBytes);
						socket.SetAccept(true);
						return;
					case 2:
						ready = StartSsl(true);
						break;
					}
					break;
				}
				// The saved line settings are applied first. ReportConnected(null) then sets the
				// state to 2, so the SetAcceptData that follows reaches the socket and turns
				// receiving back on.
				if (ready) {
					socket.SetLineSettings(eol, maxLineLength, lineMode);
					ReportConnected(null);
					SetAcceptData(acceptData);
				}
			} catch (CoreException ex) {
				// Any failure while completing is reported as a failed connect, and the socket is
				// closed with close errors ignored.
				SetError(ex);
				ReportConnected(ex);
				try {
					socket.Connect(false, false);
				} catch (CoreException) {
				}
			}
		}
		/// <summary>
		/// Wakes the event thread, then waits on lockObject in 100 ms slices until the dispatcher
		/// queue is empty or an error is pending.
		/// </summary>
		internal void WaitForDispatcher()
{
			nsoftware.core.j2cs.Locks.PulseAll(lockObject);
			while (base.pendingError == null && !dispatcher.IsEmpty()) {
				nsoftware.core.j2cs.Locks.Wait(lockObject, 100);
			}
		}
		/// <summary>
		/// After the base interrupt, a disconnect is started and any error from it is ignored.
		/// </summary>
		internal override void Interrupt()
{
			nsoftware.core.j2cs.Locks.Enter(lockObject);
			try {
				base.Interrupt();
				try {
					Connect(false, false);
				} catch (CoreException) {
				}
			} finally {
				nsoftware.core.j2cs.Locks.Exit(lockObject);
			}
		}
		internal override void Dispose(bool disposing)
{
			base.Dispose(disposing);
			// Releases the held certificate context.
			SetCertificateContext(null);
		}
		/// <summary>
		/// This and the other Report methods follow one pattern. On a thread other than the event
		/// thread, the report is queued on the dispatcher and the caller waits for it to run.
		/// Otherwise it is handled on the spot.
		/// </summary>
		internal void ReportSSLStatus(nsoftware.core.j2cs.JString message)
{
			if (base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportSSLStatus(message);
				WaitForDispatcher();
			} else {
				OnSSLStatus(message);
			}
		}
		public virtual void OnSSLStatus(nsoftware.core.j2cs.JString message) {
			if (sslListener != null) {
				sslListener.OnSSLStatus(message);
			}
		}
		/// <summary>
		/// The accept array is shared with the queued event, so the handler's answer can be read
		/// once WaitForDispatcher returns.
		/// </summary>
		internal void ReportServerCertificate(byte[] certEncoded, nsoftware.core.j2cs.JString certSubject, nsoftware.core.j2cs.JString certIssuer, nsoftware.core.j2cs.JString status, bool[] accept)
{
			if (base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportServerCertificate(certEncoded, certSubject, certIssuer, status, accept);
				WaitForDispatcher();
			} else {
				FireServerAuthentication(certEncoded, nsoftware.core.j2cs.JString.ToString(certSubject), nsoftware.core.j2cs.JString.ToString(certIssuer), nsoftware.core.j2cs.JString.ToString(status), accept);
			}
		}
		private void FireServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept)
{
			// A server certificate is pre-accepted when it matches acceptServerCert, in DER, base64 or PEM. The
			// host handler can still change the decision.
			if (!accept[0]) {
				accept[0] = acceptServerCert.Length != 0 ? TextConvert.Equal(TextConvert.DecodePem(acceptServerCert, nsoftware.core.j2cs.JString.ValueOf("CERTIFICATE")), certEncoded) : false;
			}
			OnSSLServerAuthentication(certEncoded, nsoftware.core.j2cs.JString.ValueOf(certSubject), nsoftware.core.j2cs.JString.ValueOf(certIssuer), nsoftware.core.j2cs.JString.ValueOf(status), accept);
			// The certificate and its status are stored only when the final decision accepts it.
			if (accept[0]) {
				SetServerCertEncoded(certEncoded);
				SetServerCertStatus(nsoftware.core.j2cs.JString.ValueOf(status));
			}
		}
		public virtual void OnSSLServerAuthentication(byte[] certEncoded, nsoftware.core.j2cs.JString certSubject, nsoftware.core.j2cs.JString certIssuer, nsoftware.core.j2cs.JString status, bool[] accept) {
			if (sslListener != null) {
				sslListener.OnSSLServerAuthentication(certEncoded, certSubject, certIssuer, status, accept);
			}
		}
		internal void ReportHandshake(CoreException error, object handle, object stream)
{
			if (base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportHandshake(error, handle, stream);
				WaitForDispatcher();
			} else {
				// Completions for a socket other than the current one are ignored, so sslState is
				// left as it is.
				if (socket.GetSocket() == handle) {
					if (error != null) {
						SetError(error);
					}
					ReportConnectionStatus(nsoftware.core.j2cs.JString.ValueOf("SSL connection status"), base.pendingError);
					if (base.pendingError == null) {
						TransportStream sslStream = (TransportStream) stream;
						// On success, the SSL stream becomes the active stream. On failure, the
						// connection is closed. In both cases sslState is set to 3 so the StartSsl wait
						// ends.
						socket.SetStream(sslStream, false);
						socket.UseStream(sslStream);
						socket.sslStarted = true;
						socket.OnSslStarted();
					} else {
						try {
							// A failed handshake closes the connection, and errors from that close
							// are ignored.
							Connect(false, false);
						} catch (CoreException) {
						}
					}
					sslState = 3;
				}
			}
		}
		public void ReportConnectionStatus(nsoftware.core.j2cs.JString description, CoreException error)
{
			// Status reports are moved to the event thread only when statusFromMainThread is set.
			// Otherwise they fire on the calling thread even if an event thread exists.
			if (statusFromMainThread && base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportConnectionStatus(description, error);
				WaitForDispatcher();
			} else if (error == null) {
				FireConnectionStatus(description, 0, nsoftware.core.j2cs.JString.ValueOf("OK"), ComponentBase.Empty);
			} else {
				FireConnectionStatus(description, error.GetCode(), error.GetMessage(), ComponentBase.Empty);
			}
		}
		public virtual void ReportConnected(CoreException error)
{
			if (base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportConnected(error);
				WaitForDispatcher();
			} else {
				// This is where a connect attempt settles: 2 on success and 0 on failure.
				// Connect's wait loop watches for this change.
				state = error == null ? 2 : 0;
				if (error != null) {
					FireConnected(error.GetCode(), error.GetMessage());
				} else {
					FireConnected(0, nsoftware.core.j2cs.JString.ValueOf("OK"));
				}
			}
		}
		public virtual void ReportDisconnected(CoreException error)
{
			if (base.eventThread != null && Thread.CurrentThread != base.eventThread) {
				dispatcher.ReportDisconnected(error);
				WaitForDispatcher();
			} else {
				// Any disconnect report returns the state to 0 before the owner is told.
				state = 0;
				if (error != null) {
					FireDisconnected(error.GetCode(), error.GetMessage());
				} else {
					FireDisconnected(0, nsoftware.core.j2cs.JString.ValueOf("OK"));
				}
			}
		}
		/// <summary>
		/// Each Fire method forwards to the owner only when it implements ISocketEvents. Otherwise
		/// the event is dropped.
		/// </summary>
		public virtual void FireConnected(int code, nsoftware.core.j2cs.JString description)
{
			if (eventSink != null) {
				eventSink.OnConnected(code, description);
			}
		}
		public virtual void FireConnectionStatus(nsoftware.core.j2cs.JString connectionEvent, int code, nsoftware.core.j2cs.JString description, nsoftware.core.j2cs.JString extra)
{
			// The extra argument is not passed to the owner.
			if (eventSink != null) {
				eventSink.OnConnectionStatus(connectionEvent, code, description);
			}
		}
		public virtual void FireDataIn(byte[] data, bool complete)
{
			if (eventSink != null) {
				eventSink.OnDataIn(data, complete);
			}
		}
		public virtual void s(int code, byte[] data) {
		}
		public virtual void FireError(CoreException error)
{
			if (eventSink != null) {
				eventSink.OnError(error.GetCode(), error.GetMessage());
			}
		}
		/// <summary>
		/// Called by OnSocketReadyToSend, which forwards only while connected.
		/// </summary>
		public virtual void FireReadyToSend()
{
			if (eventSink != null) {
				eventSink.OnReadyToSend();
			}
		}
		public virtual void FireDisconnected(int code, nsoftware.core.j2cs.JString description)
{
			if (eventSink != null) {
				eventSink.OnDisconnected(code, description);
			}
		}
		/// <summary>
		/// Entry 0 of each error table is empty because it matches the success code: SOCKS5 code 0,
		/// or SOCKS4 code 90 after the offset.
		/// </summary>
		static Transport() {
			AddrTypeIPv4 = 1;
			AddrTypeDomain = 3;
			HttpProtocol = nsoftware.core.j2cs.JString.ValueOf("HTTP/1.0");
			Socks5Errors = new nsoftware.core.j2cs.JString[] {
				ComponentBase.Empty,
				nsoftware.core.j2cs.JString.ValueOf("General SOCKS server failure."),
				nsoftware.core.j2cs.JString.ValueOf("Connection not allowed by ruleset."),
				nsoftware.core.j2cs.JString.ValueOf("Network unreachable."),
				nsoftware.core.j2cs.JString.ValueOf("Host unreachable."),
				nsoftware.core.j2cs.JString.ValueOf("Connection refused."),
				nsoftware.core.j2cs.JString.ValueOf("TTL expired."),
				nsoftware.core.j2cs.JString.ValueOf("Command not supported."),
				nsoftware.core.j2cs.JString.ValueOf("Address type not supported.")
			};
			Socks4Errors = new nsoftware.core.j2cs.JString[] {
				ComponentBase.Empty,
				nsoftware.core.j2cs.JString.ValueOf("Request rejected or failed."),
				nsoftware.core.j2cs.JString.ValueOf("Request rejected because SOCKS server cannot connect to identd on the client."),
				nsoftware.core.j2cs.JString.ValueOf("Request rejected because the client program and identd report different user-ids.")
			};
		}
	}
}
