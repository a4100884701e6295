using System;
using System.Collections;
using nsoftware.core.j2cs;

namespace nsoftware.core {
	/// <summary>
	/// The engine of the Https component: its settings, cookies and results, and the requests it
	/// makes through the transport ips62c51ay, whose owner and event sink it is. The component's
	/// events go to the owner, which implements ips62c18b5 and ips62c51ai.
	/// </summary>
	internal class ips62c18a9 : IDisposable, ips62c51a1, ips62c51ai {
		private readonly ips62c18b5 events;
		private readonly ips62c51ai sslEvents;
		private readonly ips62c51ay transport;

		private ips62c51l accept = ips62c51an.d, attachedFile = ips62c51an.d, authorization = ips62c51an.d, contentType = ips62c51an.d;
		private ips62c51l from = ips62c51an.d, httpMethod = ips62c51an.d, ifModifiedSince = ips62c51an.d, localFile = ips62c51an.d;
		private ips62c51l otherHeaders = ips62c51an.d, password = ips62c51an.d, pragma = ips62c51an.d, proxyAuthorization = ips62c51an.d;
		private ips62c51l proxyPassword = ips62c51an.d, proxyServer = ips62c51an.d, proxyUser = ips62c51an.d, range = ips62c51an.d;
		private ips62c51l referer = ips62c51an.d, user = ips62c51an.d;
		private ips62c51l urlScheme = ips62c51an.d, urlServer = ips62c51an.d, urlPath = ips62c51an.d;
		private int urlPort;
		private int authScheme, followRedirects, proxyPort = 80, proxySSL;
		private byte[] postData = ips62c51an.b;
		private readonly ArrayList cookieNames = new ArrayList(), cookieValues = new ArrayList();
		private ips62c51l statusLine = ips62c51an.d, transferredHeaders = ips62c51an.d;
		private byte[] transferredData = ips62c51an.b;
		private bool busy;

		internal ips62c18a9(object owner, object lockObject) {
			events = owner as ips62c18b5;
			sslEvents = owner as ips62c51ai;
			transport = new ips62c51ay(this, null, lockObject);
		}

		// Closes the connection and frees the transport's certificate.
		public void Dispose() {
			transport.be(true);
		}

		// An error thrown by an event handler is ignored when no call is running to take it.
		internal bool eu() {
			return !busy;
		}

		#region Request settings
		internal ips62c51l dn() { return accept; }
		internal void be(ips62c51l value) { accept = value; }
		internal ips62c51l dy() { return attachedFile; }
		internal void b2(ips62c51l value) { attachedFile = value; }
		internal ips62c51l c4() { return authorization; }
		internal void bv(ips62c51l value) { authorization = value; }
		internal ips62c51l @do() { return contentType; }
		internal void bh(ips62c51l value) { contentType = value; }
		internal ips62c51l dh() { return from; }
		internal void a8(ips62c51l value) { from = value; }
		internal ips62c51l dl() { return httpMethod; }
		internal void bj(ips62c51l value) { httpMethod = value; }
		internal ips62c51l ct() { return ifModifiedSince; }
		internal void bd(ips62c51l value) { ifModifiedSince = value; }
		internal ips62c51l dx() { return localFile; }
		internal void b1(ips62c51l value) { localFile = value; }
		internal ips62c51l cu() { return otherHeaders; }
		internal void bq(ips62c51l value) { otherHeaders = value; }
		internal ips62c51l dp() { return password; }
		internal void br(ips62c51l value) { password = value; }
		internal ips62c51l dr() { return pragma; }
		internal void bp(ips62c51l value) { pragma = value; }
		internal ips62c51l c6() { return range; }
		internal void bz(ips62c51l value) { range = value; }
		internal ips62c51l c7() { return referer; }
		internal void bt(ips62c51l value) { referer = value; }
		internal ips62c51l c5() { return user; }
		internal void bo(ips62c51l value) { user = value; }
		internal int dc() { return authScheme; }
		internal void an(int value) { authScheme = value; }
		internal int c9() { return followRedirects; }
		internal void ae(int value) { followRedirects = value; }
		internal int al() { return transport.aw(); }
		internal void ak(int value) { transport.av(value); }

