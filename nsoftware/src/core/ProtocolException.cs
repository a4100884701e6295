/*
 * Declares an exception that passes its code and message unchanged to CoreException.
 */
using nsoftware.core.j2cs;
namespace nsoftware.core
{
    internal class ProtocolException : CoreException
    {


        internal ProtocolException(int id, JString message) : base(id, message)
        {
        }
    }
}
