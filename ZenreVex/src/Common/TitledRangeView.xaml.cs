/*
 * A control with no content of its own that exposes two dependency properties, a Title string and
 * a Range view model, both null by default; how they are displayed is left to the control's
 * template.
 */
namespace ZenreVex.Common
{
	using System.Windows;
	using System.Windows.Controls;

	public class TitledRangeView : Control
	{
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (TitledRangeView), new PropertyMetadata(null));

		public static readonly DependencyProperty RangeProperty = DependencyProperty.Register("Range", typeof (RangeViewModel), typeof (TitledRangeView), new PropertyMetadata(null));

		public string Title
		{
			get => (string)this.GetValue(TitleProperty);
			set => this.SetValue(TitleProperty, value);
		}

		public RangeViewModel Range
		{
			get => (RangeViewModel)this.GetValue(RangeProperty);
			set => this.SetValue(RangeProperty, value);
		}
	}
}
