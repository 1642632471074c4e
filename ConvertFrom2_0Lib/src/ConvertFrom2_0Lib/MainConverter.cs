/*
 * Runs the whole migration in a fixed order: filter groups, filters, HUD profiles, popups, fonts,
 * the single config files, then color markers and notes.
 */
using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Config;
using System;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
	public class MainConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Convert()
		{
			new FilterGroupsConverter().ConvertFilterGroups();
			FilterConverter.ConvertFilters();
			new PopupConverter().ConvertHudProfiles();
			new PopupConverter().ConvertPopups();
			new TemplatesConverter().ConvertFonts();
			// Runs before ConvertColorMarkers, which reads and extends ConfigColorMarkers.I.
			ConvertConfig();
			new ColorMarkersConverter().ConvertColorMarkers();
			NotesConverter.ConvertAllNotes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertConfig()
		{
			// Bet sizing is the only config here loaded with a protobuf loader; the other three
			// use the XML default.
			ConfigConverter.ConvertConfig<ConvertFrom2_0Lib.Old.ConfigBetSizing, ZenreVex.Config.ConfigBetSizing>(@"\Config\betSizing.cg", new SaveLoadObjectProto());
			ConfigConverter.ConvertConfig<ConvertFrom2_0Lib.Old.ConfigBoardGroups, ZenreVex.Config.ConfigBoardGroups>(@"\Config\boardGroups.cg");
			ConfigConverter.ConvertConfig<ConvertFrom2_0Lib.Old.ConfigPostflopDiagramGroups, ZenreVex.Config.ConfigPostflopDiagram>(@"\Config\postflopGroups.cg");
			ConfigConverter.ConvertConfigColorMarkers();
		}
	}
}
