namespace ProtectionSystem.Activator
{
    using System;

    /// <summary>
    /// Indicates action type.
    /// </summary>
    [Serializable]
    internal enum ActionType
    {
        /// <summary>
        /// Indicates decode hardware key action type.
        /// </summary>
        DecodeHardwareCode,

        /// <summary>
        /// Indicates create activation key action type.
        /// </summary>
        CreateActivationKey
    }
}
