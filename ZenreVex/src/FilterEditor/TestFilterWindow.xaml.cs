using System.Windows;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Shows the stored hands a filter hits (TestFilterViewModel).
	/// </summary>
	public partial class TestFilterWindow : Window
	{
		public TestFilterWindow()
		{
			InitializeComponent();
		}
	}
}
