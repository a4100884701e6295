/*
 * Turns transport error codes into fixed English messages. A message passed to the constructor
 * wins, and a text chosen for a code is stored in the inherited message field, so later calls
 * return it unchanged.
 */
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// An error of the transport: its connection state, host, port and firewall.
  /// </summary>
  internal class TransportException : CoreException {
    internal TransportException(int code) : base(code) {
    }

    internal TransportException(int code, JString message) : base(code, message) {
    }

    public override JString GetMessage() {
      // The code's text is only used when no message is set yet, so the constructor that takes a
      // message keeps that message for every code.
      if (message == null) {
        switch (code) {
          case 100: message = JString.ValueOf("The remote port cannot be changed while connected."); break;
          case 101: message = JString.ValueOf("The remote host cannot be changed while connected."); break;
          case 104: message = JString.ValueOf("Already connected."); break;
          case 118: message = JString.ValueOf("Firewall error."); break;
          case 211: message = JString.ValueOf("Action impossible while connected."); break;
          case 212: message = JString.ValueOf("Action impossible while connecting or connected."); break;
          case 1105: message = JString.ValueOf("Already connecting."); break;
          case 1117: message = JString.ValueOf("Not connected."); break;
          case 1119: message = JString.ValueOf("The local host cannot be changed while connected."); break;
          // Codes with no text here go to the base GetMessage, and what it returns is not used at
          // this point.
          default: base.GetMessage(); break;
        }
      }
      return message;
    }
  }
}
