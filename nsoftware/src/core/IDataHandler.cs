/*
 * Declares callbacks that receive status codes with descriptions, connection events, raw byte
 * chunks flagged at line end, start and end notices carrying codes, and a call with no arguments.
 */
using nsoftware.core.j2cs;
namespace nsoftware.core {
    internal interface IDataHandler
    {
        void Handle (int statusCode, JString description);
        void Handle (JString connectionEvent, int statusCode, JString description);
        void Handle (byte[] text, bool endOfLine);
        void HandleStart (int statusCode, JString description);
        void HandleEnd (int errorCode, JString description);
        void Handle ();
    }
}
