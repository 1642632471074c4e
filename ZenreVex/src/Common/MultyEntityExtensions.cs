using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	/// <summary>
	/// Looks up saved entities by id in the loaded repository of their type. An id of 0 never
	/// refers to an entity.
	/// </summary>
	public static class MultyEntityExtensions
	{
		/// <summary>
		/// Null when no loaded entity of type T has this id.
		/// </summary>
		public static T GetEntity<T>(this int id) where T : MultiEntity
		{
			if (id == 0)
				return null;

			return Workflow.GetOrThrow<Repository<T>>().GetById(id);
		}

		public static T GetEntityOrThrow<T>(this int id) where T : MultiEntity
		{
			T entity = id.GetEntity<T>();
			if (entity == null)
				throw new InvalidOperationException($"{typeof(T).Name} with id {id} is not loaded");

			return entity;
		}

		public static bool IsValidEntityId<T>(this int id) where T : MultiEntity
		{
			return id.GetEntity<T>() != null;
		}

		public static Filter GetFilter(this int id)
		{
			return id.GetEntity<Filter>();
		}

		/// <summary>
		/// The Id of the loaded filter group whose ShortId (the id statistics keep it under) this
		/// is; 0 when there is none.
		/// </summary>
		public static int GetFilterGroupLongId(this int shortId)
		{
			return Workflow.GetOrThrow<Repository<FilterGroup>>().ListObjects.FirstOrDefault(x => x.ShortId == shortId)?.Id ?? 0;
		}

		/// <summary>
		/// One item per id, in order, with null for an id that refers to no loaded filter.
		/// </summary>
		public static IEnumerable<Filter> GetFilters(this IEnumerable<int> ids)
		{
			return ids.GetEntities<Filter>();
		}

		/// <summary>
		/// One item per id, in order, with null for an id that refers to no loaded entity.
		/// </summary>
		public static IEnumerable<T> GetEntities<T>(this IEnumerable<int> ids) where T : MultiEntity
		{
			return ids.Select(x => x.GetEntity<T>());
		}

		/// <summary>
		/// Writes the entity to its file in its own folder (PathDirectory), or in the folder of T
		/// when it has none, and returns it.
		/// </summary>
		public static T SaveEntity<T>(this T entity) where T : MultiEntity
		{
			string directory = entity.PathDirectory ?? PathsProvider.GetAbsoluteDir<T>();
			DirectoryHelper.CreateIfNotExists(directory);
			new SaveLoadObjectProto().SaveObject(System.IO.Path.Combine(directory, entity.GetFileName()), entity);
			return entity;
		}

		/// <summary>
		/// The name of the entity's file: its Name with the characters a file name may not hold
		/// replaced, followed by extension, or by the plain extension of T when extension is null;
		/// for example a filter "3bet/4bet" gives "3bet_4bet.filter".
		/// </summary>
		public static string GetFileName<T>(this T entity, string extension = null) where T : MultiEntity
		{
			return FileHelper.ReplaceRestrictedCharsInFileName(entity.Name) + (extension ?? PathsProvider.GetExtension<T>());
		}
	}
}
