namespace nsoftware.core {
    using System.Resources;
    using nsoftware.core.j2cs;

    internal class ipw61c15l : ips62c51f {
        internal ipw61c15l(int errc) : base(errc, null) {
        }
        public override ips62c51l a9() {
            // Text is built only on the first call; later calls return the stored message.
            if (message == null) {
                switch(code) {
                case 131 : message = ips62c51l.d("Request queue is full."); break;
                case 132 : message = ips62c51l.d("Request queue must be empty for this operation."); break;
                // Other codes use the base class text.
                default : base.a9(); break;
                }
            }
            return message;
        }
    }
}
