using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Config
{
    /// <summary>
    /// Content control that hosts a config page and exposes a bindable ResetToDefaultCommand for
    /// its template.
    /// </summary>
    public class ConfigContainer : System.Windows.Controls.ContentControl
    {
        #region Properties

        public ICommand ResetToDefaultCommand
        {
            get { return (ICommand)GetValue(ResetToDefaultCommandProperty); }
            set { SetValue(ResetToDefaultCommandProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ResetToDefaultCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ResetToDefaultCommandProperty =
            DependencyProperty.Register("ResetToDefaultCommand", typeof(ICommand), typeof(ConfigContainer), new PropertyMetadata(null));

        #endregion
    }
}
