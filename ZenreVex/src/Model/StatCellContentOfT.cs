using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the value of the entity of type T whose id is EntityId.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatCellContent<T> : StatCellContent, IMultiEntityContainer<T>
		where T : MultiEntity
	{
		public StatCellContent()
		{
		}

		/// <summary>
		/// Content showing the given entity's value; null gives id 0.
		/// </summary>
		public StatCellContent(T entity)
		{
			EntityId = entity?.Id ?? 0;
		}

		int IMultiEntityContainer<T>.EntityId
		{
			get { return EntityId; }
			set { EntityId = value; }
		}

		int IMultiEntityContainer.EntityId => EntityId;
	}
}
