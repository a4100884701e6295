using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using nsoftware.core;
using nsoftware.core.j2cs;

// A small server on 127.0.0.1 for the tests: it reads each request (head and Content-Length body)
// and writes what the handler makes of it, then closes the connection.
class HttpServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port; it is known once Start has run.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Every request, head and body, in the order it arrived; the accept thread adds to it under a
    /// lock on the list.
    /// </summary>
    public readonly List<string> Requests = new List<string>();

    /// <summary>
    /// Handles one connection at a time: it reads the request, records it, asks the handler, writes
    /// the answer and closes the connection before accepting the next. A null answer makes the
    /// server hold the connection for 3 seconds without replying, which the timeout and Interrupt
    /// tests rely on.
    /// </summary>
    public HttpServer(Func<string, byte[]> handler)
    {
        // Started before the thread so that Port is valid as soon as the constructor returns and
        // early connections wait in the backlog.
        listener.Start();
        new Thread(() =>
        {
            try
            {
                // The loop has no exit of its own: once Dispose stops the listener,
                // AcceptTcpClient throws and the empty catch ends the thread.
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string request = ReadRequest(stream);
                        // Recorded before the answer is written, so the request is in the list by
                        // the time the client has its reply.
                        lock (Requests) Requests.Add(request);
                        byte[] response = handler(request);
                        if (response != null) stream.Write(response, 0, response.Length);
                        else Thread.Sleep(3000);
                    }
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public string Url => "http://127.0.0.1:" + Port;

    /// <summary>
    /// Reads the head one byte at a time up to the blank line, so no byte of the body is taken
    /// early. Then it reads exactly Content-Length more bytes, looping because Read may return
    /// fewer. Example: "Content-Length: 7" gives Substring(15) = " 7", which parses to 7. With no
    /// such header the body is empty.
    /// </summary>
    public static string ReadRequest(NetworkStream stream)
    {
        List<byte> head = new List<byte>();
        while (!Encoding.ASCII.GetString(head.ToArray()).EndsWith("\r\n\r\n")) head.Add((byte)stream.ReadByte());
        string text = Encoding.ASCII.GetString(head.ToArray());
        string length = text.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
        byte[] body = new byte[length == null ? 0 : int.Parse(length.Substring(15))];
        for (int read = 0; read < body.Length; ) read += stream.Read(body, read, body.Length - read);
        // The head is decoded as ASCII and the body as UTF-8; the returned text is what Requests
        // and Asked hold.
        return text + Encoding.UTF8.GetString(body);
    }

    /// <summary>
    /// The head is the status line and headers without a final CRLF; the blank line is added here,
    /// and the body is not checked against any Content-Length in the head.
    /// </summary>
    public static byte[] Response(string head, string body)
    {
        return Encoding.UTF8.GetBytes(head + "\r\n\r\n" + body);
    }

    public void Dispose()
    {
        listener.Stop();
    }
}

// Records the events of the Https engine, as the component would raise them.
class EventSink : IHttpEvents, ISecureEvents
{
    /// <summary>
    /// Guarded by its own lock; Events hands out a copy, so a test can search it while Add runs.
    /// </summary>
    readonly List<string> events = new List<string>();
    public string[] Events { get { lock (events) return events.ToArray(); } }
    /// <summary>
    /// When set, its result replaces the accept flag that the engine passed in; when null, the
    /// engine's own choice stands.
    /// </summary>
    public Func<string, bool> RedirectAnswer;

    void Add(string e) { lock (events) events.Add(e); }
    static string S(JString s) => JString.ToString(s);

    public void OnConnected(int statusCode, JString description) => Add("Connected " + statusCode);
    public void OnConnectionStatus(JString connectionEvent, int statusCode, JString description) => Add("ConnectionStatus " + S(connectionEvent));
    public void OnDisconnected(int statusCode, JString description) => Add("Disconnected " + statusCode);
    public void OnEndTransfer(int direction) => Add("EndTransfer " + direction);
    public void OnError(int errorCode, JString description) => Add("Error " + errorCode);
    public void OnHeader(JString field, JString value) => Add("Header " + S(field) + ": " + S(value));
    public void OnRedirect(JString location, bool[] accept)
    {
        if (RedirectAnswer != null) accept[0] = RedirectAnswer(S(location));
        Add("Redirect " + S(location) + " " + accept[0]);
    }
    /// <summary>
    /// The parts are joined with ";" and the secure flag is last, e.g. "SetCookie session=abc;Wed,
    /// 21 Oct 2037 07:28:00 GMT;example.test;/app;True".
    /// </summary>
    public void OnSetCookie(JString name, JString value, JString expires, JString domain, JString path, bool secure) => Add("SetCookie " + S(name) + "=" + S(value) + ";" + S(expires) + ";" + S(domain) + ";" + S(path) + ";" + secure);
    public void OnStartTransfer(int direction) => Add("StartTransfer " + direction);
    public void OnStatus(JString httpVersion, int statusCode, JString description) => Add("Status " + S(httpVersion) + " " + statusCode + " " + S(description));
    /// <summary>
    /// Only the direction and byte count are recorded, not the bytes.
    /// </summary>
    public void OnTransfer(int direction, long bytesTransferred, byte[] text) => Add("Transfer " + direction + " " + bytesTransferred);
    public void OnSSLStatus(JString message) => Add("SSLStatus " + S(message));
    /// <summary>
    /// Given the certificate status text; when null, the engine's accept flag is left as it came
    /// in, and the tests show an untrusted certificate is then refused.
    /// </summary>
    public Func<string, bool> ServerAnswer;
    public void OnSSLServerAuthentication(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept)
    {
        if (ServerAnswer != null) accept[0] = ServerAnswer(S(status));
        Add("SSLServerAuthentication " + S(certSubject) + " " + accept[0]);
    }

    // The engine as the Https constructor builds it, with this sink for its events.
    public HttpsEngine Engine()
    {
        // The sink serves both as the HTTP and the secure event sink; the tests lower the timeout
        // of 60 to 1 to provoke a timeout.
        HttpsEngine engine = new HttpsEngine(this, this);
        engine.SetTimeout(60);
        return engine;
    }
}

// A firewall on 127.0.0.1 for the tests: an HTTP CONNECT proxy ("tunnel"), a SOCKS4 (with 4a) or a
// SOCKS5 server. It reads the client's side of the exchange, answers it (or refuses), records
// what it was asked, and then relays the connection to the target port.
class FirewallServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// The client's request as this server saw it: the whole CONNECT request for a tunnel; "command
    /// port address user" (plus the host for 4a) for SOCKS4; "host:port" for SOCKS5, prefixed with
    /// "user:pass " when a password was sent.
    /// </summary>
    public string Asked = "";

    /// <summary>
    /// Accepts a single connection only. target is the port the connection is relayed to, and
    /// refuse sends the refusal answer and closes instead.
    /// </summary>
    public FirewallServer(string kind, int target, bool refuse = false)
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                TcpClient client = listener.AcceptTcpClient();
                NetworkStream s = client.GetStream();
                // Reads exactly n bytes, looping over partial reads.
                Func<int, byte[]> read = n => { byte[] b = new byte[n]; for (int r = 0; r < n; ) r += s.Read(b, r, n - r); return b; };
                // Reads up to a NUL byte, which ends the SOCKS4 user id and the 4a host name; end
                // of stream (-1) also stops it.
                Func<string> readString = () => { List<byte> b = new List<byte>(); int c; while ((c = s.ReadByte()) > 0) b.Add((byte)c); return Encoding.ASCII.GetString(b.ToArray()); };
                Action<byte[]> write = b => s.Write(b, 0, b.Length);
                // Covers "tunnel" and "tunnel 502": a refusal is 407 for plain "tunnel" and 502
                // for any other tunnel kind.
                if (kind.StartsWith("tunnel"))
                {
                    Asked = HttpServer.ReadRequest(s);
                    write(Encoding.ASCII.GetBytes(!refuse ? "HTTP/1.0 200 Connection established\r\n\r\n" : kind == "tunnel" ? "HTTP/1.0 407 Proxy Authentication Required\r\n\r\n" : "HTTP/1.0 502 Bad Gateway\r\n\r\n"));
                }
                else if (kind == "socks4")
                {
                    byte[] head = read(8);
                    Asked = head[1] + " " + (head[2] << 8 | head[3]) + " " + string.Join(".", head.Skip(4)) + " " + readString();
                    if (head[4] == 0 && head[7] != 0) Asked += " " + readString();
                    // Reply code 90 grants the request and 91 refuses it; the port and address
                    // fields of the reply are zero.
                    write(new byte[] { 0, (byte)(refuse ? 91 : 90), 0, 0, 0, 0, 0, 0 });
                }
                else
                {
                    // The greeting is version and method count, followed by that many method
                    // bytes.
                    byte[] greeting = read(2);
                    byte[] methods = read(greeting[1]);
                    // Username/password (method 2) is chosen only when the client offers it and
                    // the kind is "socks5 password"; otherwise method 0, no authentication.
                    bool password = methods.Contains((byte)2) && kind == "socks5 password";
                    write(new byte[] { 5, (byte)(password ? 2 : 0) });
                    if (password)
                    {
                        // Skips the version byte of the subnegotiation; user and password each
                        // follow as a length byte and text.
                        read(1);
                        string user = Encoding.ASCII.GetString(read(read(1)[0]));
                        string pass = Encoding.ASCII.GetString(read(read(1)[0]));
                        Asked = user + ":" + pass + " ";
                        // Status 0 accepts the credentials and 1 refuses them.
                        write(new byte[] { 1, (byte)(refuse ? 1 : 0) });
                    }
                    byte[] request = read(4);
                    // Address type 1 is a 4-byte IPv4 address; any other type is read as a
                    // length-prefixed host name.
                    byte[] address = request[3] == 1 ? read(4) : read(read(1)[0]);
                    byte[] port = read(2);
                    Asked += (request[3] == 1 ? string.Join(".", address) : Encoding.ASCII.GetString(address)) + ":" + (port[0] << 8 | port[1]);
                    write(new byte[] { 5, 0, 0, 1, 127, 0, 0, 1, port[0], port[1] });
                }
                // A refused client is closed without relaying, so the engine sees the refusal
                // answer and then the end of the stream.
                if (refuse) { client.Close(); return; }
                TcpClient server = new TcpClient("127.0.0.1", target);
                NetworkStream t = server.GetStream();
                // Client-to-target bytes are copied on a second thread, and target-to-client bytes
                // on this one; the client is closed when the target's side ends.
                new Thread(() => { try { s.CopyTo(t); } catch (Exception) { } }) { IsBackground = true }.Start();
                try { t.CopyTo(s); } catch (Exception) { }
                client.Close();
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public void Dispose()
    {
        listener.Stop();
    }
}

// openssl s_server on 127.0.0.1 with a self-signed certificate for "localhost" that it makes;
// -www answers each GET with a status page. More options (such as -Verify 1) can be given.
class TlsServer : IDisposable
{
    /// <summary>
    /// A fresh random temporary directory for each server: openssl runs there and writes its keys
    /// and certificates into it.
    /// </summary>
    public readonly string Directory = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).FullName;
    public readonly int Port;
    readonly System.Diagnostics.Process server;

    public TlsServer(string options = "")
    {
        // Self-signed for one day, with an unencrypted key (-nodes) and subject CN=localhost, the
        // host name used in Url.
        Run("req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=localhost");
        if (options.Contains("client.pem"))
        {
            // A client's key, encrypted in the traditional PEM form with "secret", and its certificate.
            Run("genrsa -traditional -des3 -passout pass:secret -out client-key.pem 2048");
            // The client certificate is self-signed with the encrypted key, so its subject
            // CN=client, O=Tests is also its issuer, and the server trusts it when given -CAfile
            // client.pem.
            Run("req -new -x509 -key client-key.pem -passin pass:secret -out client.pem -days 1 -subj /CN=client/O=Tests");
        }
        // Binding port 0 and stopping at once finds a free port for s_server to accept on.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("openssl", "s_server -accept 127.0.0.1:" + Port + " -cert cert.pem -key key.pem -www -quiet " + options)
            { UseShellExecute = false, WorkingDirectory = Directory, RedirectStandardOutput = true, RedirectStandardInput = true });
        // Tries to connect up to 50 times, 100 ms apart (about 5 seconds), and returns at the
        // first success; after the last try the constructor returns anyway.
        for (int i = 0; i < 50; i++)
        {
            try { new TcpClient("127.0.0.1", Port).Close(); return; } catch (SocketException) { Thread.Sleep(100); }
        }
    }

    /// <summary>
    /// The host is "localhost" so that it matches the certificate's CN.
    /// </summary>
    public string Url => "https://localhost:" + Port + "/";
    public byte[] Certificate => Der("cert.pem");
    /// <summary>
    /// Drops the "-----" armour lines and decodes the Base64 between them, which gives the DER
    /// bytes of a file that holds one PEM block.
    /// </summary>
    public byte[] Der(string pem) => Convert.FromBase64String(string.Concat(System.IO.File.ReadAllLines(System.IO.Path.Combine(Directory, pem)).Where(l => !l.StartsWith("-----"))));
    public byte[] Bytes(string file) => System.IO.File.ReadAllBytes(System.IO.Path.Combine(Directory, file));

    /// <summary>
    /// Standard error is read to its end before waiting, so a full pipe cannot hold openssl up
    /// before it exits.
    /// </summary>
    public void Run(string arguments)
    {
        using (var openssl = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("openssl", arguments) { UseShellExecute = false, WorkingDirectory = Directory, RedirectStandardError = true }))
        {
            openssl.StandardError.ReadToEnd();
            openssl.WaitForExit();
        }
    }

    public void Dispose()
    {
        // Errors are ignored, such as when the process has already exited.
        try { server.Kill(); } catch (Exception) { }
    }
}
