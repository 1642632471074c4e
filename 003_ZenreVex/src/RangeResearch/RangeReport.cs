using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.RangeResearch
{
	/// <summary>
	/// A saved range research report: which players and hands it covers and how they are shown.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class RangeReport : MultiEntity
	{
		/// <summary>
		/// The one stat a custom-filter report is built for; null for other reports.
		/// </summary>
		[ProtoMember(1)]
		public Filter CustomFilter;

		public bool IsCustomFilterReport => CustomFilter != null;
	}
}
