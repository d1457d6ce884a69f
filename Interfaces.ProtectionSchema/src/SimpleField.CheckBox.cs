/*
 * Nests in SimpleField an empty interface that only extends IControlSupportHandler under the same
 * IComparable constraint.
 */
using System;

namespace Interfaces.ProtectionSchema
{
    public abstract partial class SimpleField<T>
    {
        protected internal interface ICheckBoxSupportHandler<T4>
            : IControlSupportHandler<T4>
            where T4 : IComparable<T4>
        {
        }
    }
}
