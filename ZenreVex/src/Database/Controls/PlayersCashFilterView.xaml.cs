using System.Windows.Controls;

namespace ZenreVex.Database.Controls
{
	/// <summary>
	/// Interaction logic for PlayersCashFilterView.xaml
	/// </summary>
	public partial class PlayersCashFilterView : UserControl
	{
		public PlayersCashFilterView()
		{
			InitializeComponent();
		}
	}
}
