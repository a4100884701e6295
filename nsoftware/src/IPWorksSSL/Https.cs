/*
 * Wraps an HttpsEngine in a .NET Component, so its HTTP and TLS settings appear as properties, its
 * requests as methods and its callbacks as events. The constructor builds the engine, passing the
 * component itself twice, then creates the two cookie indexers over that same engine and writes
 * the default settings. Every property, indexer and method converts between string and JString (or
 * between string and bytes through Utf8) and forwards to obj, rethrowing CoreException as
 * IPWorksSSLHttpsException. Each explicit IHttpEvents or ISecureEvents callback copies its
 * arguments into an event-args object and calls the subscribed delegate, and it rethrows handler
 * failures unless obj.IgnoresHandlerErrors() is true. Dispose releases the engine before the base
 * component.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using nsoftware.IPWorksSSL;
using nsoftware.core;
using nsoftware.core.j2cs;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The single field obj holds all state, and this component adds no caching, so two reads of
	/// one property can differ if the engine changes between them.
	/// </summary>
	public class Https : System.ComponentModel.Component, ILibraryComponent, IHttpEvents, ISecureEvents {
		/// <summary>
		/// Shared by the indexers, the property accessors and the event callbacks, so all of them
		/// read and write the same engine state.
		/// </summary>
		internal HttpsEngine obj;
		/// <summary>
		/// Indexed view of the engine's cookie names; CookieValueIndexer mirrors it for values, and
		/// both refer to the same cookie slot at a given index.
		/// </summary>
		public class CookieNameIndexer {
			private HttpsEngine obj;
			/// <summary>
			/// The argument is cast, not type-tested, so passing anything other than an HttpsEngine
			/// fails here with InvalidCastException instead of on first use.
			/// </summary>
			internal CookieNameIndexer(object obj) { 
				this.obj = (HttpsEngine) obj;
			}

			public string this[int index] {
				get {
					try {
						// Range checking of index is left to obj.GetCookieName; any CoreException
						// it raises reaches the caller as IPWorksSSLHttpsException.
						return JString.ToString(obj.GetCookieName(index));
					} catch (CoreException e) {
						throw new IPWorksSSLHttpsException(e);
					}
				}
				set {
					try {
						// Writing a name goes straight to the engine, so CookieName[i] reads back
						// what the engine stored, not a local copy.
						obj.SetCookieName(index, JString.ValueOf(value));
					} catch (CoreException e) { 
						throw new IPWorksSSLHttpsException(e);
					}
				}
			}
		}
		/// <summary>
		/// Filled once in the constructor with an indexer bound to obj; the public setter can
		/// replace it, and a null value makes every later CookieName[i] access throw
		/// NullReferenceException.
		/// </summary>
		private CookieNameIndexer _CookieName;
		public Https.CookieNameIndexer CookieName {
			get {
				return _CookieName;
			}
			set {
				_CookieName = value;
			}
		}

		/// <summary>
		/// Same shape as CookieNameIndexer, but it forwards to GetCookieValue and SetCookieValue on
		/// the same engine.
		/// </summary>
		public class CookieValueIndexer {
			private HttpsEngine obj;
			internal CookieValueIndexer(object obj) { 
				this.obj = (HttpsEngine) obj;
			}

			public string this[int index] {
				get {
					try {
						// Index i here pairs with CookieName[i]; both read the engine's cookie
						// list at the same position.
						return JString.ToString(obj.GetCookieValue(index));
					} catch (CoreException e) {
						throw new IPWorksSSLHttpsException(e);
					}
				}
				set {
					try {
						obj.SetCookieValue(index, JString.ValueOf(value));
					} catch (CoreException e) { 
						throw new IPWorksSSLHttpsException(e);
					}
				}
			}
		}
		/// <summary>
		/// Set in the constructor right after _CookieName; the same null rule applies if it is
		/// reassigned.
		/// </summary>
		private CookieValueIndexer _CookieValue;
		public Https.CookieValueIndexer CookieValue {
			get {
				return _CookieValue;
			}
			set {
				_CookieValue = value;
			}
		}


		#region Event Declarations
		/// <summary>
		/// Each delegate takes the component as sender and a type-specific args object; the
		/// matching interface callback further down fills that object before invoking it.
		/// </summary>
		public delegate void OnConnectedHandler(object sender, HttpsConnectedEventArgs e);
		public delegate void OnConnectionStatusHandler(object sender, HttpsConnectionStatusEventArgs e);
		public delegate void OnDisconnectedHandler(object sender, HttpsDisconnectedEventArgs e);
		public delegate void OnEndTransferHandler(object sender, HttpsEndTransferEventArgs e);
		public delegate void OnErrorHandler(object sender, HttpsErrorEventArgs e);
		public delegate void OnHeaderHandler(object sender, HttpsHeaderEventArgs e);
		public delegate void OnRedirectHandler(object sender, HttpsRedirectEventArgs e);
		public delegate void OnSetCookieHandler(object sender, HttpsSetCookieEventArgs e);
		public delegate void OnSSLServerAuthenticationHandler(object sender, HttpsSSLServerAuthenticationEventArgs e);
		public delegate void OnSSLStatusHandler(object sender, HttpsSSLStatusEventArgs e);
		public delegate void OnStartTransferHandler(object sender, HttpsStartTransferEventArgs e);
		public delegate void OnStatusHandler(object sender, HttpsStatusEventArgs e);
		public delegate void OnTransferHandler(object sender, HttpsTransferEventArgs e);
		#endregion

		#region Constructors
		/// <summary>
		/// The three shorter constructors all chain to the two-argument one, supplying null for
		/// whichever of container and init string is missing.
		/// </summary>
		public Https() : this(null, null) { }
		public Https(System.ComponentModel.IContainer container) : this(container, null) { }

		public Https(string initstr) : this(null, initstr) { }

		private static readonly Object licenseManagerLock = new Object();
		/// <summary>
		/// Work happens in two phases: engine setup and default values inside one try, then the
		/// ips62c18b3.x call, which runs whether or not setup threw.
		/// </summary>
		public Https(System.ComponentModel.IContainer container, string initstr) {
			string runtimeLicense = initstr;
			// If any setter below throws CoreException, the rest are skipped and the exception is
			// swallowed. The instance is still built and the license call after this block still
			// runs.
			try {
				// Must come first, because both indexers below capture obj in their constructors;
				// if this throws, obj stays null and the indexers stay unset.
				obj = new HttpsEngine(this, this);
				CookieName = new CookieNameIndexer(obj);
				CookieValue = new CookieValueIndexer(obj);
				// These defaults line up with the DefaultValueAttribute values on the matching
				// properties, for example ProxyPort 80, Timeout 60 and AuthScheme 0, so a designer
				// that compares against the attributes treats a new instance as unchanged.
				this.obj.SetAccept(JString.ValueOf(""));
				this.obj.SetAuthScheme(0);
				this.obj.SetFirewallHost(JString.ValueOf(""));
				this.obj.SetFirewallPassword(JString.ValueOf(""));
				this.obj.SetFirewallPort(0);
				this.obj.SetFirewallType(0);
				this.obj.SetFirewallUser(JString.ValueOf(""));
				this.obj.SetFollowRedirects(0);
				this.obj.SetLocalFile(JString.ValueOf(""));
				this.obj.SetPassword(JString.ValueOf(""));
				this.obj.SetProxyPassword(JString.ValueOf(""));
				// The only non-zero numeric default besides Timeout; the ProxyPort property
				// declares the same 80 as its DefaultValueAttribute.
				this.obj.SetProxyPort(80);
				this.obj.SetProxyServer(JString.ValueOf(""));
				this.obj.SetProxySSL(0);
				this.obj.SetProxyUser(JString.ValueOf(""));
				this.obj.SetRange(JString.ValueOf(""));
				// Sets the initial SSLCertStore bytes. The literal goes through TextConvert.ToBytes before
				// it is stored, unlike the byte conversion the SSLCertStore string property uses.
				this.obj.SetSSLCertStore(TextConvert.ToBytes(JString.ValueOf("MY")));
				this.obj.SetSSLCertStorePassword(JString.ValueOf(""));
				this.obj.SetSSLCertStoreType(0);
				this.obj.SetSSLCertSubject(JString.ValueOf(""));
				// Timeout starts at 60 here; the Timeout property attribute repeats the value but
				// does not set it.
				this.obj.SetTimeout(60);
				this.obj.SetURL(JString.ValueOf(""));
				this.obj.SetUser(JString.ValueOf(""));
			}
			catch (CoreException) {
			}
			// A null init string is replaced with "" so x always gets a non-null string; for
			// example new Https() reaches the else branch and passes "".
			if (runtimeLicense != null) {
				ips62c18b3.x(18, typeof(Https), runtimeLicense);
			}
			else {
				ips62c18b3.x(18, typeof(Https), "");
			}
		}

		/// <summary>
		/// Returns whatever GetHttpContextBase returns, or null if that call throws; because the
		/// base method returns null, this yields null.
		/// </summary>
		static object GetHttpContext() {
			try {
				return GetHttpContextBase();
			}
			catch {
				return null;
			}
		}

		/// <summary>
		/// Same guard pattern as GetHttpContext: false when the base call throws, otherwise its
		/// result, which is false.
		/// </summary>
		static bool FromLocalHost() {
			try {
				return FromLocalHostBase();
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Declares a local set to null and returns it unchanged.
		/// </summary>
		static object GetHttpContextBase() {
			object ctx = null;
			return ctx;
		}

		/// <summary>
		/// Returns the constant false through a local.
		/// </summary>
		static bool FromLocalHostBase() {
			bool fromLocalhost = false;
			return fromLocalhost;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes only the engine; the indexers and event delegates are left as they are.
		/// </summary>
		private void MyDispose() {
			this.obj.Dispose();
		}

		/// <summary>
		/// The finally block makes base.Dispose run even when the engine's Dispose throws, so the
		/// component is still released from its container in that case.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}
		#endregion

		/// <summary>
		/// The getter always returns "" and the setter discards its value, so assigning About has
		/// no effect.
		/// </summary>
		public string About {
			get {
				return "";
			}
			set {
			}
		}

		#region Events

		/// <summary>
		/// Each field is null until a handler is added; the callbacks below test for null first and
		/// skip building args when nobody listens.
		/// </summary>
		private OnConnectedHandler connectedHandler;
		private OnConnectionStatusHandler connectionStatusHandler;
		private OnDisconnectedHandler disconnectedHandler;
		private OnEndTransferHandler endTransferHandler;
		private OnErrorHandler errorHandler;
		private OnHeaderHandler headerHandler;
		private OnRedirectHandler redirectHandler;
		private OnSetCookieHandler setCookieHandler;
		private OnSSLServerAuthenticationHandler sslServerAuthenticationHandler;
		private OnSSLStatusHandler sslStatusHandler;
		private OnStartTransferHandler startTransferHandler;
		private OnStatusHandler statusHandler;
		private OnTransferHandler transferHandler;
		public event OnConnectedHandler OnConnected {
			// Synchronized on an instance accessor locks the whole Https instance, so adds and
			// removes across all thirteen events are serialized against one another.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				// Delegate += builds a new combined delegate, so a callback that has already read
				// the field keeps invoking the old list.
				connectedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				connectedHandler -= value;
			}
		}

		public event OnConnectionStatusHandler OnConnectionStatus {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				connectionStatusHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				connectionStatusHandler -= value;
			}
		}

		public event OnDisconnectedHandler OnDisconnected {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				disconnectedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				disconnectedHandler -= value;
			}
		}

		public event OnEndTransferHandler OnEndTransfer {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				endTransferHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				endTransferHandler -= value;
			}
		}

		public event OnErrorHandler OnError {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				errorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				errorHandler -= value;
			}
		}

		public event OnHeaderHandler OnHeader {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				headerHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				headerHandler -= value;
			}
		}

		public event OnRedirectHandler OnRedirect {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				redirectHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				redirectHandler -= value;
			}
		}

		public event OnSetCookieHandler OnSetCookie {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				setCookieHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				setCookieHandler -= value;
			}
		}

		public event OnSSLServerAuthenticationHandler OnSSLServerAuthentication {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				sslServerAuthenticationHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				sslServerAuthenticationHandler -= value;
			}
		}

		public event OnSSLStatusHandler OnSSLStatus {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				sslStatusHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				sslStatusHandler -= value;
			}
		}

		public event OnStartTransferHandler OnStartTransfer {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				startTransferHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				startTransferHandler -= value;
			}
		}

		public event OnStatusHandler OnStatus {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				statusHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				statusHandler -= value;
			}
		}

		public event OnTransferHandler OnTransfer {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				transferHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				transferHandler -= value;
			}
		}
		/// <summary>
		/// Same pattern as every callback below: return if no subscriber, copy the arguments into
		/// args, invoke, and convert a handler exception into CoreException.
		/// </summary>
		void IHttpEvents.OnConnected(int statusCode, JString description) {
			// With no subscriber nothing is allocated and no JString conversion runs.
			if (connectedHandler == null) {
				return;
			}
			HttpsConnectedEventArgs e = new HttpsConnectedEventArgs();
			e._StatusCode = statusCode;
			// JString.ToString turns the engine's string type into a .NET string before handlers
			// see it.
			e._Description = JString.ToString(description);
			try {
				connectedHandler(this, e);
			} catch (Exception _ex) {
				// Any Exception from the handler, not just CoreException, is wrapped here; whether
				// it reaches the engine depends only on obj.IgnoresHandlerErrors().
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					// When rethrown, the exception goes back into the engine code that raised the
					// event, not directly to the caller of Get or Post.
					throw ex;
				}
			}

		}

		void IHttpEvents.OnConnectionStatus(JString connectionEvent, int statusCode, JString description) {
			if (connectionStatusHandler == null) {
				return;
			}
			HttpsConnectionStatusEventArgs e = new HttpsConnectionStatusEventArgs();
			// ConnectionEvent arrives as a JString and is converted like Description; StatusCode
			// is copied as-is.
			e._ConnectionEvent = JString.ToString(connectionEvent);
			e._StatusCode = statusCode;
			e._Description = JString.ToString(description);
			try {
				connectionStatusHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnDisconnected(int statusCode, JString description) {
			if (disconnectedHandler == null) {
				return;
			}
			HttpsDisconnectedEventArgs e = new HttpsDisconnectedEventArgs();
			e._StatusCode = statusCode;
			e._Description = JString.ToString(description);
			try {
				disconnectedHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnEndTransfer(int direction) {
			if (endTransferHandler == null) {
				return;
			}
			HttpsEndTransferEventArgs e = new HttpsEndTransferEventArgs();
			// Direction is copied unchanged as an int; this component attaches no meaning to its
			// values.
			e._Direction = direction;
			try {
				endTransferHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnError(int errorCode, JString description) {
			if (errorHandler == null) {
				return;
			}
			HttpsErrorEventArgs e = new HttpsErrorEventArgs();
			// ErrorCode and Description come straight from the engine; the error handler can see
			// them but has no way to pass anything back.
			e._ErrorCode = errorCode;
			e._Description = JString.ToString(description);
			try {
				errorHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnHeader(JString field, JString value) {
			if (headerHandler == null) {
				return;
			}
			HttpsHeaderEventArgs e = new HttpsHeaderEventArgs();
			// Field and Value are converted separately, one call per header the engine reports.
			e._Field = JString.ToString(field);
			e._Value = JString.ToString(value);
			try {
				headerHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		/// <summary>
		/// Two-way event: accept is a one-element array used as an in/out flag, so the handler's
		/// choice can travel back to the engine.
		/// </summary>
		void IHttpEvents.OnRedirect(JString location, bool[] accept) {
			if (redirectHandler == null) {
				return;
			}
			HttpsRedirectEventArgs e = new HttpsRedirectEventArgs();
			e._Location = JString.ToString(location);
			// Reads accept[0], so the engine must pass an array with at least one element or this
			// line throws IndexOutOfRangeException.
			e._Accept = accept[0];
			try {
				redirectHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}
			// Writes the handler's choice back to the engine. This also runs when the handler
			// threw but the error was ignored, and then it carries whatever Accept held at that
			// point; when the exception is rethrown, this line is skipped.
			accept[0] = e._Accept;

		}

		void IHttpEvents.OnSetCookie(JString name, JString value, JString expires, JString domain, JString path, bool secure) {
			if (setCookieHandler == null) {
				return;
			}
			HttpsSetCookieEventArgs e = new HttpsSetCookieEventArgs();
			// The cookie fields are copied one by one from the engine's arguments; Secure is a
			// bool and needs no conversion.
			e._Name = JString.ToString(name);
			e._Value = JString.ToString(value);
			e._Expires = JString.ToString(expires);
			e._Domain = JString.ToString(domain);
			e._Path = JString.ToString(path);
			e._Secure = secure;
			try {
				setCookieHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		/// <summary>
		/// Same in/out Accept protocol as OnRedirect, here for the server certificate check.
		/// </summary>
		void ISecureEvents.OnSSLServerAuthentication(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept) {
			if (sslServerAuthenticationHandler == null) {
				return;
			}
			HttpsSSLServerAuthenticationEventArgs e = new HttpsSSLServerAuthenticationEventArgs();
			// The certificate array is stored by reference, not copied, so a handler that changes
			// its bytes changes the engine's array.
			e._CertEncodedB = certEncoded;
			e._CertSubject = JString.ToString(certSubject);
			e._CertIssuer = JString.ToString(certIssuer);
			e._Status = JString.ToString(status);
			e._Accept = accept[0];
			try {
				sslServerAuthenticationHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}
			// Returns the handler's decision through accept[0] under the same rules as in
			// OnRedirect.
			accept[0] = e._Accept;

		}

		void ISecureEvents.OnSSLStatus(JString message) {
			if (sslStatusHandler == null) {
				return;
			}
			HttpsSSLStatusEventArgs e = new HttpsSSLStatusEventArgs();
			// Message is a one-way notice; nothing from the handler is passed back.
			e._Message = JString.ToString(message);
			try {
				sslStatusHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnStartTransfer(int direction) {
			if (startTransferHandler == null) {
				return;
			}
			HttpsStartTransferEventArgs e = new HttpsStartTransferEventArgs();
			// Like OnEndTransfer, only the direction is passed to the handler.
			e._Direction = direction;
			try {
				startTransferHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		void IHttpEvents.OnStatus(JString HTTPVersion, int statusCode, JString description) {
			if (statusHandler == null) {
				return;
			}
			HttpsStatusEventArgs e = new HttpsStatusEventArgs();
			// HTTPVersion, StatusCode and Description are copied as the engine supplies them, so
			// the handler sees the values as delivered.
			e._HTTPVersion = JString.ToString(HTTPVersion);
			e._StatusCode = statusCode;
			e._Description = JString.ToString(description);
			try {
				statusHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		/// <summary>
		/// Called for each chunk the engine reports; text is passed by reference, and
		/// BytesTransferred is a long, so counts above the int range are kept.
		/// </summary>
		void IHttpEvents.OnTransfer(int direction, long bytesTransferred, byte[] text) {
			if (transferHandler == null) {
				return;
			}
			HttpsTransferEventArgs e = new HttpsTransferEventArgs();
			e._Direction = direction;
			e._BytesTransferred = bytesTransferred;
			// No copy is made, so a handler that keeps e's byte array holds the engine's buffer.
			e._TextB = text;
			try {
				transferHandler(this, e);
			} catch (Exception _ex) {
				CoreException ex = new CoreException(_ex);
				if (!obj.IgnoresHandlerErrors()) {
					throw ex;
				}
			}

		}

		#endregion

		#region Properties
		/// <summary>
		/// Property getters call obj without a try, so only setters translate CoreException into
		/// IPWorksSSLHttpsException.
		/// </summary>
		[DefaultValueAttribute("")]
		public string Accept {
			get {
				return JString.ToString(this.obj.GetAccept());
			}
			set {
				try {
					this.obj.SetAccept(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string AttachedFile {
			get {
				return JString.ToString(this.obj.GetAttachedFile());
			}
			set {
				try {
					this.obj.SetAttachedFile(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string Authorization {
			get {
				return JString.ToString(this.obj.GetAuthorization());
			}
			set {
				try {
					this.obj.SetAuthorization(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public HttpsAuthSchemes AuthScheme {
			get {
				// The int from the engine is cast to HttpsAuthSchemes without checking, so an
				// engine value outside the enum's named members still comes through as that
				// number.
				return (HttpsAuthSchemes) this.obj.GetAuthScheme();
			}
			set {
				try {
					// The enum is cast to int unchecked, so any int stored in the enum, named or
					// not, reaches SetAuthScheme; rejecting it is up to the engine.
					this.obj.SetAuthScheme((int) value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(false)]
		public bool Connected {
			get {
				return this.obj.GetConnected();
			}
			set {
				try {
					// Connected can be written as well as read; what assigning true or false does
					// is decided by obj.SetConnected.
					this.obj.SetConnected(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string ContentType {
			get {
				return JString.ToString(this.obj.GetContentType());
			}
			set {
				try {
					this.obj.SetContentType(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// Its setter goes through obj.SetCookieCount, so CookieCount can be assigned directly as
		/// well as read. Valid indexes for CookieName and CookieValue depend on it.
		/// </summary>
		[DefaultValueAttribute(0)]
		public int CookieCount {
			get {
				return this.obj.GetCookieCount();
			}
			set {
				try {
					this.obj.SetCookieCount(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}
		[DefaultValueAttribute("")]
		public string FirewallHost {
			get {
				return JString.ToString(this.obj.GetFirewallHost());
			}
			set {
				try {
					this.obj.SetFirewallHost(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string FirewallPassword {
			get {
				return JString.ToString(this.obj.GetFirewallPassword());
			}
			set {
				try {
					this.obj.SetFirewallPassword(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public int FirewallPort {
			get {
				return this.obj.GetFirewallPort();
			}
			set {
				try {
					this.obj.SetFirewallPort(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public HttpsFirewallTypes FirewallType {
			get {
				// Like AuthScheme, the cast to and from int does not validate, and the
				// constructor's SetFirewallType(0) gives the matching default.
				return (HttpsFirewallTypes) this.obj.GetFirewallType();
			}
			set {
				try {
					this.obj.SetFirewallType((int) value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string FirewallUser {
			get {
				return JString.ToString(this.obj.GetFirewallUser());
			}
			set {
				try {
					this.obj.SetFirewallUser(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public HttpsFollowRedirects FollowRedirects {
			get {
				// FollowRedirects starts at 0, the value written in the constructor.
				return (HttpsFollowRedirects) this.obj.GetFollowRedirects();
			}
			set {
				try {
					this.obj.SetFollowRedirects((int) value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string From {
			get {
				return JString.ToString(this.obj.GetFrom());
			}
			set {
				try {
					this.obj.SetFrom(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string HTTPMethod {
			get {
				return JString.ToString(this.obj.GetHTTPMethod());
			}
			set {
				try {
					this.obj.SetHTTPMethod(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// Read-only; DefaultValueAttribute(true) only informs designers, and the live value always
		/// comes from obj.GetIdle().
		/// </summary>
		[DefaultValueAttribute(true)]
		public bool Idle {
			get {
				return this.obj.GetIdle();
			}
		}

		[DefaultValueAttribute("")]
		public string IfModifiedSince {
			get {
				return JString.ToString(this.obj.GetIfModifiedSince());
			}
			set {
				try {
					this.obj.SetIfModifiedSince(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string LocalFile {
			get {
				return JString.ToString(this.obj.GetLocalFile());
			}
			set {
				try {
					this.obj.SetLocalFile(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string LocalHost {
			get {
				return JString.ToString(this.obj.GetLocalHost());
			}
			set {
				try {
					this.obj.SetLocalHost(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string OtherHeaders {
			get {
				return JString.ToString(this.obj.GetOtherHeaders());
			}
			set {
				try {
					this.obj.SetOtherHeaders(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string Password {
			get {
				return JString.ToString(this.obj.GetPassword());
			}
			set {
				try {
					this.obj.SetPassword(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// PostDataB and PostData share one store: setting either replaces the other, with
		/// Utf8 handling the string and byte conversion.
		/// </summary>
		public byte[] PostDataB {
			get {
				return this.obj.GetPostData();
			}
			set {
				try {
					// Hands the array to the engine as is; whether it is copied is up to
					// SetPostData.
					this.obj.SetPostData(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		public string PostData {
			get {
				// Decodes whatever bytes are stored, so data set through PostDataB or SetPostData
				// is read back as text here.
				return Utf8.GetString(this.obj.GetPostData());
			}
			set {
				try {
					this.obj.SetPostData(Utf8.GetBytes(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}
		/// <summary>
		/// Sets the post data from a slice of value. With offset 2 and length 3 only value[2] to
		/// value[4] are used; how a range beyond the array is handled is left to obj.SetPostData.
		/// </summary>
		public void SetPostData(byte[] value, int offset, int length) {
			try {
				// Passes offset and length through unchanged; this wrapper does no range check of
				// its own.
				obj.SetPostData(value, offset, length);
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}
		[DefaultValueAttribute("")]
		public string Pragma {
			get {
				return JString.ToString(this.obj.GetPragma());
			}
			set {
				try {
					this.obj.SetPragma(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string ProxyAuthorization {
			get {
				return JString.ToString(this.obj.GetProxyAuthorization());
			}
			set {
				try {
					this.obj.SetProxyAuthorization(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string ProxyPassword {
			get {
				return JString.ToString(this.obj.GetProxyPassword());
			}
			set {
				try {
					this.obj.SetProxyPassword(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(80)]
		public int ProxyPort {
			get {
				// Starts at 80 from the constructor and matches the attribute; the engine decides
				// which ports are accepted.
				return this.obj.GetProxyPort();
			}
			set {
				try {
					this.obj.SetProxyPort(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string ProxyServer {
			get {
				return JString.ToString(this.obj.GetProxyServer());
			}
			set {
				try {
					this.obj.SetProxyServer(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public HttpsProxySSLs ProxySSL {
			get {
				// Same unchecked cast pattern as the other enum properties; the constructor sets
				// it to 0.
				return (HttpsProxySSLs) this.obj.GetProxySSL();
			}
			set {
				try {
					this.obj.SetProxySSL((int) value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string ProxyUser {
			get {
				return JString.ToString(this.obj.GetProxyUser());
			}
			set {
				try {
					this.obj.SetProxyUser(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string Range {
			get {
				return JString.ToString(this.obj.GetRange());
			}
			set {
				try {
					// The constructor sets Range to ""; the text is passed through to the engine
					// without parsing here.
					this.obj.SetRange(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string Referer {
			get {
				return JString.ToString(this.obj.GetReferer());
			}
			set {
				try {
					this.obj.SetReferer(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// The bytes and string forms share one value through obj.GetSSLAcceptServerCert and obj.SetSSLAcceptServerCert, like
		/// PostData.
		/// </summary>
		public byte[] SSLAcceptServerCertB {
			get {
				return this.obj.GetSSLAcceptServerCert();
			}
			set {
				try {
					this.obj.SetSSLAcceptServerCert(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		public string SSLAcceptServerCert {
			get {
				return Utf8.GetString(this.obj.GetSSLAcceptServerCert());
			}
			set {
				try {
					this.obj.SetSSLAcceptServerCert(Utf8.GetBytes(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}
		/// <summary>
		/// Slice form of SSLAcceptServerCertB: offset and length go to the engine unchecked here,
		/// as in SetPostData.
		/// </summary>
		public void SetSSLAcceptServerCert(byte[] value, int offset, int length) {
			try {
				obj.SetSSLAcceptServerCert(value, offset, length);
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}
		/// <summary>
		/// The byte and string forms of SSLCertEncoded share one engine value; the string form
		/// decodes and encodes it through Utf8.
		/// </summary>
		public byte[] SSLCertEncodedB {
			get {
				return this.obj.GetSSLCertEncoded();
			}
			set {
				try {
					this.obj.SetSSLCertEncoded(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		public string SSLCertEncoded {
			get {
				return Utf8.GetString(this.obj.GetSSLCertEncoded());
			}
			set {
				try {
					this.obj.SetSSLCertEncoded(Utf8.GetBytes(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}
		/// <summary>
		/// Slice overload for the certificate bytes; it follows the same range rules as
		/// SetPostData.
		/// </summary>
		public void SetSSLCertEncoded(byte[] value, int offset, int length) {
			try {
				obj.SetSSLCertEncoded(value, offset, length);
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}
		/// <summary>
		/// SSLCertStore and SSLCertStoreB share the value set in the constructor. The string form
		/// converts through Utf8, not through the call used for the initial value.
		/// </summary>
		public byte[] SSLCertStoreB {
			get {
				return this.obj.GetSSLCertStore();
			}
			set {
				try {
					this.obj.SetSSLCertStore(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// Reading returns the stored bytes decoded through Utf8, whichever of the two conversions
		/// last wrote them.
		/// </summary>
		public string SSLCertStore {
			get {
				return Utf8.GetString(this.obj.GetSSLCertStore());
			}
			set {
				try {
					this.obj.SetSSLCertStore(Utf8.GetBytes(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}
		/// <summary>
		/// Third way to set the store bytes, from a slice of an array, with bounds left to the
		/// engine.
		/// </summary>
		public void SetSSLCertStore(byte[] value, int offset, int length) {
			try {
				obj.SetSSLCertStore(value, offset, length);
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}
		[DefaultValueAttribute("")]
		public string SSLCertStorePassword {
			get {
				return JString.ToString(this.obj.GetSSLCertStorePassword());
			}
			set {
				try {
					this.obj.SetSSLCertStorePassword(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute(0)]
		public HttpsSSLCertStoreTypes SSLCertStoreType {
			get {
				// Starts at 0 from the constructor; it is set separately from SSLCertStore and
				// SSLCertStorePassword.
				return (HttpsSSLCertStoreTypes) this.obj.GetSSLCertStoreType();
			}
			set {
				try {
					this.obj.SetSSLCertStoreType((int) value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string SSLCertSubject {
			get {
				return JString.ToString(this.obj.GetSSLCertSubject());
			}
			set {
				try {
					this.obj.SetSSLCertSubject(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// Read-only, like SSLServerCert; neither form has a setter, so only the engine fills this
		/// value.
		/// </summary>
		public byte[] SSLServerCertB {
			get {
				return this.obj.GetSSLServerCert();
			}
		}

		public string SSLServerCert {
			get {
				// Utf8 view of the same bytes SSLServerCertB returns.
				return Utf8.GetString(this.obj.GetSSLServerCert());
			}
		}
		[DefaultValueAttribute("")]
		public string SSLServerCertStatus {
			get {
				// Read-only text from the engine; nothing in this component writes it.
				return JString.ToString(this.obj.GetSSLServerCertStatus());
			}
		}

		[DefaultValueAttribute("")]
		public string StatusLine {
			get {
				// Read-only; it holds whatever status line the engine last recorded.
				return JString.ToString(this.obj.GetStatusLine());
			}
		}

		[DefaultValueAttribute(60)]
		public int Timeout {
			get {
				// Starts at 60 from the constructor; units and the meaning of 0 are left to the
				// engine.
				return this.obj.GetTimeout();
			}
			set {
				try {
					this.obj.SetTimeout(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// Read-only; the string form converts the same bytes through Utf8.GetString.
		/// </summary>
		public byte[] TransferredDataB {
			get {
				return this.obj.GetTransferredData();
			}
		}

		public string TransferredData {
			get {
				// Decodes the same bytes as TransferredDataB on each read, so two reads make two
				// separate strings.
				return Utf8.GetString(this.obj.GetTransferredData());
			}
		}
		[DefaultValueAttribute("")]
		public string TransferredHeaders {
			get {
				// Read-only string from the engine, converted through JString like the other text
				// properties.
				return JString.ToString(this.obj.GetTransferredHeaders());
			}
		}

		[DefaultValueAttribute("")]
		public string URL {
			get {
				// The constructor sets this to ""; URLPath, URLPort, URLScheme and URLServer are
				// separate properties on the same engine.
				return JString.ToString(this.obj.GetURL());
			}
			set {
				try {
					this.obj.SetURL(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string URLPath {
			get {
				return JString.ToString(this.obj.GetURLPath());
			}
			set {
				try {
					this.obj.SetURLPath(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		/// <summary>
		/// The constructor never calls SetURLPort, so the value at runtime comes from the engine;
		/// 443 here only tells designers what counts as default.
		/// </summary>
		[DefaultValueAttribute(443)]
		public int URLPort {
			get {
				return this.obj.GetURLPort();
			}
			set {
				try {
					this.obj.SetURLPort(value);
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("https")]
		public string URLScheme {
			get {
				// Like URLPort, its "https" default lives only in the attribute; the constructor
				// does not write it.
				return JString.ToString(this.obj.GetURLScheme());
			}
			set {
				try {
					this.obj.SetURLScheme(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string URLServer {
			get {
				return JString.ToString(this.obj.GetURLServer());
			}
			set {
				try {
					// Forwards to SetURLServer with no check against the URL property.
					this.obj.SetURLServer(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		[DefaultValueAttribute("")]
		public string User {
			get {
				return JString.ToString(this.obj.GetUser());
			}
			set {
				try {
					// The constructor sets User to ""; together with Password it is forwarded to
					// the engine for authentication.
					this.obj.SetUser(JString.ValueOf(value));
				} catch (CoreException e) { 
					throw new IPWorksSSLHttpsException(e);
				}
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Passes the configuration string to obj and returns obj's reply string. CoreException errors
		/// surface as IPWorksSSLHttpsException, as in every method below.
		/// </summary>
		public string Config(string configurationString) {
			try {
				return JString.ToString(this.obj.Config(JString.ValueOf(configurationString)));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Both strings are converted and passed in one call; how the new cookie affects
		/// CookieCount and the indexers is up to the engine.
		/// </summary>
		public void AddCookie(string cookieName, string cookieValue) {
			try {
				this.obj.AddCookie(JString.ValueOf(cookieName), JString.ValueOf(cookieValue));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Forwards to obj.DoEvents; anything it raises arrives as IPWorksSSLHttpsException.
		/// </summary>
		public void DoEvents() {
			try {
				this.obj.DoEvents();
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Hands the URL argument to obj.Get; during the call the engine may raise any of the
		/// events above on this thread, and handler exceptions can surface from here.
		/// </summary>
		public void Get(string URL) {
			try {
				this.obj.Get(JString.ValueOf(URL));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Same wrapping as Get, through obj.Head.
		/// </summary>
		public void Head(string URL) {
			try {
				this.obj.Head(JString.ValueOf(URL));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Forwards to obj.Interrupt with no state kept here; its effect on a request already
		/// running is decided by the engine.
		/// </summary>
		public void Interrupt() {
			try {
				this.obj.Interrupt();
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Uses the URL argument; the request body is whatever PostData, PostDataB or SetPostData
		/// last stored in the engine.
		/// </summary>
		public void Post(string URL) {
			try {
				this.obj.Post(JString.ValueOf(URL));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Same shape as Post, calling obj.Put instead.
		/// </summary>
		public void Put(string URL) {
			try {
				this.obj.Put(JString.ValueOf(URL));
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		/// <summary>
		/// Runs through obj.ResetHeaders; which request fields it resets is decided there.
		/// </summary>
		public void ResetHeaders() {
			try {
				this.obj.ResetHeaders();
			} catch (CoreException e) { 
				throw new IPWorksSSLHttpsException(e);
			}
		}

		#endregion


	}


}
