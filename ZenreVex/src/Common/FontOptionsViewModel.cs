/*
 * Copies four font settings between a FontOptions and editable properties: SetModel reads them
 * from the model, and GetModel writes them back into the given model and returns it.
 */
using Common;

namespace ZenreVex.Common
{
	public class FontOptionsViewModel : ViewModelBase<FontOptions>
	{
		public string Foreground { get; set; }

		public double FontSize { get; set; }

		public bool IsBold { get; set; }

		public bool IsUnderlined { get; set; }

		public FontOptionsViewModel(FontOptions model) : base(model)
		{
		}

		public override void SetModel(FontOptions model)
		{
			Foreground = model.Foreground;
			FontSize = model.FontSize;
			IsBold = model.IsBold;
			IsUnderlined = model.IsUnderlined;
		}

		/// <summary>
		/// UnderlineOffset and UnderlineOpacity are not copied, so the given model keeps its own.
		/// </summary>
		public override FontOptions GetModel(FontOptions model)
		{
			model.Foreground = Foreground;
			model.FontSize = FontSize;
			model.IsBold = IsBold;
			model.IsUnderlined = IsUnderlined;
			return model;
		}
	}
}
