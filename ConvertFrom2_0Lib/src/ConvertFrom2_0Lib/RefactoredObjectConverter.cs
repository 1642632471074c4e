using Common;
using System;
using System.IO;
using System.Linq;

namespace ConvertFrom2_0Lib
{
	/// <summary>
	/// Turns every file of an old type in a folder into the new type, one file at a time.
	/// </summary>
	public static class RefactoredObjectConverter
	{
		/// <summary>
		/// Loads each file of dirPath with the given extension as a TOld, deletes it and hands the
		/// object to convert, which saves the new one. The old file goes first because the new one
		/// may take its path. A file that cannot be read is logged and left where it is; when
		/// convert throws, the error is logged and the old file put back. A missing folder
		/// converts nothing.
		/// </summary>
		public static void ConvertAll<TOld>(string dirPath, string extension, Action<TOld> convert, bool includeSubdirectories, ISaveLoadObjectService loadService)
		{
			if (!Directory.Exists(dirPath))
				return;

			// The paths are all listed before the first conversion, so files written meanwhile
			// are not picked up.
			string[] paths = Directory.GetFiles(dirPath, "*" + extension, includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
				.Where(x => string.Equals(Path.GetExtension(x), extension, StringComparison.OrdinalIgnoreCase))
				.ToArray();

			foreach (string path in paths)
			{
				TOld oldObject;
				try
				{
					oldObject = loadService.LoadObject<TOld>(path);
				}
				catch (Exception ex)
				{
					Logger.Main.LogException($"Error when load {typeof(TOld)} from \n{path}", ex);
					continue;
				}

				if (oldObject == null)
				{
					Logger.Main.LogWarning($"{path} does not hold a {typeof(TOld)} and is not converted");
					continue;
				}

				byte[] oldFile = File.ReadAllBytes(path);
				File.Delete(path);
				try
				{
					convert(oldObject);
				}
				catch (Exception ex)
				{
					Logger.Main.LogException($"Error when convert {typeof(TOld)} from \n{path}", ex);
					if (!File.Exists(path))
						File.WriteAllBytes(path, oldFile);
				}
			}
		}
	}
}
