using System.Runtime.CompilerServices;

// The legacy builder configuration (LegacyBuilderConfig, LegacySchema) is internal; the tests reach it.
[assembly: InternalsVisibleTo("ProtectionStudio.Tests")]
