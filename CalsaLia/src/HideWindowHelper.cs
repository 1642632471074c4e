/*
 * Attached bool property that lets a binding show or hide the window it is set on, calling Show
 * when it becomes true and Hide when it becomes false.
 */
using System.Windows;
using Common;

namespace CalsaLia
{
	public class HideWindowHelper
	{
		/// <summary>
		/// The default is true, so setting true on a window that never changed the value does not
		/// run the callback or show it.
		/// </summary>
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible",
			typeof(bool), typeof(HideWindowHelper), new PropertyMetadata(true, OnIsVisibleChanged));

		public static bool GetIsVisible(DependencyObject obj) {
			return (bool)obj.GetValue(IsVisibleProperty);
		}

		public static void SetIsVisible(DependencyObject obj, bool value) {
			obj.SetValue(IsVisibleProperty, value);
		}

		private static void OnIsVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
			if (args.NewValue == args.OldValue)
				return;

			if ((bool)args.NewValue)
				obj.Cast<Window>().Show();
			else
				obj.Cast<Window>().Hide();
		}
	}
}
