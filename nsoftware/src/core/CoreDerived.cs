namespace nsoftware.core {
    internal class CoreDerived : ips62c51f {
        /// <summary>
        /// Both arguments go to ips62c51f unchanged; this class adds nothing.
        /// </summary>
        internal CoreDerived(int value, j2cs.ips62c51l context) : base(value, context) {
        }
    }
}
