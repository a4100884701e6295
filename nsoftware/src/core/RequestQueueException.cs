/*
 * An error whose text, when none is given, comes from its code: request-queue texts for 131 and
 * 132, and the base texts for any other code.
 */
namespace nsoftware.core {
    using System.Resources;
    using nsoftware.core.j2cs;

    internal class RequestQueueException : CoreException {
        internal RequestQueueException(int errc) : base(errc, null) {
        }
        public override JString GetMessage() {
            if (message == null) {
                switch(code) {
                case 131 : message = JString.ValueOf("Request queue is full."); break;
                case 132 : message = JString.ValueOf("Request queue must be empty for this operation."); break;
                // The base call fills the same inherited message field, so code 200 returns "Error
                // 200." below.
                default : base.GetMessage(); break;
                }
            }
            return message;
        }
    }
}
