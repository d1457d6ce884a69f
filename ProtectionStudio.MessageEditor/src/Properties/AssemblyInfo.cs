using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Message Editor")]
[assembly: AssemblyProduct("Message Editor")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.2.0.0")]
[assembly: AssemblyFileVersion("1.2.0.0")]
