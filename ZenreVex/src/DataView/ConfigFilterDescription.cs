using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	/// <summary>
	/// How filter descriptions are written: the indent of nested lines and the font of each kind
	/// of line.
	/// </summary>
	[ProtoContract]
	public class ConfigFilterDescription : SingleFileObject<ConfigFilterDescription>
	{
		private static ConfigFilterDescription instance;
		public static ConfigFilterDescription I => instance ?? (instance = new ConfigFilterDescription().Load());

		[ProtoMember(1)]
		public string Indent = "    ";

		[ProtoMember(2)]
		public FontOptions Header1 = new FontOptions("white", 14) { IsBold = true };

		[ProtoMember(3)]
		public FontOptions PlayersActionFont = new FontOptions("#8BC34A", 12);

		[ProtoMember(4)]
		public FontOptions VillainsActionFont = new FontOptions("#FF8A65", 12);

		[ProtoMember(5)]
		public FontOptions DetailsFont = new FontOptions("#BDBDBD", 11);

		[ProtoMember(6)]
		public FontOptions FootnoteFont = new FontOptions("#9E9E9E", 10);

		[ProtoMember(7)]
		public FontOptions DisplayOptionsFont = new FontOptions("#BDBDBD", 11);
	}
}
