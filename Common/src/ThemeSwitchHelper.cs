/*
 * Switches the application's look by swapping resource dictionaries merged into the first merged
 * dictionary of the application resources. Each public switch builds the URI of the new dictionary
 * and a predicate on source strings, and SwitchTheme adds the new dictionary before removing the
 * ones the predicate matched.
 */
using Microsoft.Practices.Prism;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ThemeSwitchHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResourceDictionary GetThemeDictionary()
        {
            // Requires at least one merged dictionary; with none, the index throws.
            return Application.Current.Resources.MergedDictionaries[0];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchTheme(List<string> dicsToAdd, Func<string, bool> dicToRemoveFunc)
        {
            var dic = GetThemeDictionary();
            // The list is built before adding, so new dictionaries that also match the predicate
            // are not removed.
            var dicsToRemove = dic.MergedDictionaries.Where(x => dicToRemoveFunc(x.Source.OriginalString)).ToList();
            dic.MergedDictionaries.AddRange(dicsToAdd.Select(x => new ResourceDictionary() { Source = new Uri(x, UriKind.RelativeOrAbsolute) }));
            foreach (var rd in dicsToRemove)
            {
                dic.MergedDictionaries.Remove(rd);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchPrimary(string primaryColor)
        {
            // For "Blue" this adds Resources\Themes\Accents\BluePrimaryTheme.xaml and removes
            // every dictionary whose source contains "PrimaryTheme".
            SwitchTheme(new List<string>()
            {
                $"Resources\\Themes\\Accents\\{primaryColor}PrimaryTheme.xaml"
            }, (x => x.Contains("PrimaryTheme")));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchAccent(string accentColor)
        {
            SwitchTheme(new List<string>()
            {
                $"Resources\\Themes\\Accents\\{accentColor}AccentTheme.xaml"
            }, (x => x.Contains("AccentTheme")));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchWorkflowTheme(bool isLight)
        {
            string themeString;
            if (isLight)
            {
                themeString = "Light";
            }
            else
            {
                themeString = "Dark";
            }

            // For isLight true, LightTheme.xaml is added and only dictionaries whose source
            // contains "DarkTheme.xaml" are removed.
            var toRemove = isLight ? "Dark" : "Light";

            SwitchTheme(new List<string>()
            {
                $"pack://application:,,,/MaterialDalronexDesign;component/Resources/Themes/{themeString}Theme.xaml"
            }, (x => x.Contains("Theme") && x.Contains($"{toRemove}Theme.xaml")));
        }
    }
}
