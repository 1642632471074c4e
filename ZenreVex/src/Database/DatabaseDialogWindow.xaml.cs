using System.Windows;

namespace ZenreVex.Database
{
    /// <summary>
    /// The window of DatabaseDialogViewModel; a password box can't be bound, so its text is handed
    /// over here.
    /// </summary>
    public partial class DatabaseDialogWindow : Window
    {
        public DatabaseDialogWindow()
        {
            InitializeComponent();

            DataContextChanged += (s, e) => PasswordBox.Password = (DataContext as DatabaseDialogViewModel)?.Password ?? string.Empty;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((DatabaseDialogViewModel)DataContext).Password = PasswordBox.Password;
        }
    }
}
