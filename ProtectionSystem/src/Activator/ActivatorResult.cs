namespace ProtectionSystem.Activator
{
    using System;

    /// <summary>
    /// Indicates activator result.
    /// </summary>
    public enum ActivatorResult
    {
        /// <summary>
        /// Indicates success result.
        /// </summary>
        ActivatorResultSuccess,

        /// <summary>
        /// Indicates key format error.
        /// </summary>
        ActivatorResultKeyFormatException,

        /// <summary>
        /// Indicates key time error.
        /// </summary>
        ActivatorResultKeyTimeException,

        /// <summary>
        /// Indicates file not found error.
        /// </summary>
        ActivatorResultFileNotFoundException,

        /// <summary>
        /// Indicates directory not found error.
        /// </summary>
        ActivatorResultDirectoryNotFoundException,
        
        /// <summary>
        /// Indicates drive not found error.
        /// </summary>
        ActivatorResultDriveNotFoundException,

        /// <summary>
        /// Indicates path too long error.
        /// </summary>
        ActivatorResultPathTooLongException,

        /// <summary>
        /// Indicates I/O error.
        /// </summary>
        ActivatorResultIOException,

        /// <summary>
        /// Indicates security error.
        /// </summary>
        ActivatorResultSecurityException,

        /// <summary>
        /// Indicates unathorized access error.
        /// </summary>
        ActivatorResultUnauthorizedAccessException,

        /// <summary>
        /// Indicates general error.
        /// </summary>
        ActivatorResultException
    }
}
