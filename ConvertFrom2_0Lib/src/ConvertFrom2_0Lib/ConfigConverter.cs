/*
 * Migrates one config file: it loads the old type, XML unless another loader is passed, converts
 * it, saves the new object and deletes the old file.
 */
using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Config;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex;

namespace ConvertFrom2_0Lib
{
	public class ConfigConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TNew ConvertConfig<TOld, TNew>(string relativePath, ISaveLoadObjectService iLoadObjectService = null)
			where TOld : IOldConvert<TNew> where TNew : SingleFileObject<TNew>, new()
		{
			try
			{
				// A missing file returns null rather than throwing, so callers can run this
				// unconditionally.
				if (!System.IO.File.Exists(System.Environment.CurrentDirectory + relativePath)) return null;
				TOld oldConfig = (iLoadObjectService ?? new SaveLoadObjectXML()).LoadObject<TOld>(System.Environment.CurrentDirectory + relativePath);
				TNew newConfig = oldConfig.Convert();
				newConfig.Save();
				// The old file is deleted only after Save returns. If loading, converting or
				// saving fails, the file stays in place, the exception is logged and null is
				// returned.
				FileHelper.RemoveIfExists(System.Environment.CurrentDirectory + relativePath);
				return newConfig;
			}
			catch (Exception ex)
			{
				Common.Logger.Main.LogException($"Error when convert {typeof(TOld)} to {typeof(TNew)} from \n{relativePath}", ex);
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ZenreVex.Config.ConfigColorMarkers ConvertConfigColorMarkers()
		{
			return ConvertConfig<ConvertFrom2_0Lib.Old.ConfigColorMarkers, ZenreVex.Config.ConfigColorMarkers>(@"\Config\colorMarkers.cg");
		}
	}
}
