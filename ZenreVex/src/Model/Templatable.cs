using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Options of type T (a font, a cell background, a border) set on the item itself or taken
	/// from the saved template whose id is TemplateId.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class Templatable<T> where T : class
	{
		/// <summary>
		/// 0 when the options are set on the item itself.
		/// </summary>
		[ProtoMember(1)]
		public int TemplateId;

		[ProtoMember(2)]
		public T OwnValue;

		public Templatable()
		{
		}

		public Templatable(T value)
		{
			OwnValue = value;
		}

		/// <summary>
		/// The template's options while the template is loaded, else the item's own.
		/// </summary>
		public T Value => TemplateId.GetEntity<Template<T>>()?.Value ?? OwnValue;

		/// <summary>
		/// Refers to a loaded template, or has options of its own.
		/// </summary>
		public bool IsValid()
		{
			return TemplateId != 0 ? TemplateId.IsValidEntityId<Template<T>>() : OwnValue != null;
		}
	}
}
