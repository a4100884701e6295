using nsoftware.core.j2cs;
namespace nsoftware.core
{
    /// <summary>
    /// Passes the code and message unchanged to the base and adds nothing else.
    /// </summary>
    internal class ProtocolException : ips62c11bt
    {


        internal ProtocolException(int id, ips62c11a message) : base(id, message)
        {
        }
    }
}
