// Stand-in for the maker's CommonLibrary delegate helpers (not in the first commit): raises a
// client event with its arguments.
namespace CommonLibrary
{
	public delegate void GenericEventHandler<T>(T arg);
	public delegate void GenericEventHandler<T1, T2>(T1 arg1, T2 arg2);
	public delegate void GenericEventHandler<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

	public static class DelegateHelper
	{
		public static void Fire<T>(GenericEventHandler<T> handler, T arg) { handler(arg); }

		public static void Fire<T1, T2>(GenericEventHandler<T1, T2> handler, T1 arg1, T2 arg2) { handler(arg1, arg2); }

		public static void Fire<T1, T2, T3>(GenericEventHandler<T1, T2, T3> handler, T1 arg1, T2 arg2, T3 arg3) { handler(arg1, arg2, arg3); }
	}
}
