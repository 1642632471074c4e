using Common;

using MaterialDalronexDesign;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace ZenreVex.Common
{
    public static class UIElementExtensions
    {
		/// <summary>
		/// Packs this control into the <see cref="ScrollViewer"/> with dark style.
		/// </summary>
		/// <param name="el">The element.</param>
		/// <param name="focusable">Enables or disables keyboard focus within.</param>
		/// <returns>The new <see cref="ScrollViewer"/> instance.</returns>
		public static ScrollViewer PackedIntoDarkScrollViewer(this UIElement el, bool focusable = false)
		{
			// The style is looked up in application resources, so a missing
			// "ScrollViewerDarkStyle" key throws when this is called.
			return new ScrollViewer
			{
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				Style = (Style)Application.Current.FindResource("ScrollViewerDarkStyle"),
				Focusable = focusable,
				Content = el
			};
		}

		/// <summary>
		/// Wraps the element in a wrap panel of its own.
		/// </summary>
		public static WrapPanel PackedIntoWrapPanel(this UIElement el)
		{
			var wrapPanel = new WrapPanel();
			wrapPanel.Children.Add(el);
			return wrapPanel;
		}

		/// <summary>
		/// Packs this control into the <see cref="ClippingBorder"/>.
		/// </summary>
		/// <param name="el">The element.</param>
		/// <param name="cornerRadius">The corder radius.</param>
		/// <returns>The new <see cref="ClippingBorder"/> instance.</returns>
		public static ClippingBorder PackIntoClippingBorder(this UIElement el, double cornerRadius = 3)
		{
			// Wraps the element in a clipping border so its content is cut to rounded corners.
			return new ClippingBorder
			{
				Child = el,
				CornerRadius = new CornerRadius(cornerRadius)
			};
		}

		/// <summary>
		/// Packs this control into the <see cref="Border"/> with the specified background.
		/// </summary>
		/// <param name="el">The element.</param>
		/// <param name="background">The background.</param>
		/// <param name="cornerRadius">The corder radius.</param>
		/// <returns>The new <see cref="Border"/> instance.</returns>
		public static Border PackIntoBorder(this UIElement el, string background, double cornerRadius = 3) => el.PackIntoBorder(background.ToBrush(), cornerRadius);

		/// <summary>
		/// Packs this control into the <see cref="Border"/> with the specified background.
		/// </summary>
		/// <param name="el">The element.</param>
		/// <param name="background">The background.</param>
		/// <param name="corderRadius">The corder radius.</param>
		/// <returns>The new <see cref="Border"/> instance.</returns>
		public static Border PackIntoBorder(this UIElement el, Brush background, double corderRadius = 3)
		{
			// Wraps the element in a border that supplies the background and the rounded corners.
			return new Border
			{
				Child = el,
				Background = background,
				CornerRadius = new CornerRadius(corderRadius)
			};
		}

		/// <summary>
		/// Draws this border with the specified border options: their brush (none when blank) and
		/// the thickness their type and edge value give. Null options leave the border as it is.
		/// </summary>
		/// <param name="border">The border.</param>
		/// <param name="options">The border options.</param>
		/// <returns>The <see cref="Border"/> instance.</returns>
		public static Border WithBorderOptions(this Border border, BorderOptions options)
		{
			if (options == null)
				return border;

			border.BorderBrush = string.IsNullOrWhiteSpace(options.Brush) ? null : options.Brush.ToBrush();
			border.BorderThickness = options.BorderThickness;
			return border;
		}

		public static Border WithPadding(this Border border, double padding)
		{
			border.Padding = new Thickness(padding);
			return border;
		}

		/// <summary>
		/// Collapses the element the given milliseconds after it is loaded.
		/// </summary>
		public static T HideAfterLoaded<T>(this T el, int milliseconds) where T : FrameworkElement
		{
			el.Loaded += (s, e) =>
			{
				var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
				timer.Tick += (s2, e2) =>
				{
					timer.Stop();
					el.Visibility = Visibility.Collapsed;
				};
				timer.Start();
			};
			return el;
		}

		/// <summary>
		/// Packs this control into the <see cref="MaterialExpander"/> with the specified header.
		/// </summary>
		/// <param name="el">The element.</param>
		/// <param name="header">The expander header.</param>
		/// <returns>The new <see cref="MaterialExpander"/> instance.</returns>
		public static MaterialExpander PackedIntoExpander(this UIElement el, object? header = null)
		{
			// The expander uses white arrow and text, suited to the dark styles used elsewhere.
			return new MaterialExpander
			{
				Content = el,
				Header = header,
				ArrowDock = Dock.Left,
				ExpanderArrowBrush = Brushes.White,
				Foreground = Brushes.White
			};
		}
	}
}
