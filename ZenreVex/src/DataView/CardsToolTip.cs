/*
 * Attached property that, when set on a FrameworkElement, gives it a tooltip showing a header text
 * followed by the given card string drawn as card views.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class CardsToolTip
    {
        /// <summary>
        /// Registered with a null default and Helper as its change callback, so every assignment
        /// through SetCards or a XAML binding rebuilds the tooltip.
        /// </summary>
        public static readonly DependencyProperty CardsProperty = DependencyProperty.RegisterAttached("Cards", typeof(string), typeof(CardsToolTip), new PropertyMetadata(null, Helper));
        public static string GetCards(DependencyObject obj)
        {
            return (string)obj.GetValue(CardsProperty);
        }

        public static void SetCards(DependencyObject obj, string value)
        {
            obj.SetValue(CardsProperty, value);
        }

        /// <summary>
        /// Rebuilds the whole tooltip on each change. Assumes the target is a FrameworkElement;
        /// setting null clears the tooltip.
        /// </summary>
        private static void Helper(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)s;
            if (GetCards(element) == null)
            {
                element.ToolTip = null;
                return;
            }
            // The header text comes from the Common resources; the card row sits 8 below it and
            // the whole panel has a margin of 4 on every side.
            element.ToolTip = new StackPanel().WithChildren(
                new TextBlock { Text = Properties.Common.Example, Foreground = Brushes.White, FontSize = 12 },
                CardsStringToViewConverter.Convert(GetCards(element)).WithMargin(0, 8, 0, 0))
            .WithMargin(4, 4, 4, 4);
        }
    }
}
