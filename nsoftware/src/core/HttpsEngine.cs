/*
 * Runs HTTP and HTTPS requests over a Transport. A call such as Get sets the URL, sends the
 * request head and body, then waits on the transport while OnDataIn feeds bytes to a parser that
 * walks the response from the status line through the headers to a body read by length, by chunks
 * or until the close. Settings, cookies and results live in fields shared by the request path and
 * the event callbacks, and busy allows one request at a time. Request loops over redirects and one
 * Digest retry, and afterwards writes back the firewall settings that a proxy tunnel may have
 * replaced.
 */
using System;
using System.Collections;
using nsoftware.core.j2cs;

namespace nsoftware.core {
	/// <summary>
	/// The engine of the Https component: its settings, cookies and results, and the requests it
	/// makes through the Transport, whose owner and event sink it is. The component's
	/// events go to the owner, which implements IHttpEvents and ISecureEvents.
	/// </summary>
	internal class HttpsEngine : IDisposable, ISocketEvents, ISecureEvents {
		/// <summary>
		/// Both come from the owner through an as-cast, so either is null when the owner does not
		/// implement that interface.
		/// </summary>
		private readonly IHttpEvents events;
		private readonly ISecureEvents sslEvents;
		/// <summary>
		/// The transport gets this engine as its event sink, so its callbacks arrive in the
		/// ISocketEvents and ISecureEvents members at the end.
		/// </summary>
		private readonly Transport transport;

		private JString accept = ComponentBase.Empty, attachedFile = ComponentBase.Empty, authorization = ComponentBase.Empty, contentType = ComponentBase.Empty;
		private JString from = ComponentBase.Empty, httpMethod = ComponentBase.Empty, ifModifiedSince = ComponentBase.Empty, localFile = ComponentBase.Empty;
		private JString otherHeaders = ComponentBase.Empty, password = ComponentBase.Empty, pragma = ComponentBase.Empty, proxyAuthorization = ComponentBase.Empty;
		private JString proxyPassword = ComponentBase.Empty, proxyServer = ComponentBase.Empty, proxyUser = ComponentBase.Empty, range = ComponentBase.Empty;
		private JString referer = ComponentBase.Empty, user = ComponentBase.Empty;
		private JString urlScheme = ComponentBase.Empty, urlServer = ComponentBase.Empty, urlPath = ComponentBase.Empty;
		private int urlPort;
		/// <summary>
		/// authScheme and followRedirects start at 0, which RequestHead treats as Basic
		/// authorization and Request treats as never following a redirect.
		/// </summary>
		private int authScheme, followRedirects, proxyPort = 80, proxySSL;
		private byte[] postData = ComponentBase.EmptyBytes;
		private readonly ArrayList cookieNames = new ArrayList(), cookieValues = new ArrayList();
		private JString statusLine = ComponentBase.Empty, transferredHeaders = ComponentBase.Empty;
		private byte[] transferredData = ComponentBase.EmptyBytes;
		/// <summary>
		/// True for the whole of Request; it refuses a second request with error 143 and is what
		/// GetIdle and IgnoresHandlerErrors report.
		/// </summary>
		private bool busy;

		/// <summary>
		/// The lock object goes to the transport, and Request holds transport.lockObject for the
		/// length of a request.
		/// </summary>
		internal HttpsEngine(object owner, object lockObject) {
			events = owner as IHttpEvents;
			sslEvents = owner as ISecureEvents;
			transport = new Transport(this, null, lockObject);
		}

		// Closes the connection and frees the transport's certificate.
		public void Dispose() {
			transport.Dispose(true);
		}

		// An error thrown by an event handler is ignored when no call is running to take it.
		internal bool IgnoresHandlerErrors() {
			return !busy;
		}

		#region Request settings
		internal JString GetAccept() { return accept; }
		internal void SetAccept(JString value) { accept = value; }
		internal JString GetAttachedFile() { return attachedFile; }
		internal void SetAttachedFile(JString value) { attachedFile = value; }
		internal JString GetAuthorization() { return authorization; }
		internal void SetAuthorization(JString value) { authorization = value; }
		internal JString GetContentType() { return contentType; }
		internal void SetContentType(JString value) { contentType = value; }
		internal JString GetFrom() { return from; }
		internal void SetFrom(JString value) { from = value; }
		internal JString GetHTTPMethod() { return httpMethod; }
		internal void SetHTTPMethod(JString value) { httpMethod = value; }
		internal JString GetIfModifiedSince() { return ifModifiedSince; }
		internal void SetIfModifiedSince(JString value) { ifModifiedSince = value; }
		internal JString GetLocalFile() { return localFile; }
		internal void SetLocalFile(JString value) { localFile = value; }
		internal JString GetOtherHeaders() { return otherHeaders; }
		internal void SetOtherHeaders(JString value) { otherHeaders = value; }
		internal JString GetPassword() { return password; }
		internal void SetPassword(JString value) { password = value; }
		internal JString GetPragma() { return pragma; }
		internal void SetPragma(JString value) { pragma = value; }
		internal JString GetRange() { return range; }
		internal void SetRange(JString value) { range = value; }
		internal JString GetReferer() { return referer; }
		internal void SetReferer(JString value) { referer = value; }
		internal JString GetUser() { return user; }
		internal void SetUser(JString value) { user = value; }
		internal int GetAuthScheme() { return authScheme; }
		internal void SetAuthScheme(int value) { authScheme = value; }
		internal int GetFollowRedirects() { return followRedirects; }
		internal void SetFollowRedirects(int value) { followRedirects = value; }
		internal int GetTimeout() { return transport.GetTimeout(); }
		internal void SetTimeout(int value) { transport.SetTimeout(value); }

