using System;
using System.IO;
using System.Linq;
using nsoftware.core;
using nsoftware.core.j2cs;
using Xunit;

// Https over plain HTTP: the engine behind the licence check against servers on 127.0.0.1.
public class HttpTests
{
    static ips62c51l L(string s) => ips62c51l.d(s);
    static string S(ips62c51l s) => ips62c51l.l(s);

    [Fact]
    public void GetReturnsStatusHeadersDataAndEventsInOrder()
    {
        using (HttpServer server = new HttpServer(request => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nX-Test: yes", "hello")))
        {
            EventSink sink = new EventSink();
            ips62c18a9 engine = sink.Engine();
            engine.bw(L(server.Url + "/page?x=1"));
            Assert.Equal("HTTP/1.1 200 OK", S(engine.cw()));
            Assert.Equal("Content-Length: 5\r\nX-Test: yes\r\n", S(engine.dt()));
            Assert.Equal("hello", System.Text.Encoding.UTF8.GetString(engine.de()));
            Assert.StartsWith("GET /page?x=1 HTTP/1.1\r\nHost: 127.0.0.1:" + server.Port + "\r\n", server.Requests[0]);
            Assert.Equal(new[] { "ConnectionStatus Plain connection status", "Connected 0", "Status HTTP/1.1 200 OK", "Header Content-Length: 5", "Header X-Test: yes",
                "StartTransfer 1", "Transfer 1 5", "EndTransfer 1", "Disconnected 0" }, sink.Events);
        }
    }
}

public class HttpRequestTests
{
    static ips62c51l L(string s) => ips62c51l.d(s);
    static string S(ips62c51l s) => ips62c51l.l(s);
    static string Data(ips62c18a9 engine) => System.Text.Encoding.UTF8.GetString(engine.de());

    // Answers each request with its own method, path, headers and body as the page.
    static HttpServer Echo()
    {
        return new HttpServer(request => HttpServer.Response("HTTP/1.1 200 OK\r\nContent-Length: " + System.Text.Encoding.UTF8.GetByteCount(request), request));
    }

    [Fact]
    public void HeadPostPutAndHttpMethodSendTheirRequests()
    {
        using (HttpServer server = Echo())
        {
            ips62c18a9 engine = new EventSink().Engine();
            engine.bx(L(server.Url + "/"));
            Assert.StartsWith("HEAD / HTTP/1.1", server.Requests[0]);
            Assert.Equal("", Data(engine));        // a HEAD reply has no body, whatever its length says

            engine.y(System.Text.Encoding.UTF8.GetBytes("a=1&b=2"));
            engine.bh(L("application/x-www-form-urlencoded"));
            engine.b0(L(server.Url + "/form"));
            Assert.StartsWith("POST /form HTTP/1.1", Data(engine));
            Assert.Contains("Content-Type: application/x-www-form-urlencoded\r\nContent-Length: 7\r\n", Data(engine));
            Assert.EndsWith("\r\n\r\na=1&b=2", Data(engine));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, "file body");
            engine.b2(L(file));
            engine.ba(L(server.Url + "/upload"));
            Assert.StartsWith("PUT /upload HTTP/1.1", Data(engine));
            Assert.EndsWith("\r\n\r\nfile body", Data(engine));

            engine.bj(L("DELETE"));
            engine.bw(L(server.Url + "/item"));
            Assert.StartsWith("DELETE /item HTTP/1.1", Data(engine));
        }
    }

    [Fact]
    public void RequestHeadersGoOutAndResetHeadersClearsThem()
    {
        using (HttpServer server = Echo())
        {
            ips62c18a9 engine = new EventSink().Engine();
            engine.be(L("text/html"));
            engine.bv(L("Bearer token"));
            engine.a8(L("me@example.test"));
            engine.bd(L("Sat, 29 Oct 1994 19:43:31 GMT"));
            engine.bp(L("no-cache"));
            engine.bt(L("http://referer.test/"));
            engine.bq(L("X-One: 1\r\nX-Two: 2"));
            engine.bw(L(server.Url));
            Assert.Contains("Accept: text/html\r\nAuthorization: Bearer token\r\nFrom: me@example.test\r\nIf-Modified-Since: Sat, 29 Oct 1994 19:43:31 GMT\r\nPragma: no-cache\r\nReferer: http://referer.test/\r\nX-One: 1\r\nX-Two: 2\r\n", Data(engine));

            engine.cq();
            string file = Path.GetTempFileName();
            engine.b1(L(file));
            engine.bw(L(server.Url));
            Assert.DoesNotContain("Accept:", File.ReadAllText(file));
            Assert.Equal("", Data(engine));       // the page went to LocalFile
        }
    }

    [Fact]
    public void ChunkedBodiesAndBodiesUpToTheCloseAreRead()
    {
        using (HttpServer chunked = new HttpServer(r => HttpServer.Response("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked", "5;x=y\r\nhello\r\n7\r\n, world\r\n0\r\nTrailer: t\r\n\r\n")))
        using (HttpServer toClose = new HttpServer(r => HttpServer.Response("HTTP/1.0 200 OK", "up to the close")))
        {
            ips62c18a9 engine = new EventSink().Engine();
            engine.bw(L(chunked.Url));
            Assert.Equal("hello, world", Data(engine));
            engine.bw(L(toClose.Url));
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
            ips62c18a9 engine = new EventSink().Engine();
            HttpException notFound = Assert.Throws<HttpException>(() => engine.bw(L(missing.Url)));
            Assert.Equal(404, notFound.b());
            Assert.Equal("Not Found", S(notFound.a9()));
            Assert.Equal("gone", Data(engine));

            engine.bz(L("0-1"));
            Assert.Equal(155, Assert.Throws<HttpException>(() => engine.bw(L(whole.Url))).b());   // a range the server did not honour
            engine.bz(L(""));

            Assert.Equal(153, Assert.Throws<HttpException>(() => engine.bw(L("ftp://127.0.0.1/"))).b());
            Assert.Equal(152, Assert.Throws<HttpException>(() => new EventSink().Engine().bw(L(""))).b());

            engine.ak(1);
            Assert.Equal(201, Assert.ThrowsAny<ips62c51f>(() => engine.bw(L(silent.Url))).b());

            engine.ak(60);
            new System.Threading.Thread(() => { System.Threading.Thread.Sleep(300); engine.cs(); }).Start();
            Assert.Equal(301, Assert.ThrowsAny<ips62c51f>(() => engine.bw(L(silent.Url))).b());   // Interrupt
            Assert.True(engine.cp());
        }
    }

    // An engine set to go through the firewall, as user "user" with password "pass".
    static ips62c18a9 Through(int type, FirewallServer firewall)
    {
        ips62c18a9 engine = new EventSink().Engine();
        engine.aw(type);
        engine.b7(L("127.0.0.1"));
        engine.ax(firewall.Port);
        engine.b5(L("user"));
        engine.b4(L("pass"));
        return engine;
    }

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
            ips62c18a9 engine = Through(type, firewall);
            engine.bw(L(server.Url + "/"));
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
            ips62c18a9 engine = Through(4, firewall);
            engine.bw(L("http://name.invalid:" + server.Port + "/"));
            Assert.Equal("ok", Data(engine));
            Assert.Equal("1 " + server.Port + " 0.0.0.1 user name.invalid", firewall.Asked);
        }
    }

    [Theory]
    [InlineData(1, "tunnel", "Firewall error. HTTP/1.0 407 Proxy Authentication Required.")]
    [InlineData(2, "socks4", "Firewall error. 91: ")]
    [InlineData(3, "socks5 password", "Firewall error. User user not accepted.")]
    public void AFirewallRefusalIsError118(int type, string kind, string message)
    {
        using (FirewallServer firewall = new FirewallServer(kind, 0, refuse: true))
        {
            ips62c18a9 engine = Through(type, firewall);
            ips62c51f error = Assert.ThrowsAny<ips62c51f>(() => engine.bw(L("http://127.0.0.1:1/")));
            Assert.Equal(118, error.b());
            Assert.StartsWith(message, S(error.a9()));
        }
    }
}
