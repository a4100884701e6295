using nsoftware.core.j2cs;

namespace nsoftware.core
{
    internal class CodecException : CoreException
    {
        /// <summary>
        /// No message is given here; GetMessage supplies text for the known codes.
        /// </summary>
        internal CodecException(int id) : base(id, null)
        {
        }

        public override JString GetMessage()
        {
            // Once this.message is set, later calls skip the switch and reuse it.
            if (this.message == null)
            {
                switch (this.code) {

                    case 445: {
                        this.message = JString.ValueOf("Error encoding.");
                        break;
                    }

                    case 446: {
                        this.message = JString.ValueOf("Error decoding.");
                        break;
                    }

                    case 447: {
                        this.message = JString.ValueOf("No more data.");
                        break;
                    }

                    case 305: {
                        this.message = JString.ValueOf("Unsupported version.");
                        break;
                    }


                    // Codes without text here are left to base.GetMessage.
                    default: {
                        base.GetMessage();
                        break;
                    }
                }
            }
            return this.message;
        }
    }
}
