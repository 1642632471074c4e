/*
 * Code-behind that only loads the control's XAML content; it holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for FilterActionTabView.xaml
	/// </summary>
	public partial class FilterActionTabView : UserControl
	{
		#region Constructors

		public FilterActionTabView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
