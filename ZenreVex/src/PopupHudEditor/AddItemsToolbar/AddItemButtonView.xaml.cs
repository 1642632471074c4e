/*
 * Code-behind for a toolbar button control that exposes an icon path, a title and a command as
 * dependency properties, so markup can set or bind them. Each CLR property only wraps GetValue and
 * SetValue on its registered property, and all three default to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
	/// <summary> Interaction logic for AddItemButtonView.xaml </summary>
	public partial class AddItemButtonView : UserControl
	{
		public AddItemButtonView()
		{
			InitializeComponent();
		}

		public string IconPath
		{
			get { return (string)GetValue(IconPathProperty); }
			set { SetValue(IconPathProperty, value); }
		}

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Typed as ICommand so any command implementation can be assigned or bound.
		/// </summary>
		public System.Windows.Input.ICommand Command
		{
			get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary> .Net Dependency Property </summary>
		public static readonly DependencyProperty IconPathProperty =
			DependencyProperty.Register(
				"IconPath",
				typeof(string),
				typeof(AddItemButtonView),
				new PropertyMetadata(null)
			);

		/// <summary> .Net Dependency Property </summary>
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register(
				"Title",
				typeof(string),
				typeof(AddItemButtonView),
				new PropertyMetadata(null)
			);

		/// <summary> .Net Dependency Property </summary>
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register(
				"Command",
				typeof(System.Windows.Input.ICommand),
				typeof(AddItemButtonView),
				new PropertyMetadata(null)
			);
	}
}