		internal byte[] cr() { return postData; }
		internal void y(byte[] value) { postData = ips62c51aj.j(value); }
		internal void e1(byte[] value, int offset, int length) { postData = ips62c51aj.an(value, offset, length); }

		// The headers of a request, its body and its cookies go back to empty.
		internal void cq() {
			accept = attachedFile = authorization = contentType = from = ifModifiedSince = ips62c51an.d;
			otherHeaders = pragma = range = referer = ips62c51an.d;
			postData = ips62c51an.b;
			cookieNames.Clear();
			cookieValues.Clear();
		}
		#endregion

		#region URL
		internal ips62c51l c0() {
			if (urlServer.p() == 0) return ips62c51an.d;
			string port = urlPort == DefaultPort(ips62c51l.l(urlScheme)) ? "" : ":" + urlPort;
			return ips62c51l.d(ips62c51l.l(urlScheme) + "://" + ips62c51l.l(urlServer) + port + ips62c51l.l(urlPath));
		}

		// scheme://server[:port][/path]; the port defaults to the scheme's and the path to "/".
		internal void bc(ips62c51l value) {
			string url = ips62c51l.l(ips62c51aj.u(value));
			int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
			string scheme = schemeEnd < 0 ? "http" : url.Substring(0, schemeEnd).ToLowerInvariant();
			string rest = schemeEnd < 0 ? url : url.Substring(schemeEnd + 3);
			int pathStart = rest.IndexOf('/');
			string host = pathStart < 0 ? rest : rest.Substring(0, pathStart);
			int colon = host.LastIndexOf(':');
			int port = DefaultPort(scheme);
			if (colon >= 0 && int.TryParse(host.Substring(colon + 1), out port)) {
				host = host.Substring(0, colon);
			}
			urlScheme = ips62c51l.d(url.Length == 0 ? "" : scheme);
			urlServer = ips62c51l.d(host);
			urlPort = url.Length == 0 ? 0 : port;
			urlPath = ips62c51l.d(pathStart < 0 ? (url.Length == 0 ? "" : "/") : rest.Substring(pathStart));
		}

		internal ips62c51l dq() { return urlScheme; }
		internal void bs(ips62c51l value) { urlScheme = value; }
		internal ips62c51l dj() { return urlServer; }
		internal void bu(ips62c51l value) { urlServer = value; }
		internal int dg() { return urlPort; }
		internal void ah(int value) { urlPort = value; }
		internal ips62c51l dd() { return urlPath; }
		internal void a7(ips62c51l value) { urlPath = value; }

		private static int DefaultPort(string scheme) {
			return string.Equals(scheme, "https", StringComparison.OrdinalIgnoreCase) ? 443 : 80;
		}
		#endregion

		#region Cookies
		internal int cv() { return cookieNames.Count; }

		// Resizes the list; new cookies are empty.
		internal void ao(int count) {
			while (cookieNames.Count > count) {
				cookieNames.RemoveAt(cookieNames.Count - 1);
				cookieValues.RemoveAt(cookieValues.Count - 1);
			}
			while (cookieNames.Count < count) {
				cookieNames.Add(ips62c51an.d);
				cookieValues.Add(ips62c51an.d);
			}
		}

		internal ips62c51l ar(int index) { return (ips62c51l)cookieNames[CookieIndex(index)]; }
		internal void f6(int index, ips62c51l value) { cookieNames[CookieIndex(index)] = value; }
		internal ips62c51l am(int index) { return (ips62c51l)cookieValues[CookieIndex(index)]; }
		internal void f5(int index, ips62c51l value) { cookieValues[CookieIndex(index)] = value; }

		internal void v(ips62c51l name, ips62c51l value) {
			cookieNames.Add(name);
			cookieValues.Add(value);
		}

		private int CookieIndex(int index) {
			if (index < 0 || index >= cookieNames.Count) throw new HttpException(156);
			return index;
		}
		#endregion

