using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public static class ExpanderExtensions
    {
        /// <summary>
        /// Opens the expander as the config's bool property of that name says, and writes and
        /// saves it on every expand or collapse.
        /// </summary>
        public static TExpander SaveExpansionState<TExpander, TConfig>(this TExpander expander, TConfig config, string propertyName)
            where TExpander : Expander where TConfig : SingleFileObject<TConfig>
        {
            var field = typeof(TConfig).GetField(propertyName);
            var property = field == null ? typeof(TConfig).GetProperty(propertyName) : null;
            expander.IsExpanded = (bool)(field != null ? field.GetValue(config) : property.GetValue(config));

            void Store(object sender, RoutedEventArgs e)
            {
                // Expanders inside this one raise their events through it too.
                if (e.OriginalSource != expander)
                    return;
                if (field != null)
                    field.SetValue(config, expander.IsExpanded);
                else
                    property.SetValue(config, expander.IsExpanded);
                config.Save();
            }

            expander.Expanded += Store;
            expander.Collapsed += Store;
            return expander;
        }
    }
}
