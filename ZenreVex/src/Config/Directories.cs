/*
 * Builds the Config and Images paths from Root on each access. For example, Root C:\App gives
 * C:\App\Config\Images.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenreVex.Config
{
	/// <summary>
	/// Handles all directories paths
	/// </summary>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class Directories
	{
		public static string Root = Environment.CurrentDirectory;
		public static string Config => Root + @"\Config";
		public static string Images => Config + @"\Images";		
	}
}
