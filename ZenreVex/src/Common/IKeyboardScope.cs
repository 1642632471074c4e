using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// A view model that handles the keys pressed while it is active; true when it handled the key.
    /// </summary>
    public interface IKeyboardScope
    {
        bool OnKeyPressed(KeyEventArgs e);
    }
}
