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

		public void Dispose() {
		}

		// True when an error thrown by an event handler is to be ignored.
		internal bool eu() {
			return false;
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

		#region Requests (the issue "Https over plain HTTP")
		internal void bw(ips62c51l url) { throw new NotImplementedException(); }
		internal void bx(ips62c51l url) { throw new NotImplementedException(); }
		internal void b0(ips62c51l url) { throw new NotImplementedException(); }
		internal void ba(ips62c51l url) { throw new NotImplementedException(); }
		internal void cs() { throw new NotImplementedException(); }
		internal void ep() { throw new NotImplementedException(); }
		internal void e(bool value) { throw new NotImplementedException(); }

		void ips62c51a1.l(int statusCode, ips62c51l description) { throw new NotImplementedException(); }
		void ips62c51a1.l(ips62c51l connectionEvent, int statusCode, ips62c51l description) { throw new NotImplementedException(); }
		void ips62c51a1.l(byte[] text, bool endOfLine) { throw new NotImplementedException(); }
		void ips62c51a1.m(int statusCode, ips62c51l description) { throw new NotImplementedException(); }
		void ips62c51a1.n(int errorCode, ips62c51l description) { throw new NotImplementedException(); }
		void ips62c51a1.l() { throw new NotImplementedException(); }
		void ips62c51ai.a5(ips62c51l message) { throw new NotImplementedException(); }
		void ips62c51ai.a6(byte[] certEncoded, ips62c51l certSubject, ips62c51l certIssuer, ips62c51l status, bool[] accept) { throw new NotImplementedException(); }
		#endregion
	}
}
