// Stand-in for the maker's CommonLibrary: a namespace that the client imports but takes nothing from.
namespace CommonLibrary.Common { internal class Placeholder { } }
