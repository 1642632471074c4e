using ConvertFrom2_0Lib.Old;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System;

namespace ConvertFrom2_0Lib
{
	/// <summary>
	/// Turns the 2.0 templates that HUD and popup cells apply into Template entities.
	/// </summary>
	public class TemplatesConverter
	{
		public void ConvertFonts()
		{
			RefactoredObjectConverter.ConvertAll<FontTemplate>(
				Environment.CurrentDirectory + "\\Config\\Fonts", ".font",
				oldFont =>
				{
					Template<FontOptions> font = ConvertFont(oldFont);
					font.SaveEntity();
				},
				false, new SaveLoadObjectProto(ProtobufOldModel.Model));
		}

		/// <summary>
		/// Keeps the Id, so cells that applied the font still find it.
		/// </summary>
		public Template<FontOptions> ConvertFont(FontTemplate oldFont)
		{
			return new Template<FontOptions>
			{
				Id = oldFont.Id,
				Name = oldFont.Name,
				IsBase = oldFont.IsBase,
				Value = new FontOptions(oldFont.Foreground, oldFont.FontSize)
				{
					IsBold = oldFont.IsBold,
					IsUnderlined = oldFont.IsUnderlined
				}
			};
		}
	}
}