		internal byte[] GetPostData() { return postData; }
		internal void SetPostData(byte[] value) { postData = TextConvert.Copy(value); }
		internal void SetPostData(byte[] value, int offset, int length) { postData = TextConvert.Slice(value, offset, length); }

		// The headers of a request, its body and its cookies go back to empty.
		internal void ResetHeaders() {
			// HTTPMethod, the URL, the credentials and the proxy settings are kept; only the
			// per-request header values, the body and the cookies are cleared.
			accept = attachedFile = authorization = contentType = from = ifModifiedSince = ComponentBase.Empty;
			otherHeaders = pragma = range = referer = ComponentBase.Empty;
			postData = ComponentBase.EmptyBytes;
			cookieNames.Clear();
			cookieValues.Clear();
		}
		#endregion

		#region URL
		internal JString GetURL() {
			// With no server there is no URL, even when a scheme or a path is set.
			if (urlServer.Length() == 0) return ComponentBase.Empty;
			// The port is written only when it differs from the scheme's default, e.g. https with
			// 443 gives no port, while http with 8080 gives ":8080".
			string port = urlPort == DefaultPort(JString.ToString(urlScheme)) ? "" : ":" + urlPort;
			return JString.ValueOf(JString.ToString(urlScheme) + "://" + JString.ToString(urlServer) + port + JString.ToString(urlPath));
		}

		// scheme://server[:port][/path]; the port defaults to the scheme's and the path to "/".
		internal void SetURL(JString value) {
			string url = JString.ToString(TextConvert.Trim(value));
			int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
			string scheme = schemeEnd < 0 ? "http" : url.Substring(0, schemeEnd).ToLowerInvariant();
			string rest = schemeEnd < 0 ? url : url.Substring(schemeEnd + 3);
			int pathStart = rest.IndexOf('/');
			string host = pathStart < 0 ? rest : rest.Substring(0, pathStart);
			// The last colon separates the port, e.g. "h:8080/a" gives host h and port 8080; if
			// the text after it is not an int, the host keeps the colon and the failed TryParse
			// leaves port at 0.
			int colon = host.LastIndexOf(':');
			int port = DefaultPort(scheme);
			if (colon >= 0 && int.TryParse(host.Substring(colon + 1), out port)) {
				host = host.Substring(0, colon);
			}
			// An empty input clears every part: scheme, server and path become empty and the port
			// 0, so GetURL then returns empty.
			urlScheme = JString.ValueOf(url.Length == 0 ? "" : scheme);
			urlServer = JString.ValueOf(host);
			urlPort = url.Length == 0 ? 0 : port;
			urlPath = JString.ValueOf(pathStart < 0 ? (url.Length == 0 ? "" : "/") : rest.Substring(pathStart));
		}

		internal JString GetURLScheme() { return urlScheme; }
		internal void SetURLScheme(JString value) { urlScheme = value; }
		internal JString GetURLServer() { return urlServer; }
		internal void SetURLServer(JString value) { urlServer = value; }
		internal int GetURLPort() { return urlPort; }
		internal void SetURLPort(int value) { urlPort = value; }
		internal JString GetURLPath() { return urlPath; }
		internal void SetURLPath(JString value) { urlPath = value; }

		/// <summary>
		/// Only https, in any letter case, maps to 443; every other scheme maps to 80.
		/// </summary>
		private static int DefaultPort(string scheme) {
			return string.Equals(scheme, "https", StringComparison.OrdinalIgnoreCase) ? 443 : 80;
		}
		#endregion

		#region Cookies
		internal int GetCookieCount() { return cookieNames.Count; }

		// Resizes the list; new cookies are empty.
		internal void SetCookieCount(int count) {
			// Shrinking drops cookies from the end, and both lists change together, so index i
			// names the same cookie in each.
			while (cookieNames.Count > count) {
				cookieNames.RemoveAt(cookieNames.Count - 1);
				cookieValues.RemoveAt(cookieValues.Count - 1);
			}
			while (cookieNames.Count < count) {
				cookieNames.Add(ComponentBase.Empty);
				cookieValues.Add(ComponentBase.Empty);
			}
		}

		internal JString GetCookieName(int index) { return (JString)cookieNames[CookieIndex(index)]; }
		internal void SetCookieName(int index, JString value) { cookieNames[CookieIndex(index)] = value; }
		internal JString GetCookieValue(int index) { return (JString)cookieValues[CookieIndex(index)]; }
		internal void SetCookieValue(int index, JString value) { cookieValues[CookieIndex(index)] = value; }

		/// <summary>
		/// Nothing checks for an existing cookie of the same name, so duplicates are sent as
		/// separate pairs.
		/// </summary>
		internal void AddCookie(JString name, JString value) {
			cookieNames.Add(name);
			cookieValues.Add(value);
		}

