// Stand-in for the studio's remote server (not in the first commit, and it can't be had): it
// publishes IServiceFactory.rem over the sfp:// channel on this machine's loopback and answers
// the client's jobs from the database, through TeltaTix.SharedData's records and procedures, and
// with files from a folder.
// Start: mono RemoteServer.exe <port> <files folder>; the database is named by the Npgsql
// connection string in the environment variable PS_DB.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using CommonLibrary.Network;
using DataAccessLayer.Common;

namespace RemoteServer
{
	class Program
	{
		/// <summary>
		/// Schemas/&lt;SchemaName&gt;.xml, Strings.xml, Update/, Workdir/&lt;workspace&gt;/ and Repository/.
		/// </summary>
		internal static string Files;

		static void Main(string[] args)
		{
			Hashtable props = new Hashtable();
			props["port"] = Convert.ToInt32(args[0]);
			props["rejectRemoteRequests"] = true;
			Files = Path.GetFullPath(args[1]);
			Database.DefaultConnectionString = Environment.GetEnvironmentVariable("PS_DB");
			ChannelServices.RegisterChannel(new TcpChannel(props, null, null), false);
			RemotingServices.Marshal(new ServiceFactory(), "IServiceFactory.rem");
			Console.WriteLine("Listening on sfp://localhost:{0}/IServiceFactory.rem", args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
