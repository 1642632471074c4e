using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// How the stats of a 2.0 filter were built.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class BuildStatRules
	{
		[ProtoMember(1)]
		public bool DoNotBuildSecondDiagram;
	}
}