		private int CookieIndex(int index) {
			if (index < 0 || index >= cookieNames.Count) throw new HttpException(156);
			return index;
		}
		#endregion

		#region Proxy and firewall
		internal JString GetProxyServer() { return proxyServer; }
		internal void SetProxyServer(JString value) { proxyServer = value; }
		internal int GetProxyPort() { return proxyPort; }
		internal void SetProxyPort(int value) { proxyPort = value; }
		internal JString GetProxyUser() { return proxyUser; }
		internal void SetProxyUser(JString value) { proxyUser = value; }
		internal JString GetProxyPassword() { return proxyPassword; }
		internal void SetProxyPassword(JString value) { proxyPassword = value; }
		internal JString GetProxyAuthorization() { return proxyAuthorization; }
		internal void SetProxyAuthorization(JString value) { proxyAuthorization = value; }
		internal int GetProxySSL() { return proxySSL; }
		internal void SetProxySSL(int value) { proxySSL = value; }

		/// <summary>
		/// The firewall settings live in the transport; Request saves them before a request and
		/// writes them back after it, because a proxy tunnel replaces them during an exchange.
		/// </summary>
		internal JString GetFirewallHost() { return transport.GetFirewallHost(); }
		internal void SetFirewallHost(JString value) { transport.SetFirewallHost(value); }
		internal int GetFirewallPort() { return transport.GetFirewallPort(); }
		internal void SetFirewallPort(int value) { transport.SetFirewallPort(value); }
		internal int GetFirewallType() { return transport.GetFirewallType(); }
		internal void SetFirewallType(int value) { transport.SetFirewallType(value); }
		internal JString GetFirewallUser() { return transport.GetFirewallUser(); }
		internal void SetFirewallUser(JString value) { transport.SetFirewallUser(value); }
		internal JString GetFirewallPassword() { return transport.GetFirewallPassword(); }
		internal void SetFirewallPassword(JString value) { transport.SetFirewallPassword(value); }
		internal JString GetLocalHost() { return transport.GetLocalHost(); }
		internal void SetLocalHost(JString value) { transport.SetLocalHost(value); }
		#endregion

		#region SSL settings (kept by the transport)
		internal byte[] GetSSLAcceptServerCert() { return transport.GetSSLAcceptServerCert(); }
		internal void SetSSLAcceptServerCert(byte[] value) { transport.SetSSLAcceptServerCert(value); }
		internal void SetSSLAcceptServerCert(byte[] value, int offset, int length) { transport.SetSSLAcceptServerCert(value, offset, length); }
		internal byte[] GetSSLCertEncoded() { return transport.GetSSLCertEncoded(); }
		internal void SetSSLCertEncoded(byte[] value) { transport.SetSSLCertEncoded(value); }
		internal void SetSSLCertEncoded(byte[] value, int offset, int length) { transport.SetSSLCertEncoded(value, offset, length); }
		internal byte[] GetSSLCertStore() { return transport.GetSSLCertStore(); }
		internal void SetSSLCertStore(byte[] value) { transport.SetSSLCertStore(value); }
		internal void SetSSLCertStore(byte[] value, int offset, int length) { transport.SetSSLCertStore(value, offset, length); }
		internal int GetSSLCertStoreType() { return transport.GetSSLCertStoreType(); }
		internal void SetSSLCertStoreType(int value) { transport.SetSSLCertStoreType(value); }
		internal JString GetSSLCertStorePassword() { return transport.GetSSLCertStorePassword(); }
		internal void SetSSLCertStorePassword(JString value) { transport.SetSSLCertStorePassword(value); }
		internal JString GetSSLCertSubject() { return transport.GetSSLCertSubject(); }
		internal void SetSSLCertSubject(JString value) { transport.SetSSLCertSubject(value); }
		internal byte[] GetSSLServerCert() { return transport.GetServerCertEncoded(); }
		internal JString GetSSLServerCertStatus() { return transport.GetServerCertStatus(); }
		#endregion

		#region Results and state
		internal JString GetStatusLine() { return statusLine; }
		internal byte[] GetTransferredData() { return transferredData; }
		internal JString GetTransferredHeaders() { return transferredHeaders; }
		internal bool GetIdle() { return !busy; }
		internal bool GetConnected() { return transport.IsConnected(); }

		// Config: "name=value" sets and "name" reads a setting of the transport.
		internal JString Config(JString configuration) {
			// A null result from the transport means the setting name is unknown, which becomes
			// error 0 with the name in the text.
			JString result = transport.Config(new ConfigSetting(configuration));
			if (result == null) throw new CoreException(0, JString.ValueOf("Unknown configuration setting: " + JString.ToString(configuration) + "."));
			return result;
		}
		#endregion

		#region Requests
		internal void Get(JString url) { Request("GET", url); }
		internal void Head(JString url) { Request("HEAD", url); }
		internal void Post(JString url) { Request("POST", url); }
		internal void Put(JString url) { Request("PUT", url); }

		// Interrupt: the request in progress ends with error 301 and the connection is closed.
		internal void Interrupt() {
			// Does nothing when no request is running.
			if (busy) transport.Interrupt();
		}

		internal void DoEvents() {
			transport.DoEvents();
		}