		#region Proxy and firewall
		internal ips62c51l dk() { return proxyServer; }
		internal void bi(ips62c51l value) { proxyServer = value; }
		internal int c8() { return proxyPort; }
		internal void @as(int value) { proxyPort = value; }
		internal ips62c51l c2() { return proxyUser; }
		internal void bg(ips62c51l value) { proxyUser = value; }
		internal ips62c51l cy() { return proxyPassword; }
		internal void bb(ips62c51l value) { proxyPassword = value; }
		internal ips62c51l cx() { return proxyAuthorization; }
		internal void bk(ips62c51l value) { proxyAuthorization = value; }
		internal int da() { return proxySSL; }
		internal void aj(int value) { proxySSL = value; }

		internal ips62c51l ed() { return transport.ef(); }
		internal void b7(ips62c51l value) { transport.bd(value); }
		internal int ej() { return transport.el(); }
		internal void ax(int value) { transport.ca(value); }
		internal int en() { return transport.ep(); }
		internal void aw(int value) { transport.b9(value); }
		internal ips62c51l d3() { return transport.d5(); }
		internal void b5(ips62c51l value) { transport.bb(value); }
		internal ips62c51l em() { return transport.eo(); }
		internal void b4(ips62c51l value) { transport.ba(value); }
		internal ips62c51l d4() { return transport.d6(); }
		internal void b6(ips62c51l value) { transport.bc(value); }
		#endregion

		#region SSL settings (kept by the transport)
		internal byte[] d0() { return transport.d2(); }
		internal void ac(byte[] value) { transport.af(value); }
		internal void e4(byte[] value, int offset, int length) { transport.e5(value, offset, length); }
		internal byte[] d6() { return transport.d8(); }
		internal void aa(byte[] value) { transport.ad(value); }
		internal void e2(byte[] value, int offset, int length) { transport.e3(value, offset, length); }
		internal byte[] s() { return transport.ar(); }
		internal void r(byte[] value) { transport.aq(value); }
		internal void e3(byte[] value, int offset, int length) { transport.e4(value, offset, length); }
		internal int aa() { return transport.bf(); }
		internal void av(int value) { transport.b8(value); }
		internal ips62c51l ab() { return transport.bg(); }
		internal void b9(ips62c51l value) { transport.bf(value); }
		internal ips62c51l u() { return transport.at(); }
		internal void t(ips62c51l value) { transport.@as(value); }
		internal byte[] ec() { return transport.ee(); }
		internal ips62c51l d9() { return transport.eb(); }
		#endregion

		#region Results and state
		internal ips62c51l cw() { return statusLine; }
		internal byte[] de() { return transferredData; }
		internal ips62c51l dt() { return transferredHeaders; }
		internal bool cp() { return !busy; }
		internal bool eb() { return transport.ed(); }

		// Config: "name=value" sets and "name" reads a setting of the transport.
		internal ips62c51l cc(ips62c51l configuration) {
			ips62c51l result = transport.bj(new ips62c51as(configuration));
			if (result == null) throw new ips62c51f(0, ips62c51l.d("Unknown configuration setting: " + ips62c51l.l(configuration) + "."));
			return result;
		}
		#endregion

		#region Requests
		internal void bw(ips62c51l url) { Request("GET", url); }
		internal void bx(ips62c51l url) { Request("HEAD", url); }
		internal void b0(ips62c51l url) { Request("POST", url); }
		internal void ba(ips62c51l url) { Request("PUT", url); }

		// Interrupt: the request in progress ends with error 301 and the connection is closed.
		internal void cs() {
			if (busy) transport.ax();
		}

		internal void ep() {
			transport.eu();
		}

		// Connected: connects to the server of the URL, or disconnects.
		internal void e(bool value) {
			if (value) {
				transport.b6(Secure() ? 1 : 3);
				transport.a9(urlServer);
				transport.cb(urlPort);
			}
			transport.e(value);
		}

		private bool Secure() {
			return string.Equals(ips62c51l.l(urlScheme), "https", StringComparison.OrdinalIgnoreCase);
		}

