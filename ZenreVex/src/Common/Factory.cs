using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Makes new entities of one type. Registered in Workflow under Factory&lt;T&gt;, one per
	/// entity type.
	/// </summary>
	public class Factory<T> where T : MultiEntity
	{
		/// <summary>
		/// A deep copy of the entity (see CloneByProto) with a new unique id, so it can be changed
		/// and saved without touching the original. The copy is not added to any repository.
		/// </summary>
		public T CloneObject(T obj)
		{
			T clone = obj.CloneByProto();
			clone.Id = IdHelper.GenerateUniqueId();
			return clone;
		}

		/// <summary>
		/// A copy as above under a new name, added to the loaded repository of T so it can be found
		/// by its id. Without copyDescription the copy has no description, for a copy whose
		/// conditions the original's description no longer tells.
		/// </summary>
		public T CloneObject(string name, T obj, bool copyDescription = true)
		{
			T clone = CloneObject(obj);
			clone.Name = name;
			if (!copyDescription)
				clone.Description = null;
			Workflow.GetOrThrow<Repository<T>>().AddObject(clone);
			return clone;
		}
	}
}
