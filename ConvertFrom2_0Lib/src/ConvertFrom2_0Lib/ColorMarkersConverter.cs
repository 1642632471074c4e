/*
 * Migrates per-player color markers from old XML .cm files in the ColorMarkers folder into JSON
 * files for the new model. Each old marker is copied field by field and then looked up in the
 * shared ConfigColorMarkers list. If a match is found, its values replace the copied ones.
 * Otherwise the copied marker is appended to the list and the configuration is saved.
 */
using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
	public class ColorMarkersConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertColorMarkers()
		{
			// The target directory has to exist before the callback saves the first file.
			DirectoryHelper.CreateIfNotExists(PathsProvider.GetAbsoluteDir<ZenreVex.Model.PlayerColorMarker>());
			RefactoredObjectConverter.
				ConvertAll<ConvertFrom2_0Lib.Old.PlayerColorMarker>
				(Environment.CurrentDirectory + "\\ColorMarkers", ".cm",
				(oldMarker) =>
				{
					ZenreVex.Model.PlayerColorMarker newMarker = ConvertPlayerColorMarker(oldMarker);
					// The lookup matches by Id, or by equal Color and IsReg, so an existing entry
					// can be reused even when its Id differs. The first match in list order wins.
					ZenreVex.Model.ColorMarker marker = ZenreVex.Config.ConfigColorMarkers.I.ColorMarkers.FirstOrDefault(x => x.Id.Equals(oldMarker.ColorMarker.Id)
					|| (x.Color == oldMarker.ColorMarker.Color
					&& x.IsReg == oldMarker.ColorMarker.IsReg));
					if (marker != null)
					{
						newMarker.ColorMarker.Id = marker.Id;
						newMarker.ColorMarker.Color = marker.Color;
						newMarker.ColorMarker.IsReg = marker.IsReg;
						newMarker.ColorMarker.Description = marker.Description;
					}
					else
					{
						// The configuration is saved once for each unmatched marker, and later
						// files can match the entry just added.
						ZenreVex.Config.ConfigColorMarkers.I.ColorMarkers.Add(newMarker.ColorMarker);
						ZenreVex.Config.ConfigColorMarkers.I.Save();
					}
					// The file name is built from the nickname with restricted characters
					// replaced, a comma, the room abbreviation and the type's extension. For
					// example, Bob in a room abbreviated XX gives Bob,XX plus that extension.
					new SaveLoadObjectJson().SaveObject<ZenreVex.Model.PlayerColorMarker>
														(PathsProvider.GetAbsoluteDir<ZenreVex.Model.PlayerColorMarker>() +
														"\\" + FileHelper.ReplaceRestrictedCharsInFileName(newMarker.Player.Nickname) +
														"," + newMarker.Player.Room.ToAbbreviation() +
														 PathsProvider.GetExtension<ZenreVex.Model.PlayerColorMarker>(), newMarker);
				}
				, false, new SaveLoadObjectXML()
			);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ZenreVex.Model.PlayerColorMarker ConvertPlayerColorMarker(ConvertFrom2_0Lib.Old.PlayerColorMarker oldMarker)
		{
			return new ZenreVex.Model.PlayerColorMarker()
			{
				Player = new NicknameRoom() { Nickname = oldMarker.Player.Nickname, Room = oldMarker.Player.Room },
				ColorMarker = ConvertColorMarker(oldMarker.ColorMarker)
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ZenreVex.Model.ColorMarker ConvertColorMarker(ConvertFrom2_0Lib.Old.ColorMarker oldMarker)
		{
			return new ZenreVex.Model.ColorMarker
			{
				Color = oldMarker.Color,
				Description = oldMarker.Description,
				Id = oldMarker.Id,
				IsReg = oldMarker.IsReg
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertColorMarkersConfig()
		{

		}
	}
}
