namespace nsoftware.core {
    using System.Resources;
    using nsoftware.core.j2cs;

    internal class ipw61c15l : ipw61c15i {
        internal ipw61c15l(int errc) : base(errc, null) {
        }
        public override ipw61c15b d() {
            // Text is built only on the first call; later calls return the stored message.
            if (message == null) {
                switch(errorCode) {
                case 131 : message = ipw61c15b.b("Request queue is full."); break;
                case 132 : message = ipw61c15b.b("Request queue must be empty for this operation."); break;
                // Other codes use the base class text.
                default : base.d(); break;
                }
            }
            return message;
        }
    }
}
