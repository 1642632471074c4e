/*
 * A content control that adds a Title string dependency property, null by default, so a title can
 * be bound or styled alongside its content.
 */
namespace ZenreVex.Common
{
	using System.Windows;
	using System.Windows.Controls;

	public class TitledCard : ContentControl
	{
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (TitledCard), new PropertyMetadata(null));

		public string Title
		{
			get => (string)this.GetValue(TitleProperty);
			set => this.SetValue(TitleProperty, value);
		}
	}
}
