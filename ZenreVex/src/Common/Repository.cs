using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	/// <summary>
	/// The loaded entities of one type, looked up by id or by name. Registered in Workflow under
	/// Repository&lt;T&gt;, one per entity type.
	/// </summary>
	public class Repository<T> where T : MultiEntity
	{
		readonly List<T> objects = new List<T>();

		/// <summary>
		/// An empty repository that is kept in memory only.
		/// </summary>
		public Repository()
		{
		}

		/// <summary>
		/// A repository of the entities stored as files with the given extension in directory, read
		/// and written with saveLoad; binDirectory is where files of removed entities go.
		/// </summary>
		public Repository(SaveLoadObjectProto saveLoad, string directory, string extension, string binDirectory)
		{
			SaveLoad = saveLoad;
			Directory = directory;
			Extension = extension;
			BinDirectory = binDirectory;
		}

		public SaveLoadObjectProto SaveLoad { get; }

		public string Directory { get; }

		public string Extension { get; }

		public string BinDirectory { get; }

		public void AddObject(T entity)
		{
			objects.Add(entity);
		}

		/// <summary>
		/// Takes the entity out of the loaded ones; its file stays.
		/// </summary>
		public void RemoveObject(T entity)
		{
			objects.Remove(entity);
		}

		/// <summary>
		/// Takes the entity out of the loaded ones, publishes it as deleted and moves its file, when
		/// it has one, to BinDirectory.
		/// </summary>
		public void DeleteObject(T entity)
		{
			RemoveObject(entity);
			Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Publish(entity);
			string file = Path.Combine(entity.PathDirectory ?? PathsProvider.GetAbsoluteDir<T>(), entity.GetFileName());
			if (!File.Exists(file))
				return;

			DirectoryHelper.CreateIfNotExists(BinDirectory);
			string binFile = Path.Combine(BinDirectory, Path.GetFileName(file));
			File.Delete(binFile);
			File.Move(file, binFile);
		}

		/// <summary>
		/// The loaded entities, in the order they were added.
		/// </summary>
		public List<T> ListObjects => objects.ToList();

		/// <summary>
		/// Null when no entity has this id.
		/// </summary>
		public T GetById(int id)
		{
			return objects.FirstOrDefault(x => x.Id == id);
		}

		/// <summary>
		/// The first entity whose name equals name exactly (case-sensitive); null when there is
		/// none.
		/// </summary>
		public T GetByName(string name)
		{
			return objects.FirstOrDefault(x => x.Name == name);
		}

		/// <summary>
		/// The source takes the target's place: its id, its folder and its place in the repository,
		/// and is saved there.
		/// </summary>
		public void Overwrite(T source, T target)
		{
			objects.Remove(source);
			int index = objects.IndexOf(target);
			source.Id = target.Id;
			source.PathDirectory = target.PathDirectory;
			if (index == -1)
				objects.Add(source);
			else
				objects[index] = source;
			source.SaveEntity();
		}

		public T FindOrThrow(string name)
		{
			T entity = GetByName(name);
			if (entity == null)
				throw new InvalidOperationException($"{typeof(T).Name} \"{name}\" is not loaded");

			return entity;
		}
	}
}
