/*
 * Holds a table's row and column counts as a protobuf-serializable value that compares equal by
 * those two counts.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.Common
{
	[Serializable]
	[ProtoContract]
	public class TableSize:IEquatable<TableSize>
	{
		int rows;
		int columns;

		/// <summary>
		/// Leaves both counts at zero until they are set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TableSize()
		{
		}

		/// <summary>
		/// Takes columns before rows, the reverse of the proto numbering, so new TableSize(3, 2)
		/// has 3 columns and 2 rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TableSize(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
		}

		/// <summary>
		/// Serialization goes through these properties under numbers 1 and 2; the backing fields
		/// carry no attributes.
		/// </summary>
		[ProtoMember(1)]
		public int Rows
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return rows; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { rows = value; }
		}

		[ProtoMember(2)]
		public int Columns
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return columns; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { columns = value; }
		}

		/// <summary>
		/// Equality covers rows and columns only. A null argument throws because other is
		/// dereferenced.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(TableSize other)
		{
			return other.Rows == Rows && other.Columns == Columns;
		}
	}
}
