namespace nsoftware.core {
    internal class CoreDerived : CoreException {
        /// <summary>
        /// Both arguments go to CoreException unchanged; this class adds nothing.
        /// </summary>
        internal CoreDerived(int value, j2cs.JString context) : base(value, context) {
        }
    }
}
