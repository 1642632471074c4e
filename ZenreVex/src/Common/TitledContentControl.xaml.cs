/*
 * A content control with one extra Title string dependency property, null by default, that can be
 * bound or styled next to the content.
 */
namespace ZenreVex.Common
{
	using System.Windows;
	using System.Windows.Controls;

	public class TitledContentControl : ContentControl
	{
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (TitledContentControl), new PropertyMetadata(null));

		public string Title
		{
			get => (string)this.GetValue(TitleProperty);
			set => this.SetValue(TitleProperty, value);
		}
	}
}
