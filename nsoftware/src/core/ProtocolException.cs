using nsoftware.core.j2cs;
namespace nsoftware.core
{
    /// <summary>
    /// Passes the code and message unchanged to the base and adds nothing else.
    /// </summary>
    internal class ProtocolException : ips62c51f
    {


        internal ProtocolException(int id, ips62c51l message) : base(id, message)
        {
        }
    }
}