		// Connected: connects to the server of the URL, or disconnects.
		internal void SetConnected(bool value) {
			if (value) {
				// The host and port come from the parsed URL, not from the proxy settings, and the
				// start mode follows the URL's scheme.
				transport.SetSSLStartMode(Secure() ? 1 : 3);
				transport.SetRemoteHost(urlServer);
				transport.SetRemotePort(urlPort);
			}
			transport.SetConnected(value);
		}

		private bool Secure() {
			return string.Equals(JString.ToString(urlScheme), "https", StringComparison.OrdinalIgnoreCase);
		}

		// Sends the request to the server (or the proxy) and waits, within Timeout, until the
		// response has come in; the connection is closed after each response. A Digest challenge
		// is answered once, and a redirect is followed when FollowRedirects and the Redirect
		// event accept it.
		private void Request(string method, JString url) {
			// A request that is already running, including one made from an event handler during a
			// request, is refused.
			if (busy) throw new HttpException(143);
			if (url != null && url.Length() > 0) SetURL(url);
			// A non-empty HTTPMethod overrides the verb of the call, so Get with HTTPMethod
			// "DELETE" sends DELETE.
			if (httpMethod.Length() > 0) method = JString.ToString(httpMethod);
			// When AttachedFile is set, the whole file is sent instead of PostData; a read failure
			// throws before busy is set, so the engine stays idle.
			byte[] body = attachedFile.Length() > 0 ? System.IO.File.ReadAllBytes(JString.ToString(attachedFile)) : postData;
			busy = true;
			j2cs.Locks.Enter(transport.lockObject);
			// Exchange may put a proxy tunnel in place of these settings, so they are saved here
			// and the finally block restores them.
			firewall = Tuple.Create(transport.GetFirewallType(), transport.GetFirewallHost(), transport.GetFirewallPort(), transport.GetFirewallUser(), transport.GetFirewallPassword());
			try {
				transport.Reset();
				string digest = null;
				while (true) {
					Exchange(method, body, digest);
					// A 401 is retried once with a Digest answer only when AuthScheme is 1, a
					// Digest challenge came in, User is set and no Authorization value overrides
					// it; a non-null digest stops a second retry.
					if (statusCode == 401 && authScheme == 1 && digest == null && challenge != null && user.Length() > 0 && authorization.Length() == 0) {
						// The client nonce is the first 16 hex characters of a new GUID.
						digest = Digest(method, challenge, Guid.NewGuid().ToString("N").Substring(0, 16));
						continue;
					}
					if (statusCode / 100 == 3 && location != null) {
						string target = Resolve(location);
						// FollowRedirects 1 accepts any target and 2 only one with the same
						// scheme, so under 2 a move from http to https is refused; the Redirect
						// handler can change the choice through accept[0].
						bool[] accept = { followRedirects == 1 || followRedirects == 2 && target.StartsWith(JString.ToString(urlScheme) + "://", StringComparison.OrdinalIgnoreCase) };
						events.OnRedirect(JString.ValueOf(target), accept);
						if (accept[0]) {
							SetURL(JString.ValueOf(target));
							// After a 302 or 303, a POST becomes a GET with no body; other
							// redirects, such as 307, resend the same method and body.
							if ((statusCode == 302 || statusCode == 303) && method == "POST") {
								method = "GET";
								body = ComponentBase.EmptyBytes;
							}
							// The new target gets its own chance at Digest authentication.
							digest = null;
							continue;
						}
					}
					break;
				}
				// A status of 400 or more becomes an HttpException carrying the code and the
				// server's reason text; the status line, headers and data of that response stay
				// readable.
				if (statusCode >= 400) throw new HttpException(statusCode, JString.ValueOf(statusDescription));
				// A Range request answered with a full 200 raises error 155 instead of returning
				// the whole body as if it were the range.
				if (range.Length() > 0 && statusCode == 200) throw new HttpException(155);
			} catch (Exception) {
				// On any failure the connection is closed, errors from the close itself are
				// ignored, and the original exception is rethrown.
				try { transport.Connect(false, false); } catch (CoreException) { }
				throw;
			} finally {
				// Runs on success and failure alike, so a file left open by a broken body is
				// closed, the firewall settings are restored and the engine is idle before the
				// lock is released.
				CloseLocalFile();
				Firewall(firewall.Item1, firewall.Item2, firewall.Item3, firewall.Item4, firewall.Item5);
				busy = false;
				j2cs.Locks.Exit(transport.lockObject);
			}
		}

