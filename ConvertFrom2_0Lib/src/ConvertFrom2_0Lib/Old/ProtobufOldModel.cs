using ProtoBuf.Meta;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The protobuf model the old 2.0 files are read with. It is kept apart from protobuf-net's
	/// default model, in which ZenreVex registers the new entity hierarchy, so the old types, many
	/// named like the new ones, never get into it.
	/// </summary>
	public static class ProtobufOldModel
	{
		public static readonly TypeModel Model = CreateModel();

		static TypeModel CreateModel()
		{
			RuntimeTypeModel model = TypeModel.Create();
			// The root types of the old files; the types they hold are added from their attributes
			// when first met.
			model.Add(typeof(Filter), true);
			model.Add(typeof(FilterGroup), true);
			model.Add(typeof(ConfigBetSizing), true);
			model.Add(typeof(HudProfile), true);
			model.Add(typeof(PopupProfile), true);
			model.Add(typeof(FontTemplate), true);
			return model;
		}
	}
}
