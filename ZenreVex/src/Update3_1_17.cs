using System;
using System.IO;
using Common;
using ZenreVex.Common;

namespace ZenreVex
{
	/// <summary>
	/// Settings files moved from Config in the working folder to SingleFileObject.ConfigDirectory
	/// (as ConfigDbServer.Load does for its own file): the ones still at the old place are moved,
	/// unless the new place already has a file of that name.
	/// </summary>
	public class Update3_1_17 : IFirstRunUpdate
	{
		public void Run()
		{
			string oldDirectory = Environment.CurrentDirectory + "\\Config";
			if (!Directory.Exists(oldDirectory))
				return;

			DirectoryHelper.CreateIfNotExists(SingleFileObject.ConfigDirectory);
			foreach (string file in Directory.GetFiles(oldDirectory, "*.cg"))
			{
				string newFile = SingleFileObject.ConfigDirectory + "\\" + Path.GetFileName(file);
				if (File.Exists(newFile))
					continue;

				LogSessions.Config.LogMessage($"Moving {file} to {newFile}");
				File.Move(file, newFile);
			}
		}
	}
}