		private void Exchange(string method, byte[] body, string digest) {
			// Checked on every exchange, so a redirect to a URL with no server or with another
			// scheme fails with 152 or 153.
			if (urlServer.Length() == 0) throw new HttpException(152);
			string scheme = JString.ToString(urlScheme).ToLowerInvariant();
			if (scheme != "http" && scheme != "https") throw new HttpException(153);
			// Resets the parser state and the previous results before connecting; for HEAD no body
			// will be read.
			Start(method == "HEAD");
			// Through the proxy an https request (or any, with ProxySSL psTunnel) goes in a CONNECT
			// tunnel; otherwise the proxy gets the whole URL, over SSL with ProxySSL psAlways.
			bool tunnel = proxyServer.Length() > 0 && (proxySSL == 3 || proxySSL == 0 && Secure());
			// For example, with ProxySSL 0 an https URL goes through a tunnel to the server, while
			// an http URL goes straight to the proxy with the full URL.
			bool proxy = proxyServer.Length() > 0 && !tunnel;
			// When the proxy is reached directly, ProxySSL 1 decides whether SSL is used;
			// otherwise, and also inside a tunnel, the URL's scheme decides.
			transport.SetSSLStartMode((proxy ? proxySSL == 1 : Secure()) ? 1 : 3);
			transport.SetRemoteHost(proxy ? proxyServer : urlServer);
			transport.SetRemotePort(proxy ? proxyPort : urlPort);
			// A tunnel is set up as firewall type 1 with the proxy's address and credentials;
			// other exchanges put back the saved settings, so a redirect that needs no tunnel
			// drops it.
			if (tunnel) Firewall(1, proxyServer, proxyPort, proxyUser, proxyPassword);
			else Firewall(firewall.Item1, firewall.Item2, firewall.Item3, firewall.Item4, firewall.Item5);
			transport.SetConnected(true);
			while (!transport.IsConnected()) transport.Wait();
			// The Content-Length in the head is the length of the body that follows in a second
			// Send; the upload is reported through the transfer events with 0, and the response
			// body uses 1.
			transport.Send(RequestHead(method, proxy, body.Length, digest), 0);
			if (body.Length > 0) {
				events.OnStartTransfer(0);
				transport.Send(body, 0);
				events.OnTransfer(0, body.Length, body);
				events.OnEndTransfer(0);
			}
			// Loops until Parse, run from OnDataIn, reaches Done. Once the server has closed, only
			// a body with no Content-Length and no chunking may end there; a close at any other
			// point raises 151.
			while (phase != Done) {
				if (closed) {
					if (phase != Body || contentLength >= 0 || chunked) throw new HttpException(151);
					Finish();
					break;
				}
				transport.Wait();
			}
			// Every exchange closes its connection, which matches the "Connection: close" header
			// that is sent.
			if (transport.IsConnected()) transport.SetConnected(false);
		}

		// The firewall settings of the component, while a request may put a tunnel in their place.
		private Tuple<int, JString, int, JString, JString> firewall;

		private void Firewall(int type, JString host, int port, JString name, JString secret) {
			transport.SetFirewallType(type);
			transport.SetFirewallHost(host);
			transport.SetFirewallPort(port);
			transport.SetFirewallUser(name);
			transport.SetFirewallPassword(secret);
		}

		// The Location of a redirect as an absolute URL.
		private string Resolve(string target) {
			if (target.IndexOf("://", StringComparison.Ordinal) >= 0) return target;
			string url = JString.ToString(GetURL());
			string root = url.Substring(0, url.Length - urlPath.Length());
			// A target that starts with "/" replaces the whole path; a relative one replaces the
			// last segment of the path, with its query removed, e.g. "c" from "/a/b?q" gives
			// "/a/c".
			if (target.StartsWith("/")) return root + target;
			string path = JString.ToString(urlPath).Split('?')[0];
			return root + path.Substring(0, path.LastIndexOf('/') + 1) + target;
		}

		// The answer to a Digest challenge (RFC 2617): MD5 of user, realm and password, of method
		// and URI, and of both with the nonce (and, for qop auth, the count and a client nonce).
		private string Digest(string method, string digestChallenge, string cnonce) {
			System.Collections.Generic.Dictionary<string, string> parts = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// Collects name=value pairs, quoted or bare, with case-insensitive names; a name given
			// twice keeps its last value.
			foreach (System.Text.RegularExpressions.Match part in System.Text.RegularExpressions.Regex.Matches(digestChallenge, "(\\w+)=(?:\"([^\"]*)\"|([^,\\s]*))")) {
				parts[part.Groups[1].Value] = part.Groups[2].Success ? part.Groups[2].Value : part.Groups[3].Value;
			}
			string realm, nonce, qop, opaque;
			parts.TryGetValue("realm", out realm);
			parts.TryGetValue("nonce", out nonce);
			parts.TryGetValue("qop", out qop);
			parts.TryGetValue("opaque", out opaque);
			// The hashed and sent URI is the path with any query, or "/" when the path is empty,
			// the same as in the request line.
			string uri = urlPath.Length() > 0 ? JString.ToString(urlPath) : "/";
			string ha1 = Md5(JString.ToString(user) + ":" + realm + ":" + JString.ToString(password));
			string ha2 = Md5(method + ":" + uri);
			// qop auth is used only when "auth" is an exact comma-separated item; otherwise the
			// response hashes only HA1, the nonce and HA2.
			bool auth = qop != null && Array.IndexOf(qop.Split(','), "auth") >= 0;
			// The nonce count is fixed at 00000001 because each request answers at most one
			// challenge.
			string response = auth ? Md5(ha1 + ":" + nonce + ":00000001:" + cnonce + ":auth:" + ha2) : Md5(ha1 + ":" + nonce + ":" + ha2);
			return "Digest username=\"" + JString.ToString(user) + "\", realm=\"" + realm + "\", nonce=\"" + nonce + "\", uri=\"" + uri + "\", response=\"" + response + "\""
				+ (opaque != null ? ", opaque=\"" + opaque + "\"" : "") + (auth ? ", qop=auth, nc=00000001, cnonce=\"" + cnonce + "\"" : "");
		}

