using System;
using System.Diagnostics;
using System.IO;
using Common;
using ZenreVex.Database;

namespace SwitchDatabase
{
	/// <summary>
	/// Started by the database settings page (ConfigDatabaseViewModel) with the host, port, user,
	/// password and database chosen, as the tracker shuts down: saves them as the server to use and
	/// starts the tracker again once it has closed.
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

		public static void Save(string[] args)
		{
			ConfigDbServer.I.SetCustomServer(new ServerConnection { Host = args[0], Port = int.Parse(args[1]), User = args[2], Password = args[3] }, args[4]).Save();
		}
	}
}