		// Sends the request to the server (or the proxy) and waits, within Timeout, until the
		// response has come in; the connection is closed after each response. A Digest challenge
		// is answered once, and a redirect is followed when FollowRedirects and the Redirect
		// event accept it.
		private void Request(string method, ips62c51l url) {
			if (busy) throw new HttpException(143);
			if (url != null && url.p() > 0) bc(url);
			if (httpMethod.p() > 0) method = ips62c51l.l(httpMethod);
			byte[] body = attachedFile.p() > 0 ? System.IO.File.ReadAllBytes(ips62c51l.l(attachedFile)) : postData;
			busy = true;
			j2cs.ips62c51d.d(((ips62c51an)transport).s);
			firewall = Tuple.Create(transport.ep(), transport.ef(), transport.el(), transport.d5(), transport.eo());
			try {
				transport.cx();
				string digest = null;
				while (true) {
					Exchange(method, body, digest);
					if (statusCode == 401 && authScheme == 1 && digest == null && challenge != null && user.p() > 0 && authorization.p() == 0) {
						digest = Digest(method, challenge, Guid.NewGuid().ToString("N").Substring(0, 16));
						continue;
					}
					if (statusCode / 100 == 3 && location != null) {
						string target = Resolve(location);
						bool[] accept = { followRedirects == 1 || followRedirects == 2 && target.StartsWith(ips62c51l.l(urlScheme) + "://", StringComparison.OrdinalIgnoreCase) };
						events.g(ips62c51l.d(target), accept);
						if (accept[0]) {
							bc(ips62c51l.d(target));
							if ((statusCode == 302 || statusCode == 303) && method == "POST") {
								method = "GET";
								body = ips62c51an.b;
							}
							digest = null;
							continue;
						}
					}
					break;
				}
				if (statusCode >= 400) throw new HttpException(statusCode, ips62c51l.d(statusDescription));
				if (range.p() > 0 && statusCode == 200) throw new HttpException(155);
			} catch (Exception) {
				try { transport.e1(false, false); } catch (ips62c51f) { }
				throw;
			} finally {
				CloseLocalFile();
				Firewall(firewall.Item1, firewall.Item2, firewall.Item3, firewall.Item4, firewall.Item5);
				busy = false;
				j2cs.ips62c51d.c(((ips62c51an)transport).s);
			}
		}

		private void Exchange(string method, byte[] body, string digest) {
			if (urlServer.p() == 0) throw new HttpException(152);
			string scheme = ips62c51l.l(urlScheme).ToLowerInvariant();
			if (scheme != "http" && scheme != "https") throw new HttpException(153);
			Start(method == "HEAD");
			// Through the proxy an https request (or any, with ProxySSL psTunnel) goes in a CONNECT
			// tunnel; otherwise the proxy gets the whole URL, over SSL with ProxySSL psAlways.
			bool tunnel = proxyServer.p() > 0 && (proxySSL == 3 || proxySSL == 0 && Secure());
			bool proxy = proxyServer.p() > 0 && !tunnel;
			transport.b6((proxy ? proxySSL == 1 : Secure()) ? 1 : 3);
			transport.a9(proxy ? proxyServer : urlServer);
			transport.cb(proxy ? proxyPort : urlPort);
			if (tunnel) Firewall(1, proxyServer, proxyPort, proxyUser, proxyPassword);
			else Firewall(firewall.Item1, firewall.Item2, firewall.Item3, firewall.Item4, firewall.Item5);
			transport.e(true);
			while (!transport.ed()) transport.er();
			transport.ck(RequestHead(method, proxy, body.Length, digest), 0);
			if (body.Length > 0) {
				events.h(0);
				transport.ck(body, 0);
				events.g(0, body.Length, body);
				events.g(0);
			}
			while (phase != Done) {
				if (closed) {
					if (phase != Body || contentLength >= 0 || chunked) throw new HttpException(151);
					Finish();
					break;
				}
				transport.er();
			}
			if (transport.ed()) transport.e(false);
		}

		// The firewall settings of the component, while a request may put a tunnel in their place.
		private Tuple<int, ips62c51l, int, ips62c51l, ips62c51l> firewall;

		private void Firewall(int type, ips62c51l host, int port, ips62c51l name, ips62c51l secret) {
			transport.b9(type);
			transport.bd(host);
			transport.ca(port);
			transport.bb(name);
			transport.ba(secret);
		}

		// The Location of a redirect as an absolute URL.
		private string Resolve(string target) {
			if (target.IndexOf("://", StringComparison.Ordinal) >= 0) return target;
			string url = ips62c51l.l(c0());
			string root = url.Substring(0, url.Length - urlPath.p());
			if (target.StartsWith("/")) return root + target;
			string path = ips62c51l.l(urlPath).Split('?')[0];
			return root + path.Substring(0, path.LastIndexOf('/') + 1) + target;
		}

