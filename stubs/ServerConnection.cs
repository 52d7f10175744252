// Stand-in for SQL Server and the SMO connection classes: a server is the XML file
// <ServerInstance>.xml in the folder that REPLICATION_SERVERS names (default: "servers" beside
// the program). See servers/ for the format.
using System;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.SqlServer.Management.Common
{
	public sealed class ServerConnection
	{
		public string ServerInstance { get; set; }
		public int ConnectTimeout { get; set; }
		internal XElement Server { get; private set; }

		public void Connect()
		{
			string folder = Environment.GetEnvironmentVariable("REPLICATION_SERVERS") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers");
			string file = Path.Combine(folder, ServerInstance + ".xml");
			if (!File.Exists(file))
				throw new ConnectionFailureException("Failed to connect to server " + ServerInstance + ".");
			Server = XElement.Load(file);
		}

		public void Disconnect()
		{
			Server = null;
		}
	}

	public sealed class ConnectionFailureException : Exception
	{
		public ConnectionFailureException(string message) : base(message)
		{
		}
	}
}