		private static string Md5(string text) {
			Md5 md5 = new Md5();
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			md5.Reset();
			md5.TransformFinalBlock(bytes, 0, bytes.Length);
			// Written as lowercase hex without separators, 32 characters for MD5.
			return BitConverter.ToString(md5.GetDigest()).Replace("-", "").ToLowerInvariant();
		}

		// user:password in base64, for Basic authorization.
		private static string Basic(JString name, JString secret) {
			// An encoder used only here, with format 1 and action 4, gives base64, e.g.
			// "user:pass" becomes "Basic dXNlcjpwYXNz".
			DataEncoder encoder = new DataEncoder(null, new object());
			encoder.format = 1;
			encoder.SetInput(TextConvert.ToBytes(JString.Concat(JString.Concat(name, JString.ValueOf(":")), secret)));
			encoder.Encode(4);
			return "Basic " + JString.ToString(TextConvert.FromAscii(encoder.GetOutput()));
		}

		private byte[] RequestHead(string method, bool proxy, int bodyLength, string digest) {
			System.Text.StringBuilder head = new System.Text.StringBuilder();
			string port = urlPort == DefaultPort(JString.ToString(urlScheme)) ? "" : ":" + urlPort;
			// When the proxy is reached directly, the request line carries the whole URL;
			// otherwise it carries only the path, or "/".
			head.Append(method).Append(' ').Append(proxy ? JString.ToString(GetURL()) : (urlPath.Length() > 0 ? JString.ToString(urlPath) : "/")).Append(" HTTP/1.1\r\n");
			head.Append("Host: ").Append(JString.ToString(urlServer)).Append(port).Append("\r\n");
			Header(head, "Accept", accept);
			// In order of priority: an Authorization value, then the Digest answer of a retry,
			// then Basic from User and Password when AuthScheme is 0; with none of these the
			// header is left out.
			Header(head, "Authorization", authorization.Length() > 0 ? authorization : digest != null ? JString.ValueOf(digest) : user.Length() > 0 && authScheme == 0 ? JString.ValueOf(Basic(user, password)) : null);
			// Proxy credentials are sent only to a proxy reached directly; through a tunnel,
			// ProxyUser and ProxyPassword reach the transport as firewall credentials instead.
			if (proxy) Header(head, "Proxy-Authorization", proxyAuthorization.Length() > 0 ? proxyAuthorization : proxyUser.Length() > 0 ? JString.ValueOf(Basic(proxyUser, proxyPassword)) : null);
			if (cookieNames.Count > 0) {
				string[] cookies = new string[cookieNames.Count];
				// All cookies go in one Cookie header, e.g. "a=1; b=2".
				for (int i = 0; i < cookies.Length; i++) cookies[i] = JString.ToString((JString)cookieNames[i]) + "=" + JString.ToString((JString)cookieValues[i]);
				Header(head, "Cookie", JString.ValueOf(string.Join("; ", cookies)));
			}
			Header(head, "From", from);
			Header(head, "If-Modified-Since", ifModifiedSince);
			Header(head, "Pragma", pragma);
			// Range is given without its unit, so "0-99" is sent as "bytes=0-99".
			if (range.Length() > 0) Header(head, "Range", JString.ValueOf("bytes=" + JString.ToString(range)));
			Header(head, "Referer", referer);
			// Content-Length is written for any body and for every POST or PUT, so an empty POST
			// sends "Content-Length: 0".
			if (bodyLength > 0 || method == "POST" || method == "PUT") {
				Header(head, "Content-Type", contentType);
				head.Append("Content-Length: ").Append(bodyLength).Append("\r\n");
			}
			string other = JString.ToString(otherHeaders);
			// OtherHeaders is sent as given, with trailing line breaks removed and one CRLF added,
			// so it can hold several CRLF-separated headers.
			if (other.Length > 0) head.Append(other.TrimEnd('\r', '\n')).Append("\r\n");
			head.Append("Connection: close\r\n\r\n");
			return System.Text.Encoding.UTF8.GetBytes(head.ToString());
		}

		private static void Header(System.Text.StringBuilder head, string name, JString value) {
			// A null or empty value leaves the header out.
			if (value != null && value.Length() > 0) head.Append(name).Append(": ").Append(JString.ToString(value)).Append("\r\n");
		}
		#endregion

		#region Response
		/// <summary>
		/// Phases of the response parser; phase rests at Done between requests, so data arriving
		/// then is only buffered.
		/// </summary>
		private const int StatusLine = 0, Headers = 1, Body = 2, Done = 3;
		private int phase = Done;
		private bool headOnly, closed, chunked;
		/// <summary>
		/// contentLength is -1 when no Content-Length came. chunkLeft holds the bytes left in the
		/// current chunk, 0 when a size line is due, -1 after the last chunk while trailers are
		/// read, and -2 when the line ending a chunk's data is due.
		/// </summary>
		private long contentLength, chunkLeft, received;
		private int statusCode;
		/// <summary>
		/// location and challenge stay null unless the response has a Location header or a Digest
		/// WWW-Authenticate header; Request reads them after each exchange.
		/// </summary>
		private string statusDescription, location, challenge;
		/// <summary>
		/// input holds socket bytes not yet parsed; data holds the body when no LocalFile is set.
		/// </summary>
		private readonly DataBuffer input = new DataBuffer();
		private readonly DataBuffer data = new DataBuffer();
		private System.Text.StringBuilder headers = new System.Text.StringBuilder();
		private System.IO.Stream localStream;

