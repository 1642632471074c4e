/*
 * A content control that adds a DialogContent dependency property holding the element a dialog
 * shows.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
	public class DialogView : ContentControl
	{
		/// <summary>
		/// Defaults to null until an element is assigned.
		/// </summary>
		public static readonly DependencyProperty DialogContentProperty =
			DependencyProperty.Register( "DialogContent", typeof( FrameworkElement ), typeof( DialogView ),
				new PropertyMetadata( default( FrameworkElement ) ) );
		public FrameworkElement DialogContent
		{
			get { return (FrameworkElement)GetValue( DialogContentProperty ); }
			set { SetValue( DialogContentProperty, value ); }
		}
	}
}
