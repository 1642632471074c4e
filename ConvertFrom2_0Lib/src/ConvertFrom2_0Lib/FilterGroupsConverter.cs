/*
 * Migrates .fgroup filter group files from Config\FilterGroups into the new FilterGroup type. Old
 * files are read with a protobuf loader built on the old protobuf model. Results are written with
 * a default protobuf saver into the new type's relative directory, under the name the entity
 * extension gives.
 */
using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Model;
using System;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
	public class FilterGroupsConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertFilterGroups()
		{
			RefactoredObjectConverter.ConvertAll<ConvertFrom2_0Lib.Old.FilterGroup>
				(Environment.CurrentDirectory + @"\Config\FilterGroups", ".fgroup", oldGroup =>
			{
				ZenreVex.Model.FilterGroup newGroup = ConvertFilterGroup(oldGroup);
				// This call sits inside the per-file callback, so it repeats for every file, but
				// it always runs before that file is saved.
				DirectoryHelper.CreateIfNotExists(Environment.CurrentDirectory + PathsProvider.GetRelativeDir<ZenreVex.Model.FilterGroup>());
				new SaveLoadObjectProto().SaveObject<ZenreVex.Model.FilterGroup>(Environment.CurrentDirectory +
					PathsProvider.GetRelativeDir<ZenreVex.Model.FilterGroup>() +
					"\\" + ZenreVex.Common.MultyEntityExtensions.GetFileName(newGroup, null), newGroup);
			}
			, false, new SaveLoadObjectProto(ProtobufOldModel.Model));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ZenreVex.Model.FilterGroup ConvertFilterGroup(ConvertFrom2_0Lib.Old.FilterGroup oldGroup)
		{
			// Copies all eight fields one to one and transforms none of them.
			return new ZenreVex.Model.FilterGroup()
			{
				Abbreviation = oldGroup.Abbreviation,
				Color = oldGroup.Color,
				Description = oldGroup.Description,
				FilterId = oldGroup.FilterId,
				Id = oldGroup.Id,
				IsBase = oldGroup.IsBase,
				IsWeak = oldGroup.IsWeak,
				Name = oldGroup.Name
			};
		}
	}
}
