// Stand-in for the maker's CommonLibrary: namespaces that the schema library (002) imports but
// takes nothing from.
namespace CommonLibrary.BusinessInterface { internal class Placeholder { } }
namespace Errors { internal class Placeholder { } }
