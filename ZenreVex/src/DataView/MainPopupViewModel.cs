using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a player's main popup shows: his statistics, the context they are shown in and the
    /// popup profile whose pages make the tabs.
    /// </summary>
    public class MainPopupViewModel : ObservableObject
    {
        public readonly StatisticsViewData Data;
        public readonly StatisticsViewContext Context;
        public readonly PopupProfile PopupProfile;

        public MainPopupViewModel(StatisticsViewData data, StatisticsViewContext context, PopupProfile popupProfile)
        {
            Data = data;
            Context = context;
            PopupProfile = popupProfile;
        }

        public string Nickname => Data.Nickname;
    }
}
