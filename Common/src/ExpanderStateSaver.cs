/*
 * Persists an Expander's open or closed state: each Expanded or Collapsed event writes IsExpanded
 * to the given config and calls Save immediately. It does not read the config back to set the
 * expander's initial state.
 */
using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public class ExpanderStateSaver
    {
        private readonly IExpanderStateConfig _config;

        public ExpanderStateSaver(Expander expander, IExpanderStateConfig config)
        {
            _config = config;
            expander.Expanded += OnExpanderExpanded;
            expander.Collapsed += OnExpanderCollapsed;
        }

        private void OnExpanderCollapsed(object _, RoutedEventArgs __)
        {
            _config.IsExpanded = false;
            _config.Save();
        }

        private void OnExpanderExpanded(object _, RoutedEventArgs __)
        {
            _config.IsExpanded = true;
            _config.Save();
        }
    }
}
