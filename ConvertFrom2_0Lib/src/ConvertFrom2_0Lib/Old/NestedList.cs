using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A list inside a list: protobuf cannot store a list of lists directly, so each inner list is
	/// wrapped.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NestedList<T>
	{
		[ProtoMember(1)]
		public List<T> List = new List<T>();
	}
}
