using System;
using System.Diagnostics;
using System.IO;
using Common;
using ZenreVex.Database;

namespace SwitchDatabase
{
	/// <summary>
	/// Started by the database settings page (ConfigDatabaseViewModel) with the host, port, user,
	/// password and database chosen, as the tracker shuts down: saves them as the database to use
	/// and starts the tracker again once it has closed.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Save(args);
			foreach (Process tracker in Process.GetProcessesByName("CalsaLia"))
				tracker.WaitForExit();
			Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalsaLia.exe"));
		}

		/// <summary>
		/// Another database on the bundled server in use keeps the bundled server, which the
		/// tracker starts and stops itself; any other choice is saved as the custom server.
		/// </summary>
		public static void Save(string[] args)
		{
			var config = ConfigDbServer.I;
			var connection = new ServerConnection { Host = args[0], Port = int.Parse(args[1]), User = args[2], Password = args[3] };
			if (!config.IsUsingCustomServer && connection.Host == config.BundledServerConnection.Host && connection.Port == config.BundledServerConnection.Port)
				config.BundledServerDatabaseName = args[4];
			else
				config.SetCustomServer(connection, args[4]);
			config.Save();
		}
	}
}