		// The answer to a Digest challenge (RFC 2617): MD5 of user, realm and password, of method
		// and URI, and of both with the nonce (and, for qop auth, the count and a client nonce).
		private string Digest(string method, string digestChallenge, string cnonce) {
			System.Collections.Generic.Dictionary<string, string> parts = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (System.Text.RegularExpressions.Match part in System.Text.RegularExpressions.Regex.Matches(digestChallenge, "(\\w+)=(?:\"([^\"]*)\"|([^,\\s]*))")) {
				parts[part.Groups[1].Value] = part.Groups[2].Success ? part.Groups[2].Value : part.Groups[3].Value;
			}
			string realm, nonce, qop, opaque;
			parts.TryGetValue("realm", out realm);
			parts.TryGetValue("nonce", out nonce);
			parts.TryGetValue("qop", out qop);
			parts.TryGetValue("opaque", out opaque);
			string uri = urlPath.p() > 0 ? ips62c51l.l(urlPath) : "/";
			string ha1 = Md5(ips62c51l.l(user) + ":" + realm + ":" + ips62c51l.l(password));
			string ha2 = Md5(method + ":" + uri);
			bool auth = qop != null && Array.IndexOf(qop.Split(','), "auth") >= 0;
			string response = auth ? Md5(ha1 + ":" + nonce + ":00000001:" + cnonce + ":auth:" + ha2) : Md5(ha1 + ":" + nonce + ":" + ha2);
			return "Digest username=\"" + ips62c51l.l(user) + "\", realm=\"" + realm + "\", nonce=\"" + nonce + "\", uri=\"" + uri + "\", response=\"" + response + "\""
				+ (opaque != null ? ", opaque=\"" + opaque + "\"" : "") + (auth ? ", qop=auth, nc=00000001, cnonce=\"" + cnonce + "\"" : "");
		}

		private static string Md5(string text) {
			ips62c51a md5 = new ips62c51a();
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			md5.u();
			md5.bl(bytes, 0, bytes.Length);
			return BitConverter.ToString(md5.e()).Replace("-", "").ToLowerInvariant();
		}

		// user:password in base64, for Basic authorization.
		private static string Basic(ips62c51l name, ips62c51l secret) {
			ips62c51ci encoder = new ips62c51ci(null, new object());
			encoder.k = 1;
			encoder.ab(ips62c51aj.t(ips62c51l.k(ips62c51l.k(name, ips62c51l.d(":")), secret)));
			encoder.bn(4);
			return "Basic " + ips62c51l.l(ips62c51aj.d(encoder.cu()));
		}

		private byte[] RequestHead(string method, bool proxy, int bodyLength, string digest) {
			System.Text.StringBuilder head = new System.Text.StringBuilder();
			string port = urlPort == DefaultPort(ips62c51l.l(urlScheme)) ? "" : ":" + urlPort;
			head.Append(method).Append(' ').Append(proxy ? ips62c51l.l(c0()) : (urlPath.p() > 0 ? ips62c51l.l(urlPath) : "/")).Append(" HTTP/1.1\r\n");
			head.Append("Host: ").Append(ips62c51l.l(urlServer)).Append(port).Append("\r\n");
			Header(head, "Accept", accept);
			Header(head, "Authorization", authorization.p() > 0 ? authorization : digest != null ? ips62c51l.d(digest) : user.p() > 0 && authScheme == 0 ? ips62c51l.d(Basic(user, password)) : null);
			if (proxy) Header(head, "Proxy-Authorization", proxyAuthorization.p() > 0 ? proxyAuthorization : proxyUser.p() > 0 ? ips62c51l.d(Basic(proxyUser, proxyPassword)) : null);
			if (cookieNames.Count > 0) {
				string[] cookies = new string[cookieNames.Count];
				for (int i = 0; i < cookies.Length; i++) cookies[i] = ips62c51l.l((ips62c51l)cookieNames[i]) + "=" + ips62c51l.l((ips62c51l)cookieValues[i]);
				Header(head, "Cookie", ips62c51l.d(string.Join("; ", cookies)));
			}
			Header(head, "From", from);
			Header(head, "If-Modified-Since", ifModifiedSince);
			Header(head, "Pragma", pragma);
			if (range.p() > 0) Header(head, "Range", ips62c51l.d("bytes=" + ips62c51l.l(range)));
			Header(head, "Referer", referer);
			if (bodyLength > 0 || method == "POST" || method == "PUT") {
				Header(head, "Content-Type", contentType);
				head.Append("Content-Length: ").Append(bodyLength).Append("\r\n");
			}
			string other = ips62c51l.l(otherHeaders);
			if (other.Length > 0) head.Append(other.TrimEnd('\r', '\n')).Append("\r\n");
			head.Append("Connection: close\r\n\r\n");
			return System.Text.Encoding.UTF8.GetBytes(head.ToString());
		}

