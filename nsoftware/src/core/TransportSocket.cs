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
  /// length. Receiving can be paused. The owner hears of the connection (OnSocketConnected), of
  /// data (OnSocketData), of its end (OnSocketClosed), of an error (OnSocketError) and that it is
  /// ready to send (OnSocketReadyToSend), each under the owner's lock.
  /// </summary>
  internal abstract class TransportSocket {
    internal bool useThreadPool;
    internal bool sslStarted;
    internal SslTransportStream ssl;

    private readonly Transport owner;
    private readonly object lockObject;
    private Socket socket;
    // The current stream of each connection: the socket's, or the SSL stream put over it.
    private sealed class Link {
      internal TransportStream current;
    }
    private Link link = new Link();
    private string host = "", localHost = "", traceParameters = "";
    private int port;
    private bool noDelay;
    private int inBufferSize = 65536, outBufferSize = 65536;
    private byte[] eol = ComponentBase.EmptyBytes;
    private int maxLength = 2048;
    private bool accept = true;
    private byte[] pending = ComponentBase.EmptyBytes;
    // Each connection has a number; a reader whose connection was closed here, or that a newer
    // connection replaced, reports no error, and the replaced one reports nothing.
    private int generation, closed = -1;

    protected TransportSocket(Transport owner, Socket socket, object lockObject) {
      this.owner = owner;
      this.socket = socket;
      this.lockObject = lockObject;
    }

    // Line mode: lines are cut wherever an EOL is set, so the mode itself keeps nothing here.
    internal void SetLineMode(bool value) { }
    internal void SetEol(byte[] lineEnd) { eol = TextConvert.Copy(lineEnd); }
    internal void SetMaxLength(int length) { maxLength = length; }
    internal void SetLineSettings(byte[] lineEnd, int length, bool lineMode) {
      SetEol(lineEnd);
      SetMaxLength(length);
      SetLineMode(lineMode);
    }

    // Receiving on or off; what came in meanwhile is handed on when it is turned on again.
    internal void SetAccept(bool value) {
      accept = value;
      if (value) HandOn();
    }

    internal void SetNoDelay(bool value) {
      noDelay = value;
      if (socket != null) socket.NoDelay = value;
    }
    internal bool GetNoDelay() { return noDelay; }
    internal void SetInBufferSize(int size) { inBufferSize = size; }
    internal int GetInBufferSize() { return inBufferSize; }
    internal void SetOutBufferSize(int size) { outBufferSize = size; }
    internal int GetOutBufferSize() { return outBufferSize; }
    internal void SetHost(string value) { host = value; }
    internal void SetPort(int value) { port = value; }
    internal void SetLocalHost(string value) { localHost = value; }
    internal void SetTraceParameters(string parameters) { traceParameters = parameters; }

    // The local address: of the connection when there is one, else the one set.
    internal JString GetLocalAddress() {
      Socket connected = socket;
      return JString.ValueOf(connected != null && connected.Connected ? ((IPEndPoint)connected.LocalEndPoint).Address.ToString() : localHost);
    }

    internal object GetSocket() { return socket; }
    internal TransportStream GetStream() { return link.current; }
    internal void SetStream(TransportStream stream) { link.current = stream; }
    internal void UseStream(TransportStream stream) { link.current = stream; }
    internal void SetStream(TransportStream stream, bool value) { link.current = stream; }
    // After the SSL stream took over: hands on what came in meanwhile.
    internal void OnSslStarted() { HandOn(); }

    // A socket that is already connected, from SocketHandle.
    internal void SetSocketHandle(object handle) { socket = (Socket)handle; }

    internal void Send(byte[] data) { Send(data, 0, data.Length, 0); }

    internal void Send(byte[] buffer, int offset, int length, int flags) {
      try {
        link.current.stream.Write(buffer, offset, length);
      } catch (Exception e) {
        throw new CoreException(e);
      }
    }

    // Connects (on a thread of its own) or closes.
    internal void Connect(bool connect, bool wait) {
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
      pending = ComponentBase.EmptyBytes;
      Start(() => Connect(mine, own));
    }

    private void Start(ThreadStart work) {
      if (useThreadPool) {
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
        own.current = new TransportStream(new NetworkStream(socket, true));
      } catch (Exception e) {
        socket = null;
        error = new CoreException(e);
      }
      lock (lockObject) {
        if (mine != generation) return;
        owner.OnSocketConnected(error);
        if (error == null) owner.OnSocketReadyToSend();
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
            HandOn();
            Monitor.PulseAll(lockObject);
          }
        }
      } catch (Exception e) {
        if (closed != mine) error = new CoreException(e);
      }
      lock (lockObject) {
        if (mine != generation) return;
        if (accept) {
          HandOn();
          if (pending.Length > 0) Hand(pending.Length, 0, false);
        }
        Socket open = socket;
        socket = null;
        if (open != null) open.Close();
        if (error != null) owner.OnSocketError(error);
        owner.OnSocketClosed(error);
        Monitor.PulseAll(lockObject);
      }
    }

    // Hands on what has come in while receiving is on: whole lines, parts of lines over the
    // maximum length, or (with no EOL) pieces of at most that length.
    internal void HandOn() {
      while (accept && pending.Length > 0) {
        if (eol.Length > 0) {
          int end = DataBuffer.Find(pending, eol);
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
      owner.OnSocketData(data, complete);
    }
  }
}
