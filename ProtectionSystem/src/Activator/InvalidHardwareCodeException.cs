namespace ProtectionSystem.Activator
{
    using System;

    /// <summary>
    /// Raised when a hardware code can't be read or has an unsupported version.
    /// </summary>
    public class InvalidHardwareCodeException : Exception
    {
        public InvalidHardwareCodeException(string message)
            : base(message)
        {
        }
    }
}
