using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The socket of the transport. It connects to the host and port it is given, reads on a
  /// thread of its own and hands the owner what it reads: lines ending in the EOL bytes (longer
  /// ones cut at the maximum length, as incomplete parts) or, with no EOL, pieces of at most that
  /// length. Receiving can be paused. The owner hears of the connection (r), of data (fz), of its
  /// end (p), of an error (n) and that it is ready to send (em), each under the owner's lock.
  /// </summary>
  internal abstract class ips62c51bu {
    internal bool an;
    internal bool ks;
    internal ips62c51m kf;

    private readonly ips62c51ay owner;
    private readonly object lockObject;
    private Socket socket;
    // The current stream of each connection: the socket's, or the SSL stream put over it.
    private sealed class Link {
      internal ips62c51bs current;
    }
    private Link link = new Link();
    private string host = "", localHost = "", traceParameters = "";
    private int port;
    private bool noDelay;
    private int inBufferSize = 65536, outBufferSize = 65536;
    private byte[] eol = ips62c51an.b;
    private int maxLength = 2048;
    private bool accept = true;
    private byte[] pending = ips62c51an.b;
    // Each connection has a number; a reader whose connection was closed here, or that a newer
    // connection replaced, reports no error, and the replaced one reports nothing.
    private int generation, closed = -1;

    protected ips62c51bu(ips62c51ay owner, Socket socket, object lockObject) {
      this.owner = owner;
      this.socket = socket;
      this.lockObject = lockObject;
    }

    // Line mode: lines are cut wherever an EOL is set, so the mode itself keeps nothing here.
    internal void a(bool value) { }
    internal void ad(byte[] lineEnd) { eol = ips62c51aj.j(lineEnd); }
    internal void bl(int length) { maxLength = length; }
    internal void aa(byte[] lineEnd, int length, bool lineMode) {
      ad(lineEnd);
      bl(length);
      a(lineMode);
    }

    // Receiving on or off; what came in meanwhile is handed on when it is turned on again.
    internal void c(bool value) {
      accept = value;
      if (value) cx();
    }

    internal void b(bool value) {
      noDelay = value;
      if (socket != null) socket.NoDelay = value;
    }
    internal bool cq() { return noDelay; }
    internal void bk(int size) { inBufferSize = size; }
    internal int c0() { return inBufferSize; }
    internal void bm(int size) { outBufferSize = size; }
    internal int ct() { return outBufferSize; }
    internal void ch(string value) { host = value; }
    internal void bn(int value) { port = value; }
    internal void cg(string value) { localHost = value; }
    internal void ci(string parameters) { traceParameters = parameters; }

    // The local address: of the connection when there is one, else the one set.
    internal JString cp() {
      Socket connected = socket;
      return JString.ValueOf(connected != null && connected.Connected ? ((IPEndPoint)connected.LocalEndPoint).Address.ToString() : localHost);
    }

    internal object cr() { return socket; }
    internal ips62c51bs cs() { return link.current; }
    internal void e2(ips62c51bs stream) { link.current = stream; }
    internal void cl(ips62c51bs stream) { link.current = stream; }
    internal void bj(ips62c51bs stream, bool value) { link.current = stream; }
    // After the SSL stream took over: hands on what came in meanwhile.
    internal void cv() { cx(); }

    // A socket that is already connected, from SocketHandle.
    internal void ey(object handle) { socket = (Socket)handle; }

    internal void ac(byte[] data) { z(data, 0, data.Length, 0); }

    internal void z(byte[] buffer, int offset, int length, int flags) {
      try {
        link.current.stream.Write(buffer, offset, length);
      } catch (Exception e) {
        throw new CoreException(e);
      }
    }

    // Connects (on a thread of its own) or closes.
    internal void e1(bool connect, bool wait) {
      if (!connect) {
        Socket open = socket;
        closed = generation;
        if (open != null) {
          try { open.Shutdown(SocketShutdown.Both); } catch (Exception) { }
          open.Close();
        }
        return;
      }
      int mine = ++generation;
      Link own = link = new Link();
      pending = ips62c51an.b;
      Start(() => Connect(mine, own));
    }

    private void Start(ThreadStart work) {
      if (an) {
        ThreadPool.QueueUserWorkItem(delegate { work(); });
      } else {
        new Thread(work) { IsBackground = true }.Start();
      }
    }

    private void Connect(int mine, Link own) {
      CoreException error = null;
      try {
        if (socket == null || !socket.Connected) {
          IPAddress address = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork) ?? Dns.GetHostAddresses(host)[0];
          socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
          socket.NoDelay = noDelay;
          socket.ReceiveBufferSize = inBufferSize;
          socket.SendBufferSize = outBufferSize;
          if (localHost.Length > 0) socket.Bind(new IPEndPoint(IPAddress.Parse(localHost), 0));
          socket.Connect(address, port);
        }
        own.current = new ips62c51bs(new NetworkStream(socket, true));
      } catch (Exception e) {
        socket = null;
        error = new CoreException(e);
      }
      lock (lockObject) {
        if (mine != generation) return;
        owner.r(error);
        if (error == null) owner.em();
        Monitor.PulseAll(lockObject);
      }
      if (error == null) Read(mine, own);
    }

    // Reads the connection's current stream: the socket's, or the SSL stream put over it.
    private void Read(int mine, Link own) {
      byte[] buffer = new byte[inBufferSize];
      CoreException error = null;
      try {
        int count;
        while ((count = own.current.stream.Read(buffer, 0, buffer.Length)) > 0) {
          lock (lockObject) {
            byte[] joined = new byte[pending.Length + count];
            Array.Copy(pending, joined, pending.Length);
            Array.Copy(buffer, 0, joined, pending.Length, count);
            pending = joined;
            owner.OnStateChanged(count);
            cx();
            Monitor.PulseAll(lockObject);
          }
        }
      } catch (Exception e) {
        if (closed != mine) error = new CoreException(e);
      }
      lock (lockObject) {
        if (mine != generation) return;
        if (accept) {
          cx();
          if (pending.Length > 0) Hand(pending.Length, 0, false);
        }
        Socket open = socket;
        socket = null;
        if (open != null) open.Close();
        if (error != null) owner.n(error);
        owner.p(error);
        Monitor.PulseAll(lockObject);
      }
    }

    // Hands on what has come in while receiving is on: whole lines, parts of lines over the
    // maximum length, or (with no EOL) pieces of at most that length.
    internal void cx() {
      while (accept && pending.Length > 0) {
        if (eol.Length > 0) {
          int end = ips62c51b.h(pending, eol);
          if (end >= 0 && end <= maxLength) {
            Hand(end, eol.Length, true);
          } else if (pending.Length >= maxLength) {
            Hand(maxLength, 0, false);
          } else {
            return;
          }
        } else {
          Hand(Math.Min(pending.Length, maxLength > 0 ? maxLength : pending.Length), 0, true);
        }
      }
    }

    private void Hand(int length, int skip, bool complete) {
      byte[] data = new byte[length];
      Array.Copy(pending, data, length);
      byte[] rest = new byte[pending.Length - length - skip];
      Array.Copy(pending, length + skip, rest, 0, rest.Length);
      pending = rest;
      owner.fz(data, complete);
    }
  }
}