		private static void Header(System.Text.StringBuilder head, string name, ips62c51l value) {
			if (value != null && value.p() > 0) head.Append(name).Append(": ").Append(ips62c51l.l(value)).Append("\r\n");
		}
		#endregion

		#region Response
		private const int StatusLine = 0, Headers = 1, Body = 2, Done = 3;
		private int phase = Done;
		private bool headOnly, closed, chunked;
		private long contentLength, chunkLeft, received;
		private int statusCode;
		private string statusDescription, location, challenge;
		private readonly ips62c51b input = new ips62c51b();
		private readonly ips62c51b data = new ips62c51b();
		private System.Text.StringBuilder headers = new System.Text.StringBuilder();
		private System.IO.Stream localStream;

		private void Start(bool head) {
			headOnly = head;
			phase = StatusLine;
			closed = chunked = false;
			contentLength = -1;
			input.v();
			data.v();
			headers = new System.Text.StringBuilder();
			statusLine = transferredHeaders = ips62c51an.d;
			transferredData = ips62c51an.b;
			statusCode = 0;
			location = challenge = null;
		}

		// Reads what came in: the status line, the headers, then the body by its length, in
		// chunks, or up to the close.
		private void Parse() {
			while (phase != Done) {
				if (phase == StatusLine || phase == Headers || chunked && chunkLeft <= 0) {
					byte[] bytes = input.y();
					int end = ips62c51b.h(bytes, ips62c51an.j);
					if (end < 0) return;
					string line = System.Text.Encoding.UTF8.GetString(bytes, 0, end).TrimEnd('\r');
					Consume(end + 1);
					if (phase == Body) Chunk(line);
					else Line(line);
				} else {
					byte[] bytes = input.y();
					long wanted = chunked ? chunkLeft : contentLength >= 0 ? contentLength - received : bytes.Length;
					int count = (int)Math.Min(wanted, bytes.Length);
					if (count == 0 && wanted > 0) return;
					byte[] part = ips62c51aj.an(bytes, 0, count);
					Consume(count);
					if (count > 0) Received(part);
					if (chunked) {
						chunkLeft -= count;
						if (chunkLeft == 0) chunkLeft = -2;   // the CRLF after the chunk
					} else if (contentLength >= 0 && received == contentLength) {
						Finish();
					} else {
						return;
					}
				}
			}
		}

		// name=value; Expires=...; Domain=...; Path=...; Secure
		private void SetCookie(string cookie) {
			string[] parts = cookie.Split(';');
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
			events.g(ips62c51l.d((equals < 0 ? parts[0] : parts[0].Substring(0, equals)).Trim()), ips62c51l.d(equals < 0 ? "" : parts[0].Substring(equals + 1).Trim()),
				ips62c51l.d(expires), ips62c51l.d(domain), ips62c51l.d(path), secure);
		}

