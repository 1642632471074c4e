using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// One page of the settings screen: a view model and how it is saved. A [Config] settings
    /// class's page is its [ViewModel] built on the live instance (its static I) and saved into it.
    /// </summary>
    public class ConfigPage
    {
        readonly Action save;

        public ConfigPage(string header, object viewModel, Action save, bool isAutoView = false)
        {
            Header = header;
            ViewModel = viewModel;
            this.save = save;
            IsAutoView = isAutoView;
        }

        public string Header { get; }

        public object ViewModel { get; }

        /// <summary>
        /// The page is the generated editor of SimpleProperties rather than a view of its own.
        /// </summary>
        public bool IsAutoView { get; }

        /// <summary>
        /// The view model's public read-write properties of type bool, int, double, string or an
        /// enum, which the generated editor shows.
        /// </summary>
        public IEnumerable<PropertyInfo> SimpleProperties => ViewModel.GetType().GetProperties()
            .Where(x => x.GetSetMethod() != null && (x.PropertyType == typeof(bool) || x.PropertyType == typeof(int) || x.PropertyType == typeof(double) || x.PropertyType == typeof(string) || x.PropertyType.IsEnum));

        public void Save()
        {
            save();
        }

        /// <summary>
        /// The page of a [Config] settings class, headed by its name without "Config": its view
        /// model edits the live instance and Save writes the view model into it and saves it.
        /// </summary>
        public static ConfigPage Create(Type configType)
        {
            object live = configType.GetProperty("I", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            object viewModel = Activator.CreateInstance(configType.GetCustomAttribute<ViewModelAttribute>().ViewModelType, live, true, null);
            MethodInfo getModel = viewModel.GetType().GetMethod("GetModel", new[] { configType });
            return new ConfigPage(configType.Name.Substring("Config".Length), viewModel,
                () => configType.GetMethod("Save").Invoke(getModel.Invoke(viewModel, new[] { live }), null),
                configType.IsDefined(typeof(AutoViewAttribute), false));
        }

        /// <summary>
        /// A page for each [Config] settings class of this assembly that names its [ViewModel], by
        /// name, then the game types of ConfigGameTypes.
        /// </summary>
        public static List<ConfigPage> CreatePages()
        {
            List<ConfigPage> pages = typeof(ConfigPage).Assembly.GetTypes()
                .Where(x => x.IsDefined(typeof(ConfigAttribute), false) && x.IsDefined(typeof(ViewModelAttribute), false))
                .OrderBy(x => x.Name)
                .Select(Create)
                .ToList();
            var gameTypes = new GameTypesListViewModel(ConfigGameTypes.I.GameTypes);
            pages.Add(new ConfigPage("Game types", gameTypes, () =>
            {
                ConfigGameTypes.I.GameTypes = gameTypes.GetModel();
                ConfigGameTypes.I.Save();
            }));
            return pages;
        }
    }
}
