using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// The description of a filter drawn in a text block; kept apart from Filter so that the
	/// filter model loads no WPF type.
	/// </summary>
	public static class FilterDescriptionExtensions
	{
		/// <summary>
		/// The filter described line by line: its name when asked, its own description, then,
		/// unless the automatic description is hidden, the actions of each street (alternative
		/// rows joined by "OR") and the hand options.
		/// </summary>
		public static TextBlock GetDescriptionView(this Filter filter, bool withName = false)
		{
			var config = ConfigFilterDescription.I;
			var inlines = new List<Inline>();
			if (withName)
				inlines.Add(new Run(filter.Name).WithFontOptions(config.Header1));
			if (!string.IsNullOrWhiteSpace(filter.Description))
				inlines.Add(new Run(filter.Description).WithFontOptions(config.DetailsFont));

			if (!filter.IsAutoDescriptionHidden)
			{
				foreach (var street in filter.Streets.Where(x => x.ActionRows.Any(r => r.Actions.Count > 0)).OrderBy(x => x.Street))
				{
					inlines.Add(new Run(street.Street.ToString().ToUpper()).WithFontOptions(config.Header1));
					var rows = street.ActionRows.Where(x => x.Actions.Count > 0).ToList();
					for (int i = 0; i < rows.Count; i++)
					{
						if (i > 0)
							inlines.Add(new Run("OR").WithFontOptions(config.FootnoteFont));
						inlines.AddRange(rows[i].Actions.SelectMany(x => x.GetDescriptionInlines()));
					}
				}

				if (filter.HandOptions.Count > 0)
				{
					inlines.Add(new Run("HAND OPTIONS").WithFontOptions(config.Header1));
					inlines.AddRange(AutoDescriptionHelper.GetDescription(filter.HandOptions, AutoDescriptionHelper.GetDescription));
				}
			}

			var tb = new TextBlock();
			for (int i = 0; i < inlines.Count; i++)
			{
				if (i > 0)
					tb.Inlines.Add(new LineBreak());
				tb.Inlines.Add(inlines[i]);
			}

			return tb;
		}
	}
}
