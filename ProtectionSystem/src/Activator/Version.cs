namespace ProtectionSystem.Activator
{
    using System;


    /// <summary>
    /// Indicates product version.
    /// </summary>


    [Serializable]
    public enum Version
    {
        /// <summary>
        /// Default value zero; no version.
        /// </summary>
        Undefined,

        /// <summary>
        /// Numeric values follow declaration order, so inserting a member shifts all later values.
        /// </summary>
        G3_07_V1,

        G4_00_V1,

        G4_00_V5,   

        G4_00_V6,   

        G4_00_V7,   

    }
   
    

    /// <summary>
    /// Indicates product version group.
    /// </summary>
    [Serializable]
    public enum VersionGroup
    {
        /// <summary>
        /// Indicates undefined version.
        /// </summary>
        Undefined,

        G3_07,
       
        G4_00
    }
}
