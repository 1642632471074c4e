using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The sessions of a player or alias (SessionsWindowViewModel); closing it disposes its view
    /// model.
    /// </summary>
    public partial class SessionsWindow
    {
        public SessionsWindow()
        {
            InitializeComponent();
            Closed += (s, e) => (DataContext as IDisposable)?.Dispose();
        }
    }
}
