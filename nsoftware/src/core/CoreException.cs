using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The library's error: a code and a message. The message virtual GetMessage gives the text of
  /// the code when none was passed in; each error class adds the texts of its own codes and hands
  /// the others to its base.
  /// </summary>
  internal class CoreException : Exception {
    internal int code;
    internal JString message;

    internal CoreException() : this(0, null) {
    }

    internal CoreException(int code) : this(code, null) {
    }

    internal CoreException(int code, JString message) {
      this.code = code;
      this.message = message;
    }

    // An error raised by other code (an event handler, the system) keeps its text, and a system
    // socket error its number.
    internal CoreException(Exception inner) : base(inner.Message, inner) {
      CoreException error = inner as CoreException;
      code = error != null ? error.code : (inner.GetBaseException() as System.Net.Sockets.SocketException)?.ErrorCode ?? 0;
      message = error != null ? error.GetMessage() : JString.ValueOf(inner.Message);
    }

    public virtual JString GetMessage() {
      if (message == null) {
        switch (code) {
          case 0: message = JString.ValueOf("Error."); break;
          case 201: message = JString.ValueOf("Timeout."); break;
          case 301: message = JString.ValueOf("Interrupted."); break;
          default: message = JString.ValueOf("Error " + code + "."); break;
        }
      }
      return message;
    }

    internal int GetCode() {
      return code;
    }

    public override string Message {
      get { return JString.ToString(GetMessage()); }
    }
  }
}
