/*
 * Has no message or data; its type alone marks an aborted operation.
 */
using System;

namespace Interfaces.ProtectionSchema
{
    public class OperationAbortedException : ApplicationException
    {
        public OperationAbortedException()
        {
        }
    }

}
