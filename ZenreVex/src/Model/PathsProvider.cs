using System;
using System.Collections.Generic;
using System.IO;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.Model
{
	/// <summary>
	/// Folder and file extensions of each stored entity type. Folders are relative to the working
	/// directory, the one the program was started in.
	/// </summary>
	public static class PathsProvider
	{
		static readonly Dictionary<Type, EntityFiles> entityFiles = new Dictionary<Type, EntityFiles>
		{
			{ typeof(Filter), new EntityFiles("Filters", ".filter", ".lfilter") },
			{ typeof(ExpressionStat), new EntityFiles("ExpressionStats", ".estat", ".lestat") },
			{ typeof(HudProfile), new EntityFiles("Huds", ".hud", ".lhud") },
			{ typeof(PopupProfile), new EntityFiles("Popups", ".popup", ".lpopup") },
			{ typeof(FilterGroup), new EntityFiles("FilterGroups", ".fgroup", null) },
			{ typeof(Template<FontOptions>), new EntityFiles("FontTemplates", ".font", null) },
			{ typeof(Template<CellBackground>), new EntityFiles("BackgroundTemplates", ".background", null) },
			{ typeof(Template<BorderOptions>), new EntityFiles("BorderTemplates", ".border", null) },
			{ typeof(PlayerColorMarker), new EntityFiles("ColorMarkers", ".cmarker", null) },
			{ typeof(PlayerNotes), new EntityFiles("Notes", ".notes", null) },
			{ typeof(RangeResearch.RangeReport), new EntityFiles("RangeReports", ".rreport", null) },
			{ typeof(Badge), new EntityFiles("Badges", ".badge", null) },
			{ typeof(PlayerAlias), new EntityFiles("PlayerAliases", ".alias", null) },
		};

		/// <summary>
		/// Folder relative to the working directory, starting with a separator, for example
		/// "\Config\Filters", so it can be appended straight to any root folder.
		/// </summary>
		public static string GetRelativeDir<T>()
		{
			return Path.DirectorySeparatorChar + "Config" + Path.DirectorySeparatorChar + GetEntityFiles<T>().Folder;
		}

		public static string GetAbsoluteDir<T>()
		{
			return Environment.CurrentDirectory + GetRelativeDir<T>();
		}

		/// <summary>
		/// Folder the files of removed entities are moved to, "\Config\Bin" under the working
		/// directory, so a removal can still be undone by hand.
		/// </summary>
		public static string BinDirectory
		{
			get { return Environment.CurrentDirectory + Path.DirectorySeparatorChar + "Config" + Path.DirectorySeparatorChar + "Bin"; }
		}

		/// <summary>
		/// Extension of a plain (unencrypted) file, with its leading dot.
		/// </summary>
		public static string GetExtension<T>()
		{
			return GetEntityFiles<T>().Extension;
		}

		/// <summary>
		/// Extension of a file encrypted with the pack key, with its leading dot; null for a type
		/// that is never locked into a pack.
		/// </summary>
		public static string GetExtensionLocked<T>()
		{
			return GetEntityFiles<T>().ExtensionLocked;
		}

		static EntityFiles GetEntityFiles<T>()
		{
			if (!entityFiles.TryGetValue(typeof(T), out var files))
				throw new ArgumentException($"No folder or file extension is defined for {typeof(T).Name}.");
			return files;
		}

		class EntityFiles
		{
			public readonly string Folder;
			public readonly string Extension;
			public readonly string ExtensionLocked;

			public EntityFiles(string folder, string extension, string extensionLocked)
			{
				Folder = folder;
				Extension = extension;
				ExtensionLocked = extensionLocked;
			}
		}
	}
}
