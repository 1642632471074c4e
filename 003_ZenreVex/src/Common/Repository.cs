using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
	/// <summary>
	/// The loaded entities of one type, looked up by id or by name. Registered in Workflow under
	/// Repository&lt;T&gt;, one per entity type.
	/// </summary>
	public class Repository<T> where T : MultiEntity
	{
		readonly List<T> objects = new List<T>();

		public void AddObject(T entity)
		{
			objects.Add(entity);
		}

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

		public T FindOrThrow(string name)
		{
			T entity = GetByName(name);
			if (entity == null)
				throw new InvalidOperationException($"{typeof(T).Name} \"{name}\" is not loaded");

			return entity;
		}
	}
}