		private void Start(bool head) {
			headOnly = head;
			phase = StatusLine;
			closed = chunked = false;
			contentLength = -1;
			input.Clear();
			data.Clear();
			headers = new System.Text.StringBuilder();
			statusLine = transferredHeaders = ComponentBase.Empty;
			transferredData = ComponentBase.EmptyBytes;
			statusCode = 0;
			location = challenge = null;
		}

		// Reads what came in: the status line, the headers, then the body by its length, in
		// chunks, or up to the close.
		private void Parse() {
			while (phase != Done) {
				// The line-based steps are the status line, the headers, and the chunk size or
				// trailer lines, which are due whenever chunkLeft is 0 or negative.
				if (phase == StatusLine || phase == Headers || chunked && chunkLeft <= 0) {
					byte[] bytes = input.ToArray();
					int end = DataBuffer.Find(bytes, ComponentBase.LfBytes);
					// An incomplete line waits in input for more data.
					if (end < 0) return;
					// A line ends at LF with an optional CR removed, so both CRLF and a bare LF
					// work.
					string line = System.Text.Encoding.UTF8.GetString(bytes, 0, end).TrimEnd('\r');
					Consume(end + 1);
					if (phase == Body) Chunk(line);
					else Line(line);
				} else {
					byte[] bytes = input.ToArray();
					// Takes what is left of the chunk, what is left of Content-Length, or
					// everything buffered for a body that runs to the close; e.g. Content-Length
					// 100 with 60 received and 50 buffered takes 40 and leaves 10 in input.
					long wanted = chunked ? chunkLeft : contentLength >= 0 ? contentLength - received : bytes.Length;
					int count = (int)Math.Min(wanted, bytes.Length);
					// Nothing is buffered and more is expected, so Parse waits for the next data.
					if (count == 0 && wanted > 0) return;
					byte[] part = TextConvert.Slice(bytes, 0, count);
					Consume(count);
					if (count > 0) Received(part);
					if (chunked) {
						chunkLeft -= count;
						if (chunkLeft == 0) chunkLeft = -2;   // the CRLF after the chunk
					} else if (contentLength >= 0 && received == contentLength) {
						Finish();
					} else {
						// A body that runs to the close stops here after using all buffered bytes,
						// and Exchange finishes it once the close is seen.
						return;
					}
				}
			}
		}

		// name=value; Expires=...; Domain=...; Path=...; Secure
		private void SetCookie(string cookie) {
			// The first part is the name=value pair, and the attributes after it match
			// case-insensitively; unknown ones are ignored. E.g. "id=7; Path=/; Secure" gives name
			// id, value 7, path "/" and secure true.
			string[] parts = cookie.Split(';');
			// A pair with no "=" gives the whole text as the name and an empty value.
			int equals = parts[0].IndexOf('=');
			string expires = "", domain = "", path = "";
			bool secure = false;
			for (int i = 1; i < parts.Length; i++) {
				string[] attribute = parts[i].Split(new char[] { '=' }, 2);
				string name = attribute[0].Trim().ToLowerInvariant(), value = attribute.Length > 1 ? attribute[1].Trim() : "";
				if (name == "expires") expires = value;
				else if (name == "domain") domain = value;
				else if (name == "path") path = value;
				else if (name == "secure") secure = true;
			}
			events.OnSetCookie(JString.ValueOf((equals < 0 ? parts[0] : parts[0].Substring(0, equals)).Trim()), JString.ValueOf(equals < 0 ? "" : parts[0].Substring(equals + 1).Trim()),
				JString.ValueOf(expires), JString.ValueOf(domain), JString.ValueOf(path), secure);
		}

