/*
 * HttpsEngine driven directly with an EventSink against the local HttpServer, FirewallServer and
 * TlsServer. The tests cover plain requests and their events, request methods and headers, body
 * framings, error codes, firewalls and proxies, cookies, redirects, authentication, and server and
 * client certificates. Each test starts its servers in using blocks so they stop at its end,
 * builds an engine through EventSink.Engine and makes a request. It then compares what the server
 * recorded (Requests or Asked) with what the engine reports: status line, headers, data, events or
 * the code of the exception thrown.
 */
using System;
using System.IO;
using System.Linq;
using nsoftware.core;
using nsoftware.core.j2cs;
using Xunit;

// Https over plain HTTP: the engine behind the licence check against servers on 127.0.0.1.
public class HttpTests
{
    /// <summary>
    /// L and S convert between System.String and JString; null maps to null both ways.
    /// </summary>
    static JString L(string s) => JString.ValueOf(s);
    static string S(JString s) => JString.ToString(s);

    /// <summary>
    /// One GET gives, in order: connection status, Connected with code 0, the status line, one
    /// Header event for each header, a Transfer of the 5 body bytes framed by StartTransfer and
    /// EndTransfer with direction 1, then Disconnected.
    /// </summary>
    [Fact]
    public void GetReturnsStatusHeadersDataAndEventsInOrder()
    {
        using (HttpServer server = new HttpServer(request => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nX-Test: yes", "hello")))
        {
            EventSink sink = new EventSink();
            HttpsEngine engine = sink.Engine();
            engine.Get(L(server.Url + "/page?x=1"));
            Assert.Equal("HTTP/1.1 200 OK", S(engine.GetStatusLine()));
            // The transferred headers exclude the status line, and each one ends with CRLF.
            Assert.Equal("Content-Length: 5\r\nX-Test: yes\r\n", S(engine.GetTransferredHeaders()));
            Assert.Equal("hello", System.Text.Encoding.UTF8.GetString(engine.GetTransferredData()));
            // The request line keeps the query of the URL, and the Host header carries the port.
            Assert.StartsWith("GET /page?x=1 HTTP/1.1\r\nHost: 127.0.0.1:" + server.Port + "\r\n", server.Requests[0]);
            Assert.Equal(new[] { "ConnectionStatus Plain connection status", "Connected 0", "Status HTTP/1.1 200 OK", "Header Content-Length: 5", "Header X-Test: yes",
                "StartTransfer 1", "Transfer 1 5", "EndTransfer 1", "Disconnected 0" }, sink.Events);
        }
    }
}

public class HttpRequestTests
{
    static JString L(string s) => JString.ValueOf(s);
    static string S(JString s) => JString.ToString(s);
    /// <summary>
    /// The transferred data decoded as UTF-8.
    /// </summary>
    static string Data(HttpsEngine engine) => System.Text.Encoding.UTF8.GetString(engine.GetTransferredData());

    // Answers each request with its own method, path, headers and body as the page.
    static HttpServer Echo()
    {
        // The length is the UTF-8 byte count of the request text, which is also the body, so Data
        // returns the request exactly as the server read it.
        return new HttpServer(request => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: " + System.Text.Encoding.UTF8.GetByteCount(request), request));
    }

    [Fact]
    public void HeadPostPutAndHttpMethodSendTheirRequests()
    {
        using (HttpServer server = Echo())
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.Head(L(server.Url + "/"));
            Assert.StartsWith("HEAD / HTTP/1.1", server.Requests[0]);
            Assert.Equal("", Data(engine));        // a HEAD reply has no body, whatever its length says

            // With "a=1&b=2" as post data, the echoed request carries the content type and
            // Content-Length 7 and ends with the data after the blank line.
            engine.SetPostData(System.Text.Encoding.UTF8.GetBytes("a=1&b=2"));
            engine.SetContentType(L("application/x-www-form-urlencoded"));
            engine.Post(L(server.Url + "/form"));
            Assert.StartsWith("POST /form HTTP/1.1", Data(engine));
            Assert.Contains("Content-Type: application/x-www-form-urlencoded\r\nContent-Length: 7\r\n", Data(engine));
            Assert.EndsWith("\r\n\r\na=1&b=2", Data(engine));

            // PUT sends the attached file's content as the body.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "file body");
            engine.SetAttachedFile(L(file));
            engine.Put(L(server.Url + "/upload"));
            Assert.StartsWith("PUT /upload HTTP/1.1", Data(engine));
            Assert.EndsWith("\r\n\r\nfile body", Data(engine));

            // SetHTTPMethod overrides the method of Get, so the request line starts with DELETE.
            engine.SetHTTPMethod(L("DELETE"));
            engine.Get(L(server.Url + "/item"));
            Assert.StartsWith("DELETE /item HTTP/1.1", Data(engine));
        }
    }

    [Fact]
    public void RequestHeadersGoOutAndResetHeadersClearsThem()
    {
        using (HttpServer server = Echo())
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.SetAccept(L("text/html"));
            engine.SetAuthorization(L("Bearer token"));
            engine.SetFrom(L("me@example.test"));
            engine.SetIfModifiedSince(L("Sat, 29 Oct 1994 19:43:31 GMT"));
            engine.SetPragma(L("no-cache"));
            engine.SetReferer(L("http://referer.test/"));
            engine.SetOtherHeaders(L("X-One: 1\r\nX-Two: 2"));
            engine.Get(L(server.Url));
            // The set headers go out in this fixed order, each ended by CRLF, with OtherHeaders
            // after them.
            Assert.Contains("Accept: text/html\r\nAuthorization: Bearer token\r\nFrom: me@example.test\r\nIf-Modified-Since: Sat, 29 Oct 1994 19:43:31 GMT\r\nPragma: no-cache\r\nReferer: http://referer.test/\r\nX-One: 1\r\nX-Two: 2\r\n", Data(engine));

            engine.ResetHeaders();
            string file = Path.GetTempFileName();
            engine.SetLocalFile(L(file));
            engine.Get(L(server.Url));
            // After ResetHeaders the echoed request, now written to the local file, carries no
            // Accept header.
            Assert.DoesNotContain("Accept:", File.ReadAllText(file));
            Assert.Equal("", Data(engine));       // the page went to LocalFile
        }
    }

    [Fact]
    public void ChunkedBodiesAndBodiesUpToTheCloseAreRead()
    {
        // The chunk sizes are hexadecimal (5 and 7); the ";x=y" extension and the trailer after
        // the zero chunk are not part of the data.
        using (HttpServer chunked = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked", "5;x=y\r\nhello\r\n7\r\n, world\r\n0\r\nTrailer: t\r\n\r\n")))
        using (HttpServer toClose = new HttpServer(r => HttpServer.Response("HTTP/1.0 200 OK", "up to the close")))
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.Get(L(chunked.Url));
            Assert.Equal("hello, world", Data(engine));
            engine.Get(L(toClose.Url));
            Assert.Equal("up to the close", Data(engine));
        }
    }

    [Fact]
    public void ErrorsOfTheRequest()
    {
        using (HttpServer missing = new HttpServer(r => HttpServer.Response("HTTP/1.1 404 Not Found\r\nContent-Length: 4", "gone")))
        using (HttpServer whole = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 3", "all")))
        using (HttpServer silent = new HttpServer(r => null))
        {
            HttpsEngine engine = new EventSink().Engine();
            // A 404 throws HttpException with the status code and reason phrase, yet the error
            // page still reaches the transferred data.
            HttpException notFound = Assert.Throws<HttpException>(() => engine.Get(L(missing.Url)));
            Assert.Equal(404, notFound.GetCode());
            Assert.Equal("Not Found", S(notFound.GetMessage()));
            Assert.Equal("gone", Data(engine));

            engine.SetRange(L("0-1"));
            Assert.Equal(155, Assert.Throws<HttpException>(() => engine.Get(L(whole.Url))).GetCode());   // a range the server did not honour
            // An empty Range clears the setting, so the later requests carry no range.
            engine.SetRange(L(""));

            // An ftp URL gives code 153 and an empty URL gives 152.
            Assert.Equal(153, Assert.Throws<HttpException>(() => engine.Get(L("ftp://127.0.0.1/"))).GetCode());
            Assert.Equal(152, Assert.Throws<HttpException>(() => new EventSink().Engine().Get(L(""))).GetCode());

            EventSink refused = new EventSink();     // a socket error keeps its number (10061 refused)
            Assert.Equal(10061, Assert.ThrowsAny<CoreException>(() => refused.Engine().Get(L("http://127.0.0.1:1/"))).GetCode());
            // The Connected event carries the socket error code as well.
            Assert.Contains("Connected 10061", refused.Events);

            engine.SetTimeout(1);
            // The silent server holds the connection for 3 seconds, longer than the 1-second
            // timeout, which gives code 201.
            Assert.Equal(201, Assert.ThrowsAny<CoreException>(() => engine.Get(L(silent.Url))).GetCode());

            engine.SetTimeout(60);
            // Interrupt from a second thread after 300 ms ends the waiting Get with code 301 and
            // leaves the engine idle.
            new System.Threading.Thread(() => { System.Threading.Thread.Sleep(300); engine.Interrupt(); }).Start();
            Assert.Equal(301, Assert.ThrowsAny<CoreException>(() => engine.Get(L(silent.Url))).GetCode());   // Interrupt
            Assert.True(engine.GetIdle());
        }
    }

    // An engine set to go through the firewall, as user "user" with password "pass".
    static HttpsEngine Through(int type, FirewallServer firewall)
    {
        HttpsEngine engine = new EventSink().Engine();
        engine.SetFirewallType(type);
        engine.SetFirewallHost(L("127.0.0.1"));
        engine.SetFirewallPort(firewall.Port);
        engine.SetFirewallUser(L("user"));
        engine.SetFirewallPassword(L("pass"));
        return engine;
    }

    /// <summary>
    /// Firewall type 1 is a tunnel, 2 SOCKS4 and 3 SOCKS5; {0} in the expected text is the target
    /// port. The tunnel request carries a Basic Proxy-authorization built from the user and
    /// password that Through sets, while SOCKS4 sends only the user.
    /// </summary>
    [Theory]
    [InlineData(1, "tunnel", "CONNECT 127.0.0.1:{0} HTTP/1.0\r\nProxy-authorization: basic dXNlcjpwYXNz\r\n\r\n")]
    [InlineData(2, "socks4", "1 {0} 127.0.0.1 user")]
    [InlineData(3, "socks5", "127.0.0.1:{0}")]
    [InlineData(3, "socks5 password", "user:pass 127.0.0.1:{0}")]
    public void GetThroughAFirewall(int type, string kind, string asked)
    {
        using (HttpServer server = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 2", "ok")))
        using (FirewallServer firewall = new FirewallServer(kind, server.Port))
        {
            HttpsEngine engine = Through(type, firewall);
            engine.Get(L(server.Url + "/"));
            Assert.Equal("ok", Data(engine));
            Assert.Equal(string.Format(asked, server.Port), firewall.Asked);
        }
    }

    [Fact]
    public void Socks4FallsBackTo4aForANameItCannotResolve()
    {
        using (HttpServer server = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 2", "ok")))
        using (FirewallServer firewall = new FirewallServer("socks4", server.Port))
        {
            HttpsEngine engine = Through(4, firewall);
            engine.Get(L("http://name.invalid:" + server.Port + "/"));
            Assert.Equal("ok", Data(engine));
            Assert.Equal("1 " + server.Port + " 0.0.0.1 user name.invalid", firewall.Asked);
        }
    }

    [Theory]
    [InlineData(1, "tunnel", "Firewall error. HTTP/1.0 407 Proxy Authentication Required.")]
    [InlineData(1, "tunnel 502", "Firewall error. HTTP/1.0 502 Bad Gateway.")]
    [InlineData(2, "socks4", "Firewall error. 91: ")]
    [InlineData(3, "socks5 password", "Firewall error. User user not accepted.")]
    public void AFirewallRefusalIsError118(int type, string kind, string message)
    {
        // The target port 0 is never used, because a refusing firewall closes without relaying.
        using (FirewallServer firewall = new FirewallServer(kind, 0, refuse: true))
        {
            HttpsEngine engine = Through(type, firewall);
            CoreException error = Assert.ThrowsAny<CoreException>(() => engine.Get(L("http://127.0.0.1:1/")));
            // Each kind of refusal gives code 118, with a message that names the firewall's
            // answer: the tunnel's status line, SOCKS4 reply code 91 or the refused SOCKS5 user.
            Assert.Equal(118, error.GetCode());
            Assert.StartsWith(message, S(error.GetMessage()));
        }
    }
}

public class HttpSessionTests
{
    static JString L(string s) => JString.ValueOf(s);
    static string S(JString s) => JString.ToString(s);
    static string Data(HttpsEngine engine) => System.Text.Encoding.UTF8.GetString(engine.GetTransferredData());
    /// <summary>
    /// The value after "name: " on the first header line with that name; null when there is none.
    /// </summary>
    static string Header(string request, string name) => request.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);
    /// <summary>
    /// MD5 as lowercase hex with no separators, the form a Digest answer uses.
    /// </summary>
    static string Md5(string text) => BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();

    [Fact]
    public void CookiesGoOutAndSetCookieReportsTheirParts()
    {
        using (HttpServer server = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nSet-Cookie: session=abc; Expires=Wed, 21 Oct 2037 07:28:00 GMT; Domain=example.test; Path=/app; Secure; HttpOnly\r\nContent-Length: 0", "")))
        {
            EventSink sink = new EventSink();
            HttpsEngine engine = sink.Engine();
            engine.AddCookie(L("a"), L("1"));
            engine.AddCookie(L("b"), L("2"));
            // Cookie indexes start at 0, so index 1 changes the value of "b" and the Cookie header
            // becomes "a=1; b=3".
            engine.SetCookieValue(1, L("3"));
            engine.Get(L(server.Url));
            Assert.Equal("a=1; b=3", Header(server.Requests[0], "Cookie"));
            // The event carries the Set-Cookie's expiry, domain, path and Secure flag; HttpOnly is
            // not among its parts.
            Assert.Contains("SetCookie session=abc;Wed, 21 Oct 2037 07:28:00 GMT;example.test;/app;True", sink.Events);

            // An index out of range, here -1, throws code 156.
            Assert.Equal(156, Assert.Throws<HttpException>(() => engine.SetCookieName(-1, L("x"))).GetCode());
        }
    }

    // /a redirects to /b (302), /b to /c (303), /c answers; /other redirects to an https URL, and
    // /dir/go?to=page&back=/x to the relative "page".
    static HttpServer Redirects()
    {
        return new HttpServer(r =>
        {
            // The path is the second word of the request line.
            string path = r.Split(' ')[1];
            if (path == "/a") return HttpServer.Response("HTTP/1.1 302 Found\r\nLocation: /b\r\nContent-Length: 5", "moved");
            if (path == "/b") return HttpServer.Response("HTTP/1.1 303 See Other\r\nLocation: c\r\nContent-Length: 0", "");
            if (path == "/dir/go?to=page&back=/x") return HttpServer.Response("HTTP/1.1 302 Found\r\nLocation: page\r\nContent-Length: 0", "");
            if (path == "/other") return HttpServer.Response("HTTP/1.1 301 Moved\r\nLocation: https://127.0.0.1:1/\r\nContent-Length: 0", "");
            // Any other path answers with the request's method as the page, so Data shows which
            // method reached the last hop.
            return HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: " + r.Split(' ')[0].Length, r.Split(' ')[0]);
        });
    }

    [Fact]
    public void RedirectsAreFollowedAsFollowRedirectsAndTheHandlerSay()
    {
        using (HttpServer server = Redirects())
        {
            EventSink sink = new EventSink();
            HttpsEngine engine = sink.Engine();
            engine.SetFollowRedirects(1);   // frAlways
            engine.SetPostData(System.Text.Encoding.UTF8.GetBytes("x=1"));
            engine.Post(L(server.Url + "/a"));
            Assert.Equal("GET", Data(engine));      // the POST became a GET after the 302
            Assert.Equal(server.Url + "/c", S(engine.GetURL()));
            // Each Redirect event gives the absolute URL, resolved against the current one: "/b"
            // from the host, then "c" from "/b" to "/c".
            Assert.Equal(new[] { "Redirect " + server.Url + "/b True", "Redirect " + server.Url + "/c True" }, sink.Events.Where(e => e.StartsWith("Redirect")));
            engine.Get(L(server.Url + "/dir/go?to=page&back=/x"));
            Assert.Equal(server.Url + "/dir/page", S(engine.GetURL()));   // relative to the path, not the query

            engine.SetFollowRedirects(0);   // frNever: the redirect ends the request
            engine.Get(L(server.Url + "/a"));
            // With frNever the engine keeps the 302 itself: its status line and its body "moved".
            Assert.Equal("HTTP/1.1 302 Found", S(engine.GetStatusLine()));
            Assert.Equal("moved", Data(engine));

            sink.RedirectAnswer = location => true;   // the handler overrides frNever
            engine.Get(L(server.Url + "/a"));
            Assert.Equal("GET", Data(engine));

            sink.RedirectAnswer = null;
            engine.SetFollowRedirects(2);   // frSameScheme: not to https
            engine.Get(L(server.Url + "/other"));
            Assert.Equal("HTTP/1.1 301 Moved", S(engine.GetStatusLine()));
            // The refused redirect still raises its event, with the accept flag False.
            Assert.Equal("Redirect https://127.0.0.1:1/ False", sink.Events.Last(e => e.StartsWith("Redirect")));
        }
    }

    // Answers 200 to a request whose Digest answer (RFC 2617, qop auth) is right for user "user"
    // with password "secret", and 401 with a challenge to any other.
    static HttpServer DigestServer()
    {
        return new HttpServer(r =>
        {
            string answer = Header(r, "Authorization");
            if (answer != null)
            {
                // Collects the key=value pairs of the Authorization header, quoted or not, into a
                // dictionary.
                var p = System.Text.RegularExpressions.Regex.Matches(answer, "(\\w+)=\"?([^\",]*)\"?").Cast<System.Text.RegularExpressions.Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                string ha1 = Md5("user:test realm:secret"), ha2 = Md5("GET:" + p["uri"]);
                // HA1 is MD5 of "user:realm:password" and HA2 of "method:uri", and the answer is
                // MD5 of HA1, nonce, nc, cnonce, "auth" and HA2 joined with colons; nonce and
                // opaque must come back unchanged.
                if (p["nonce"] == "n0nce" && p["opaque"] == "0paque" && p["response"] == Md5(ha1 + ":n0nce:" + p["nc"] + ":" + p["cnonce"] + ":auth:" + ha2))
                    return HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 2", "in");
            }
            return HttpServer.Response("HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Digest realm=\"test realm\", qop=\"auth\", nonce=\"n0nce\", opaque=\"0paque\"\r\nContent-Length: 0", "");
        });
    }

    [Theory]
    [InlineData("secret", 200)]
    [InlineData("wrong", 401)]
    public void DigestAuthenticationAnswersTheChallenge(string password, int status)
    {
        using (HttpServer server = DigestServer())
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.SetUser(L("user"));
            engine.SetPassword(L(password));
            engine.SetAuthScheme(1);   // authDigest
            if (status == 200) engine.Get(L(server.Url + "/private"));
            else Assert.Equal(401, Assert.Throws<HttpException>(() => engine.Get(L(server.Url + "/private"))).GetCode());
            Assert.Equal(status, int.Parse(S(engine.GetStatusLine()).Split(' ')[1]));
            // In both cases exactly two requests reach the server: the first without credentials
            // gets the challenge, and the second answers it.
            Assert.Equal(2, server.Requests.Count);
        }
    }

    [Fact]
    public void BasicAuthenticationAndAuthorizationByHand()
    {
        using (HttpServer server = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 0", "")))
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.SetUser(L("user"));
            engine.SetPassword(L("secret"));
            engine.Get(L(server.Url));
            // User and password give a Basic Authorization header by themselves, without
            // SetAuthScheme.
            Assert.Equal("Basic dXNlcjpzZWNyZXQ=", Header(server.Requests[0], "Authorization"));
            // An Authorization set by hand is sent as it stands in place of the Basic value.
            engine.SetAuthorization(L("Token t"));
            engine.Get(L(server.Url));
            Assert.Equal("Token t", Header(server.Requests[1], "Authorization"));
        }
    }

    [Fact]
    public void RequestsGoThroughTheProxyWithItsCredentials()
    {
        using (HttpServer proxy = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 2", "ok")))
        {
            HttpsEngine engine = new EventSink().Engine();
            engine.SetProxyServer(L("127.0.0.1"));
            engine.SetProxyPort(proxy.Port);
            engine.Get(L("http://target.test:8080/page"));
            // Through a proxy the request line carries the absolute URL, and Host names the
            // target, not the proxy.
            Assert.StartsWith("GET http://target.test:8080/page HTTP/1.1\r\nHost: target.test:8080\r\n", proxy.Requests[0]);
            // Without a proxy user no Proxy-Authorization header is sent.
            Assert.Null(Header(proxy.Requests[0], "Proxy-Authorization"));

            engine.SetProxyUser(L("puser"));
            engine.SetProxyPassword(L("ppass"));
            engine.Get(L("http://target.test/"));
            Assert.Equal("Basic cHVzZXI6cHBhc3M=", Header(proxy.Requests[1], "Proxy-Authorization"));
            // A Proxy-Authorization set by hand replaces the Basic value built from the proxy user
            // and password.
            engine.SetProxyAuthorization(L("Custom x"));
            engine.Get(L("http://target.test/"));
            Assert.Equal("Custom x", Header(proxy.Requests[2], "Proxy-Authorization"));
        }
    }
}

public class HttpsTests
{
    static JString L(string s) => JString.ValueOf(s);
    static string S(JString s) => JString.ToString(s);
    static string Data(HttpsEngine engine) => System.Text.Encoding.UTF8.GetString(engine.GetTransferredData());

    [Fact]
    public void GetOverSslOnceTheServerCertificateIsAccepted()
    {
        using (TlsServer server = new TlsServer())
        {
            // Answering true accepts the self-signed certificate, though its status still reports
            // an untrusted chain.
            EventSink sink = new EventSink { ServerAnswer = status => true };
            HttpsEngine engine = sink.Engine();
            engine.Get(L(server.Url));
            Assert.StartsWith("<HTML>", Data(engine));
            Assert.Contains("SSLServerAuthentication CN=localhost True", sink.Events);
            Assert.Contains(sink.Events, e => e.StartsWith("SSLStatus Connected with Tls"));
            // The server certificate comes back in DER form, equal to the decoded cert.pem.
            Assert.Equal(server.Certificate, engine.GetSSLServerCert());
            Assert.Equal("The certificate chain is not trusted.", S(engine.GetSSLServerCertStatus()));
        }
    }

    [Fact]
    public void AnUntrustedCertificateIsRefusedUnlessSslAcceptServerCertNamesIt()
    {
        using (TlsServer server = new TlsServer())
        {
            EventSink sink = new EventSink();
            HttpsEngine engine = sink.Engine();
            // With no handler answer the untrusted certificate is refused: the request throws, the
            // event shows False and the engine is not left connected.
            Assert.ThrowsAny<CoreException>(() => engine.Get(L(server.Url)));
            Assert.Contains("SSLServerAuthentication CN=localhost False", sink.Events);
            Assert.False(engine.GetConnected());

            // Naming the certificate in SSLAcceptServerCert, as DER here or as PEM text below,
            // accepts it without the handler.
            engine.SetSSLAcceptServerCert(server.Certificate);
            engine.Get(L(server.Url));
            Assert.StartsWith("<HTML>", Data(engine));

            engine.SetSSLAcceptServerCert(server.Bytes("cert.pem"));   // the PEM text, as the string form of the property carries it
            engine.Get(L(server.Url));
            Assert.StartsWith("<HTML>", Data(engine));
        }
    }

    [Fact]
    public void HttpsThroughAProxyGoesInATunnel()
    {
        using (TlsServer server = new TlsServer())
        using (FirewallServer proxy = new FirewallServer("tunnel", server.Port))
        {
            HttpsEngine engine = new EventSink { ServerAnswer = status => true }.Engine();
            engine.SetProxyServer(L("127.0.0.1"));
            engine.SetProxyPort(proxy.Port);
            // An https request through a proxy is sent in a CONNECT tunnel that names the URL's
            // host "localhost" and port.
            engine.Get(L(server.Url));
            Assert.StartsWith("<HTML>", Data(engine));
            Assert.StartsWith("CONNECT localhost:" + server.Port + " HTTP/1.0\r\n", proxy.Asked);
            // The tunnel is set up through the firewall settings for this request, and afterwards
            // the firewall type reads 0 again.
            Assert.Equal(0, engine.GetFirewallType());   // the component's own firewall setting is back
        }
    }
}

public class ClientCertificateTests
{
    static JString L(string s) => JString.ValueOf(s);
    static string S(JString s) => JString.ToString(s);

    // An engine whose certificate store is the client's PEM key (key, then certificate).
    static HttpsEngine PemKey(TlsServer server, string password)
    {
        HttpsEngine engine = new EventSink { ServerAnswer = status => true }.Engine();
        engine.SetSSLCertStoreType(4);   // sstPEMKey
        // The store holds the encrypted key followed by the certificate, in one byte array.
        engine.SetSSLCertStore(server.Bytes("client-key.pem").Concat(server.Bytes("client.pem")).ToArray());
        engine.SetSSLCertStorePassword(L(password));
        return engine;
    }

    [Fact]
    public void TheServerSeesTheCertificateChosenFromThePemKeyStore()
    {
        // -Verify 1 makes s_server ask for a client certificate, and -CAfile client.pem lets it
        // verify the self-signed one; the -www page then lists the subject it received.
        using (TlsServer server = new TlsServer("-Verify 1 -CAfile client.pem"))
        {
            HttpsEngine engine = PemKey(server, "secret");
            // The subject set selects the certificate; reading it back gives the certificate's
            // full subject.
            engine.SetSSLCertSubject(L("CN=client"));
            Assert.Equal("CN=client, O=Tests", S(engine.GetSSLCertSubject()));
            Assert.Equal(server.Der("client.pem"), engine.GetSSLCertEncoded());
            engine.Get(L(server.Url));
            Assert.Contains("Subject: CN=client, O=Tests", System.Text.Encoding.UTF8.GetString(engine.GetTransferredData()));
        }
    }

    [Fact]
    public void PemKeyStoreErrors()
    {
        using (TlsServer server = new TlsServer("-CAfile client.pem"))
        {
            // A wrong store password gives code 10280, and a subject that no certificate has gives
            // CertificateError.
            CoreException wrong = Assert.ThrowsAny<CoreException>(() => PemKey(server, "wrong").SetSSLCertSubject(L("CN=client")));
            Assert.Equal(10280, wrong.GetCode());
            CertificateError missing = Assert.Throws<CertificateError>(() => PemKey(server, "secret").SetSSLCertSubject(L("CN=nobody")));
            Assert.Equal("The certificate could not be found.", S(missing.GetMessage()));
        }
    }

    [Theory]
    [InlineData(2)]   // sstPFXFile
    [InlineData(3)]   // sstPFXBlob
    public void PfxStoresGiveTheirCertificate(int type)
    {
        using (TlsServer server = new TlsServer("-CAfile client.pem"))
        {
            // Packs the client's key and certificate into a PFX protected by the password "pfx".
            server.Run("pkcs12 -export -in client.pem -inkey client-key.pem -passin pass:secret -passout pass:pfx -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -out client.pfx");
            HttpsEngine engine = new EventSink().Engine();
            engine.SetSSLCertStoreType(type);
            // For type 2 the store is the path of the PFX file as UTF-8 bytes; for type 3 it is
            // the file's own bytes.
            engine.SetSSLCertStore(type == 2 ? System.Text.Encoding.UTF8.GetBytes(Path.Combine(server.Directory, "client.pfx")) : server.Bytes("client.pfx"));
            engine.SetSSLCertStorePassword(L("pfx"));
            // The short value "client" is enough to find the certificate whose full subject is
            // "CN=client, O=Tests".
            engine.SetSSLCertSubject(L("client"));
            Assert.Equal("CN=client, O=Tests", S(engine.GetSSLCertSubject()));
        }
    }

    [Fact]
    public void SslCertSubjectIsReadFromSslCertEncoded()
    {
        using (TlsServer server = new TlsServer("-CAfile client.pem"))
        {
            HttpsEngine engine = new EventSink().Engine();
            // Given PEM bytes, the subject is read from the certificate, and SSLCertEncoded reads
            // back as the DER form.
            engine.SetSSLCertEncoded(server.Bytes("client.pem"));
            Assert.Equal("CN=client, O=Tests", S(engine.GetSSLCertSubject()));
            Assert.Equal(server.Der("client.pem"), engine.GetSSLCertEncoded());
        }
    }
}