		private void Line(string line) {
			if (phase == StatusLine) {
				if (line.Length == 0) return;
				string[] parts = line.Split(new char[] { ' ' }, 3);
				if (parts.Length < 2 || !int.TryParse(parts[1], out statusCode)) throw new HttpException(151);
				statusDescription = parts.Length > 2 ? parts[2] : "";
				statusLine = ips62c51l.d(line);
				phase = Headers;
				events.h(ips62c51l.d(parts[0]), statusCode, ips62c51l.d(statusDescription));
				return;
			}
			if (line.Length > 0) {
				int colon = line.IndexOf(':');
				string field = colon < 0 ? line : line.Substring(0, colon).Trim();
				string value = colon < 0 ? "" : line.Substring(colon + 1).Trim();
				headers.Append(line).Append("\r\n");
				transferredHeaders = ips62c51l.d(headers.ToString());
				if (string.Equals(field, "Content-Length", StringComparison.OrdinalIgnoreCase)) long.TryParse(value, out contentLength);
				if (string.Equals(field, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && value.ToLowerInvariant().Contains("chunked")) chunked = true;
				if (string.Equals(field, "Location", StringComparison.OrdinalIgnoreCase)) location = value;
				if (string.Equals(field, "WWW-Authenticate", StringComparison.OrdinalIgnoreCase) && value.StartsWith("Digest", StringComparison.OrdinalIgnoreCase)) challenge = value;
				events.g(ips62c51l.d(field), ips62c51l.d(value));
				if (string.Equals(field, "Set-Cookie", StringComparison.OrdinalIgnoreCase)) SetCookie(value);
				return;
			}
			if (statusCode / 100 == 1) {
				phase = StatusLine;
				return;
			}
			phase = Body;
			received = 0;
			if (localFile.p() > 0) localStream = System.IO.File.Create(ips62c51l.l(localFile));
			events.h(1);
			if (headOnly || statusCode == 204 || statusCode == 304) {
				Finish();
			} else if (chunked) {
				chunkLeft = 0;
			} else if (contentLength == 0) {
				Finish();
			}
		}

		// A chunk size line (or, after the last chunk, a trailer line).
		private void Chunk(string line) {
			if (chunkLeft == -2) {
				chunkLeft = 0;
				return;
			}
			if (chunkLeft == -1) {
				if (line.Length == 0) Finish();
				return;
			}
			int semicolon = line.IndexOf(';');
			long size;
			if (!long.TryParse(semicolon < 0 ? line.Trim() : line.Substring(0, semicolon).Trim(), System.Globalization.NumberStyles.HexNumber, null, out size)) throw new HttpException(151);
			chunkLeft = size == 0 ? -1 : size;
		}

		private void Received(byte[] part) {
			received += part.Length;
			if (localStream != null) localStream.Write(part, 0, part.Length);
			else data.r(part);
			transferredData = data.y();
			events.g(1, received, part);
		}

		private void Finish() {
			phase = Done;
			CloseLocalFile();
			events.g(1);
		}

		private void CloseLocalFile() {
			if (localStream != null) {
				localStream.Close();
				localStream = null;
			}
		}

		private void Consume(int count) {
			byte[] rest = input.b(count, input.u());
			input.p(rest);
		}
		#endregion

		#region Transport events
		void ips62c51a1.l(int statusCode, ips62c51l description) { Fire(() => events.g(statusCode, description)); }
		void ips62c51a1.l(ips62c51l connectionEvent, int statusCode, ips62c51l description) { Fire(() => events.g(connectionEvent, statusCode, description)); }

		void ips62c51a1.l(byte[] text, bool endOfLine) {
			input.r(text);
			Fire(Parse);
		}

		void ips62c51a1.m(int statusCode, ips62c51l description) {
			closed = true;
			Fire(() => events.h(statusCode, description));
		}

		void ips62c51a1.n(int errorCode, ips62c51l description) { Fire(() => events.i(errorCode, description)); }
		void ips62c51a1.l() { }
		void ips62c51ai.a5(ips62c51l message) { Fire(() => sslEvents.a5(message)); }
		void ips62c51ai.a6(byte[] certEncoded, ips62c51l certSubject, ips62c51l certIssuer, ips62c51l status, bool[] accept) { Fire(() => sslEvents.a6(certEncoded, certSubject, certIssuer, status, accept)); }

		// Runs an event or a step of the response on the transport's thread; an error there is
		// kept for the request that waits for it.
		private void Fire(Action action) {
			try {
				action();
			} catch (ips62c51f e) {
				transport.s(e);
			} catch (Exception e) {
				transport.s(new ips62c51f(e));
			}
		}
		#endregion

	}
}
