using System.Windows;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Marks a window as a player's main statistics popup, so another request for the same player
    /// finds it instead of opening a second one.
    /// </summary>
    public static class PopupHelper
    {
        public static readonly DependencyProperty IsMainPopupProperty =
            DependencyProperty.RegisterAttached("IsMainPopup", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.RegisterAttached("Player", typeof(NicknameRoom), typeof(PopupHelper), new PropertyMetadata(default(NicknameRoom)));

        public static bool GetIsMainPopup(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMainPopupProperty);
        }

        public static void SetIsMainPopup(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMainPopupProperty, value);
        }

        public static NicknameRoom GetPlayer(DependencyObject obj)
        {
            return (NicknameRoom)obj.GetValue(PlayerProperty);
        }

        public static void SetPlayer(DependencyObject obj, NicknameRoom value)
        {
            obj.SetValue(PlayerProperty, value);
        }
    }
}
