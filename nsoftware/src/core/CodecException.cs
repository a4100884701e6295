using nsoftware.core.j2cs;

namespace nsoftware.core
{
    internal class CodecException : ips62c51f
    {
        /// <summary>
        /// No message is given here; ae supplies text for the known codes.
        /// </summary>
        internal CodecException(int id) : base(id, (ips62c51l)null)
        {
        }

        public override ips62c51l a9()
        {
            // Once this.message is set, later calls skip the switch and reuse it.
            if (this.message == null)
            {
                switch (this.code) {

                    case 445: {
                        this.message = ips62c51l.d("Error encoding.");
                        break;
                    }

                    case 446: {
                        this.message = ips62c51l.d("Error decoding.");
                        break;
                    }

                    case 447: {
                        this.message = ips62c51l.d("No more data.");
                        break;
                    }

                    case 305: {
                        this.message = ips62c51l.d("Unsupported version.");
                        break;
                    }


                    // Codes without text here are left to base.ae.
                    default: {
                        base.a9();
                        break;
                    }
                }
            }
            ips62c51l retVal = this.message;
            return retVal;
        }
    }
}
