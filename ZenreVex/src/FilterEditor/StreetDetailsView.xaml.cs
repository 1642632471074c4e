using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for StreetDetailsView.xaml
	/// </summary>
	public partial class StreetDetailsView : UserControl
	{
		#region Constructors

		public StreetDetailsView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
