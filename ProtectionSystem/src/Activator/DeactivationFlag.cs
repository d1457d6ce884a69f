/*
 * Lists deactivation states; NotDetected, being first, is the default zero value.
 */
namespace ProtectionSystem.Activator
{
    using System;

    [Serializable]
    public enum DeactivationFlag
    {
        NotDetected,

        NewSerialNumberRequired,

        SameSerialNumberRequired
    }
}
