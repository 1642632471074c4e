/*
 * Builds the WPF element that shows one badge. An image badge becomes a square border sized from
 * the general data-view config, holding the badge's image file if that file exists. A text badge
 * becomes a border around a styled text block. The badge's name is shown as a tooltip only when
 * DisplayTooltip is set before GetRootView runs.
 */
using System.IO;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Image = System.Windows.Controls.Image;

namespace ZenreVex.DataView
{
	public class BadgeViewLogical : FrameworkElementLogical
	{
		private readonly Badge badge;
		public static ImageCache ImageCache = Workflow.Get<ImageCache>();

		public bool DisplayTooltip;

		public BadgeViewLogical(Badge badge)
		{
			this.badge = badge;
		}

		public override System.Windows.FrameworkElement GetRootView()
		{
			// Image badges keep the configured square size and background even when the file is
			// missing, because the border is then just left without a child.
			if (!badge.IsText)
			{
				var border = new System.Windows.Controls.Border()
					.WithBorderOptions(badge.Border);

				border.Height = ConfigDataViewGeneral.I.BadgesSize;
				border.Width = ConfigDataViewGeneral.I.BadgesSize;

				Image image = null;

				if (badge.ImageFileName != null && File.Exists(badge.ImageFilePath))
				{
					image = new System.Windows.Controls.Image();
					image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(badge.ImageFilePath));
				}

				border.Child = image;

				border.Background = badge.Background.ToBrush();

				// DisplayTooltip is read only while the view is built, so changing it later does
				// not affect an element that already exists.
				if(DisplayTooltip)
					border.ToolTip = badge.Name;

				return border;
			}

			return new System.Windows.Controls.Border
			{
				Child = new System.Windows.Controls.TextBlock() { Text = badge.Text }
					.WithFontOptions(badge.FontOptions),
				Background = badge.Background.ToBrush(),
				ToolTip = DisplayTooltip ? badge.Name : null
			}
			.WithBorderOptions(badge.Border);
		}

		public override string ToString()
		{
			// The null-conditional lets ToString still produce text when badge is null.
			return $"[B: {badge?.Name}]";
		}
	}
}
