using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved badge that a player earns when its statistical expression holds.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Badge : MultiEntity
	{
		[ProtoMember(1)]
		public StatisticalExpression StatisticalExpression;

		/// <summary>
		/// Name of the image file in Directories.Images, without the directory.
		/// </summary>
		[ProtoMember(2)]
		public string ImageFileName;

		[ProtoMember(3)]
		public string Text;

		/// <summary>
		/// True when the badge shows its Text rather than its image.
		/// </summary>
		[ProtoMember(4)]
		public bool IsText;

		[ProtoMember(5)]
		public BorderOptions Border;

		[ProtoMember(6)]
		public FontOptions FontOptions;

		[ProtoMember(7)]
		public string Background;

		/// <summary>
		/// The image file's full path under Directories.Images.
		/// </summary>
		public string ImageFilePath => Directories.Images + "\\" + ImageFileName;
	}
}
