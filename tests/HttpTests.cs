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
