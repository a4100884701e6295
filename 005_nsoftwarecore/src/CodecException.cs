using nsoftware.core.j2cs;

namespace nsoftware.core
{
    internal class CodecException : ips62c11bt
    {
        /// <summary>
        /// No message is given here; ae supplies text for the known codes.
        /// </summary>
        internal CodecException(int id) : base(id, (ips62c11a)null)
        {
        }

        public override ips62c11a ae()
        {
            // Once this.ge is set, later calls skip the switch and reuse it.
            if (this.ge == null)
            {
                switch (this.gd) {

                    case 445: {
                        this.ge = ips62c11a.c("Error encoding.");
                        break;
                    }

                    case 446: {
                        this.ge = ips62c11a.c("Error decoding.");
                        break;
                    }

                    case 447: {
                        this.ge = ips62c11a.c("No more data.");
                        break;
                    }

                    case 305: {
                        this.ge = ips62c11a.c("Unsupported version.");
                        break;
                    }


                    // Codes without text here are left to base.ae.
                    default: {
                        base.ae();
                        break;
                    }
                }
            }
            ips62c11a retVal = this.ge;
            return retVal;
        }
    }
}
