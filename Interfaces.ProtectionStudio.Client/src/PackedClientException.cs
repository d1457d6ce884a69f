/*
 * Exception type that the client exception filter throws in place of any exception coming back
 * from a remote call. It builds on InternalException, with the serialization constructor needed to
 * cross remoting boundaries.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Interfaces.Common;
using CommonLibrary;

namespace Interfaces.ProtectionStudio.Client
{
    [Serializable()]
    public class PackedClientException : InternalException
    {
        public PackedClientException(InternalException inner)
            : base(inner)
        {
        }

        public PackedClientException(Exception inner)
            : base(inner)
        {
        }

        public PackedClientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Always reports false, so this wrapper never asks the base's mailing behavior to run.
        /// </summary>
        public override bool MailingNeeded
        {
            get
            {
                return false;
            }
        }
    }
}
