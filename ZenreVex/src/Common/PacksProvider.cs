using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	/// <summary>
	/// Key and IV that encrypt locked pack files (AES). Neither ships with the program: each is
	/// read, Base64 encoded, from a setting in the environment, ZENREVEX_PACK_KEY (16, 24 or 32
	/// bytes) and ZENREVEX_PACK_IV (16 bytes), every time it is asked for.
	/// </summary>
	public static class PacksProvider
	{
		public const string KeySettingName = "ZENREVEX_PACK_KEY";
		public const string IVSettingName = "ZENREVEX_PACK_IV";

		/// <summary>
		/// The packs the loaded filters, expression stats, HUDs and popups come from; null until
		/// CheckUserPacksIds has run.
		/// </summary>
		public static HashSet<string> UsedPacksIds;

		public static void CheckUserPacksIds()
		{
			UsedPacksIds = new HashSet<string>(PackIds<Filter>().Concat(PackIds<ExpressionStat>()).Concat(PackIds<HudProfile>()).Concat(PackIds<PopupProfile>()));
		}

		static IEnumerable<string> PackIds<T>() where T : MultiEntity
		{
			return Workflow.GetOrThrow<Repository<T>>().ListObjects.Where(x => x.IsLocked).Select(x => x.PackId);
		}

		public static byte[] Key
		{
			get
			{
				byte[] key = ReadSetting(KeySettingName);
				if (key.Length != 16 && key.Length != 24 && key.Length != 32)
					throw new InvalidOperationException($"{KeySettingName} must hold 16, 24 or 32 bytes, not {key.Length}.");
				return key;
			}
		}

		public static byte[] IV
		{
			get
			{
				byte[] iv = ReadSetting(IVSettingName);
				if (iv.Length != 16)
					throw new InvalidOperationException($"{IVSettingName} must hold 16 bytes, not {iv.Length}.");
				return iv;
			}
		}

		static byte[] ReadSetting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrWhiteSpace(value))
				throw new InvalidOperationException($"The pack setting {name} is not set; set it to the Base64 text of the pack value.");
			try
			{
				return Convert.FromBase64String(value.Trim());
			}
			catch (FormatException ex)
			{
				throw new InvalidOperationException($"The pack setting {name} is not valid Base64.", ex);
			}
		}
	}
}
