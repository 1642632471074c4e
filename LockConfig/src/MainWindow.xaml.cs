/*
 * Shows the window with a fresh LockDialogViewModel as its data context.
 */
using System.Windows;

namespace LockConfig
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new LockDialogViewModel();
        }
    }
}
