using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The library's error: a code and a message. The message virtual a9 gives the text of the code
  /// when none was passed in; each error class adds the texts of its own codes and hands the
  /// others to its base.
  /// </summary>
  internal class ips62c51f : Exception {
    internal int code;
    internal ips62c51l message;

    internal ips62c51f() : this(0, (ips62c51l)null) {
    }

    internal ips62c51f(int code) : this(code, (ips62c51l)null) {
    }

    internal ips62c51f(int code, ips62c51l message) {
      this.code = code;
      this.message = message;
    }

    // An error raised by other code (an event handler, the system) keeps its text, and a system
    // socket error its number.
    internal ips62c51f(Exception inner) : base(inner.Message, inner) {
      ips62c51f error = inner as ips62c51f;
      code = error != null ? error.code : (inner.GetBaseException() as System.Net.Sockets.SocketException)?.ErrorCode ?? 0;
      message = error != null ? error.a9() : ips62c51l.d(inner.Message);
    }

    public virtual ips62c51l a9() {
      if (message == null) {
        switch (code) {
          case 0: message = ips62c51l.d("Error."); break;
          case 201: message = ips62c51l.d("Timeout."); break;
          case 301: message = ips62c51l.d("Interrupted."); break;
          default: message = ips62c51l.d("Error " + code + "."); break;
        }
      }
      return message;
    }

    internal int b() {
      return code;
    }

    public override string Message {
      get { return ips62c51l.l(a9()); }
    }
  }
}
