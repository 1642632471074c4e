/*
 * Lays out three children found by name: the one named PART_SubscriptionView at the top-left,
 * PART_UpdateView at the bottom-right, and PART_CenterView centred in the space left between them.
 * Measuring gives the two corner views unlimited room and gives the centre view what remains. The
 * panel's desired size is the left view's width plus the centre width, by the update view's height
 * plus the centre height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common.Extensions;

namespace CalsaLia
{
	public class MainWindowPanel : Panel
	{
		/// <summary>
		/// Each access searches InternalChildren again by element name, so these lookups repeat on
		/// every measure and arrange pass.
		/// </summary>
		private FrameworkElement DebugView => InternalChildren.FirstFrameworkElementOrDefault(x => x.Name == "PART_SubscriptionView");

		private FrameworkElement UpdateView => InternalChildren.FirstFrameworkElementOrDefault(x => x.Name == "PART_UpdateView");

		private FrameworkElement CenterView => InternalChildren.FirstFrameworkElementOrDefault(x => x.Name == "PART_CenterView");


		protected override Size MeasureOverride(Size availableSize) {
			DebugView.Measure(new Size(double.MaxValue, double.MaxValue));
			UpdateView.Measure(new Size(double.MaxValue, double.MaxValue));
			// The centre view must be measured after the corner views because its limit subtracts
			// their desired sizes.
			CenterView.Measure(new Size(availableSize.Width - DebugView.DesiredSize.Width, availableSize.Height - UpdateView.DesiredSize.Height));

			var leftViewSize = DebugView.DesiredSize;
			var rightViewSize = UpdateView.DesiredSize;
			var middleViewSize = CenterView.DesiredSize;

			double panelWidth = leftViewSize.Width + middleViewSize.Width;
			double panelHeight = rightViewSize.Height + middleViewSize.Height;

			return new Size(panelWidth, panelHeight);
		}

		protected override Size ArrangeOverride(Size finalSize) {
			var middleViewSize = CenterView.DesiredSize;

			double x, y, width, height;

			// With finalSize 1000x800, a centre view of 400x300, a left view 200 wide and an
			// update view 100 high: x = max(300, 200) = 300, y = max((800 - 300 - 100) / 2, 0) =
			// 200, width = min(400, 700) = 400, height = min(300, 800 - 200 - 100) = 300. The max
			// on x keeps the centre view right of the left view, and the min on width and height
			// clips it to the panel.
			x = Math.Max((finalSize.Width - middleViewSize.Width)/2d, DebugView.DesiredSize.Width);
			y = Math.Max((finalSize.Height - CenterView.DesiredSize.Height - UpdateView.DesiredSize.Height) / 2d, 0d);
			width = Math.Min(middleViewSize.Width, finalSize.Width - x);
			height = Math.Min(CenterView.DesiredSize.Height, finalSize.Height - y - UpdateView.DesiredSize.Height);

			var centerViewRect = new Rect(x, y, width, height);
			CenterView.Arrange(centerViewRect);

			DebugView.Arrange(new Rect(0, 0, DebugView.DesiredSize.Width, DebugView.DesiredSize.Height));

			// Anchored so its right and bottom edges meet the panel's right and bottom edges.
			UpdateView.Arrange(new Rect(finalSize.Width - UpdateView.DesiredSize.Width,
				finalSize.Height - UpdateView.DesiredSize.Height, UpdateView.DesiredSize.Width, UpdateView.DesiredSize.Height));

			return base.ArrangeOverride(finalSize);
		}
	}
}