		private void Line(string line) {
			if (phase == StatusLine) {
				// Blank lines before the status line are skipped.
				if (line.Length == 0) return;
				// Split into at most three parts, so the reason may contain spaces, e.g. "HTTP/1.1
				// 404 Not Found" gives code 404 and "Not Found".
				string[] parts = line.Split(new char[] { ' ' }, 3);
				if (parts.Length < 2 || !int.TryParse(parts[1], out statusCode)) throw new HttpException(151);
				statusDescription = parts.Length > 2 ? parts[2] : "";
				statusLine = JString.ValueOf(line);
				phase = Headers;
				events.OnStatus(JString.ValueOf(parts[0]), statusCode, JString.ValueOf(statusDescription));
				return;
			}
			if (line.Length > 0) {
				int colon = line.IndexOf(':');
				string field = colon < 0 ? line : line.Substring(0, colon).Trim();
				string value = colon < 0 ? "" : line.Substring(colon + 1).Trim();
				// Each header line is kept as it came in TransferredHeaders, which grows as the
				// headers arrive.
				headers.Append(line).Append("\r\n");
				transferredHeaders = JString.ValueOf(headers.ToString());
				// A Content-Length that does not parse sets contentLength to 0 through the out
				// argument, so the body is then taken as empty.
				if (string.Equals(field, "Content-Length", StringComparison.OrdinalIgnoreCase)) long.TryParse(value, out contentLength);
				if (string.Equals(field, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && value.ToLowerInvariant().Contains("chunked")) chunked = true;
				if (string.Equals(field, "Location", StringComparison.OrdinalIgnoreCase)) location = value;
				// Only a Digest challenge is kept; other schemes leave challenge null.
				if (string.Equals(field, "WWW-Authenticate", StringComparison.OrdinalIgnoreCase) && value.StartsWith("Digest", StringComparison.OrdinalIgnoreCase)) challenge = value;
				events.OnHeader(JString.ValueOf(field), JString.ValueOf(value));
				// The SetCookie event fires after the Header event for the same line.
				if (string.Equals(field, "Set-Cookie", StringComparison.OrdinalIgnoreCase)) SetCookie(value);
				return;
			}
			// The blank line ending a 1xx interim response sends the parser back to read the next
			// status line; the interim headers stay in TransferredHeaders.
			if (statusCode / 100 == 1) {
				phase = StatusLine;
				return;
			}
			phase = Body;
			received = 0;
			// LocalFile is created or overwritten here, so it exists even for a response with no
			// body; Finish or the finally block of Request closes it.
			if (localFile.Length() > 0) localStream = System.IO.File.Create(JString.ToString(localFile));
			events.OnStartTransfer(1);
			// HEAD, 204 and 304 responses end at the headers even when a Content-Length is given.
			if (headOnly || statusCode == 204 || statusCode == 304) {
				Finish();
			} else if (chunked) {
				// chunkLeft 0 makes the next line a chunk size line.
				chunkLeft = 0;
			} else if (contentLength == 0) {
				Finish();
			}
		}

		// A chunk size line (or, after the last chunk, a trailer line).
		private void Chunk(string line) {
			// The line after a chunk's data is consumed, and a size line is expected next.
			if (chunkLeft == -2) {
				chunkLeft = 0;
				return;
			}
			if (chunkLeft == -1) {
				// After the last chunk, trailer lines are skipped until the blank line that ends
				// the body.
				if (line.Length == 0) Finish();
				return;
			}
			int semicolon = line.IndexOf(';');
			long size;
			// The size is hex, and any extension after ";" is ignored, e.g. "1a;x=y" is 26 bytes;
			// a size that does not parse raises 151.
			if (!long.TryParse(semicolon < 0 ? line.Trim() : line.Substring(0, semicolon).Trim(), System.Globalization.NumberStyles.HexNumber, null, out size)) throw new HttpException(151);
			// Size 0 marks the last chunk.
			chunkLeft = size == 0 ? -1 : size;
		}

		private void Received(byte[] part) {
			received += part.Length;
			// With LocalFile the body goes to the file and TransferredData stays empty; otherwise
			// the body builds up in data.
			if (localStream != null) localStream.Write(part, 0, part.Length);
			else data.Append(part);
			// TransferredData is the buffer's own array, which later appends replace instead of
			// changing it.
			transferredData = data.ToArray();
			// received is the running total, passed with each piece to the Transfer event.
			events.OnTransfer(1, received, part);
		}

		private void Finish() {
			// Done ends the wait loop in Exchange.
			phase = Done;
			CloseLocalFile();
			events.OnEndTransfer(1);
		}

		private void CloseLocalFile() {
			if (localStream != null) {
				localStream.Close();
				localStream = null;
			}
		}

		private void Consume(int count) {
			// Keeps only the bytes after count by copying them into a new array.
			byte[] rest = input.Range(count, input.Length());
			input.Set(rest);
		}
		#endregion

		#region Transport events
		void ISocketEvents.OnConnected(int statusCode, JString description) { Fire(() => events.OnConnected(statusCode, description)); }
		void ISocketEvents.OnConnectionStatus(JString connectionEvent, int statusCode, JString description) { Fire(() => events.OnConnectionStatus(connectionEvent, statusCode, description)); }

		void ISocketEvents.OnDataIn(byte[] text, bool endOfLine) {
			// Bytes are buffered before Parse runs, so partial lines and bodies carry over between
			// calls.
			input.Append(text);
			Fire(Parse);
		}

		void ISocketEvents.OnDisconnected(int statusCode, JString description) {
			// Set before the event fires, so Exchange sees the close even when the handler throws.
			closed = true;
			Fire(() => events.OnDisconnected(statusCode, description));
		}

		void ISocketEvents.OnError(int errorCode, JString description) { Fire(() => events.OnError(errorCode, description)); }
		void ISocketEvents.OnReadyToSend() { }
		void ISecureEvents.OnSSLStatus(JString message) { Fire(() => sslEvents.OnSSLStatus(message)); }
		void ISecureEvents.OnSSLServerAuthentication(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept) { Fire(() => sslEvents.OnSSLServerAuthentication(certEncoded, certSubject, certIssuer, status, accept)); }

		// Runs an event or a step of the response on the transport's thread; an error there is
		// kept for the request that waits for it.
		private void Fire(Action action) {
			try {
				action();
			} catch (CoreException e) {
				transport.SetError(e);
			} catch (Exception e) {
				// Other exceptions, such as an IO failure while writing LocalFile, are wrapped so
				// the transport stores a CoreException.
				transport.SetError(new CoreException(e));
			}
		}
		#endregion

	}
}
