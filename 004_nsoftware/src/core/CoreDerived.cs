namespace nsoftware.core {
    internal class CoreDerived : CoreBase {
        /// <summary>
        /// Both arguments go to CoreBase unchanged; this class adds nothing.
        /// </summary>
        internal CoreDerived(int value, j2cs.CoreContext context) : base(value, context) {
        }
    }
}
