using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigView.xaml
    /// </summary>
    public partial class ConfigView : UserControl
    {
        public ConfigView()
        {
            InitializeComponent();
            DatabaseTab.Content = new ConfigDatabaseViewModel(Workflow.Get<ImportStateProvider>());
            AliasesTab.Content = new PlayerAliasesViewModel();
            foreach (ConfigPage page in ConfigPage.CreatePages())
                ConfigTabs.Items.Add(CreateTab(page));
        }

        /// <summary>
        /// The page's view (the DataTemplate of its view model's type), or the generated editor
        /// for an [AutoView] page or one without a view, under a Save button.
        /// </summary>
        TabItem CreateTab(ConfigPage page)
        {
            var saveButton = new Button { Content = "Save", HorizontalAlignment = HorizontalAlignment.Left };
            saveButton.Click += (s, e) => page.Save();
            DockPanel.SetDock(saveButton, Dock.Top);
            bool hasView = !page.IsAutoView && TryFindResource(new DataTemplateKey(page.ViewModel.GetType())) != null;
            var panel = new DockPanel { Children = { saveButton, hasView ? new ContentControl { Content = page.ViewModel } : CreateEditor(page) } };
            return new TabItem { Header = page.Header, DataContext = page.ViewModel, Content = panel };
        }

        /// <summary>
        /// A CheckBox for each bool property, a ComboBox for each enum and a TextBox for the
        /// others of ConfigPage.SimpleProperties.
        /// </summary>
        static UIElement CreateEditor(ConfigPage page)
        {
            var editor = new StackPanel();
            foreach (PropertyInfo property in page.SimpleProperties)
            {
                if (property.PropertyType == typeof(bool))
                {
                    var checkBox = new CheckBox { Content = property.Name };
                    checkBox.SetBinding(ToggleButton.IsCheckedProperty, property.Name);
                    editor.Children.Add(checkBox);
                    continue;
                }

                editor.Children.Add(new TextBlock { Text = property.Name });
                if (property.PropertyType.IsEnum)
                {
                    var comboBox = new ComboBox { ItemsSource = Enum.GetValues(property.PropertyType) };
                    comboBox.SetBinding(Selector.SelectedItemProperty, property.Name);
                    editor.Children.Add(comboBox);
                }
                else
                {
                    var textBox = new TextBox();
                    textBox.SetBinding(TextBox.TextProperty, property.Name);
                    editor.Children.Add(textBox);
                }
            }
            return editor;
        }
    }
}
