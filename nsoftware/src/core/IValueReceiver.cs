/*
 * Declares a callback that takes one JString message per call.
 */
using nsoftware.core.j2cs;

namespace nsoftware.core {
    interface IValueReceiver {
        void Receive(JString message);
    }
}
