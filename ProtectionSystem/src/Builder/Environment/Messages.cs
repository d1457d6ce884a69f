/*
 * Collects the user-facing texts reported when a license key or hardware code is rejected. They
 * are static readonly strings rather than const, so other assemblies read the current values at
 * run time instead of copying them in when they are compiled.
 */
namespace ProtectionSystem.Builder.Environment
{
    public class Messages
    {
        public static readonly string msgEmpty = "";

        ///
        /// License codecs messages
        ///    
        public static readonly string msgKeyUnableToCreateCodecForSpecifiedKeyVersion = "Unable to create codec for specified key version";
        /// <summary>
        /// The source-key and hardware-code texts below come in parallel pairs for version, length
        /// and checksum failures, so a caller can say which input was rejected and at which check.
        /// </summary>
        public static readonly string msgKeyInvalidCharacter = "The source string contains invalid character(s)";

        public static readonly string msgKeyInvalidValue = "Invalid value (internal error)";
        public static readonly string msgKeyVersionOfSourceKeyIsInvalid = "The version of source key is invalid (or key is mistyped)";
        public static readonly string msgKeyVersionOfHardwareCodeIsInvalid = "The version of hardware code is invalid (or code is mistyped)";
        public static readonly string msgKeyLengthOfSourceKeyIsInvalid = "The length of source key is invalid (the key is probably mistyped)";
        public static readonly string msgKeyLengthOfHardwareCodeIsInvalid = "The length of hardware code is invalid (the code is probably mistyped)";
        public static readonly string msgKeyChecksumOfSourceKeyIsInvalid = "The checksum of source key is invalid (the key is probably mistyped)";
        public static readonly string msgKeyChecksumOfHardwareCodeIsInvalid = "The checksum of hardware code is invalid (the code is probably mistyped)";
        public static readonly string msgKeySourceKeyIsNotSpecified = "The source key is not specified or invalid";
        public static readonly string msgKeyHardwareCodeIsNotSpecified = "The hardware code is not specified or invalid";
        public static readonly string msgKeyInvalidHardwareCode = "The hardware code is invalid";
        /// <summary>
        /// Although it carries the key prefix, this text points the user at the local computer's
        /// time settings rather than at the key itself.
        /// </summary>
        public static readonly string msgKeyInvalidRegistrationTime = "The time settings on the local computer are invalid";        
        ///
        /// License codecs messages
        /// 
        public static readonly string msgKeyInvalidDocumentSerialNumber = "This serial number does't match current document";
        /// <summary>
        /// This text and the serial-number one above describe a key that is rejected by project or
        /// document rules, as opposed to the malformed-input texts earlier.
        /// </summary>
        public static readonly string msgKeySecureKeysAreNotAllowed = "This project does not allow the using of secure keys";
    }
}
