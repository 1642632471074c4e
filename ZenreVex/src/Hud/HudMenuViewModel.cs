/*
 * View model behind the HUD menu. It toggles the config's disable-popups and HUD-lock settings,
 * holds the profile switching dialog, and offers a command that lists recent notable hands from
 * the table the menu belongs to. Both toggles start from the config values read at construction.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    public class HudMenuViewModel : ObservableObject
    {
        private IntPtr _tableHwnd;
        private bool _isPopupsDisabled;
        private bool _hudLocked;
        private SwitchGametypeProfileDialogViewModel<HudProfile> _switchDialog;

        public HudMenuViewModel(GameTypeOption gameType, int hudProfileId, ISwitchProfileDialogObserver switchProfileDialogObserver, IntPtr tableHwnd)
        {
            _tableHwnd = tableHwnd;
            _isPopupsDisabled = ConfigHudGeneral.I.DisablePopups;
            _hudLocked = ConfigHudGeneral.I.IsHudLocked;
            _switchDialog = new SwitchGametypeProfileDialogViewModel<HudProfile>(gameType, hudProfileId, switchProfileDialogObserver);
        }

        public SwitchGametypeProfileDialogViewModel<HudProfile> SwitchDialog
        {
            get { return _switchDialog; }
            set
            {
                _switchDialog = value;
                RaisePropertyChanged(nameof(SwitchDialog));
            }
        }

        public IntPtr TableHwnd
        {
            get { return _tableHwnd; }
            set { _tableHwnd = value; }
        } 

        public bool IsPopupsDisabled
        {
            get { return _isPopupsDisabled; }
            set
            {
                _isPopupsDisabled = value;
                // The config is saved only when the value differs from the stored one, so
                // re-setting the current value writes nothing.
                if (value != ConfigHudGeneral.I.DisablePopups)
                {
                    ConfigHudGeneral.I.DisablePopups = value;
                    ConfigHudGeneral.I.Save();
                }
                RaisePropertyChanged(nameof(IsPopupsDisabled));
            }
        }

        public bool IsHudLocked
        {
            get { return _hudLocked; }
            set
            {
                _hudLocked = value;
                // Unlike IsPopupsDisabled, this always writes and saves the config, even when the
                // value is unchanged.
                ConfigHudGeneral.I.IsHudLocked = value;
                ConfigHudGeneral.I.Save();
                RaisePropertyChanged(nameof(IsHudLocked));
            }
        }

        public ICommand ShowLastHandsCommand
        {
            get
            {
                // A new command is built on each read. Its can-execute check asks the provider
                // again, so a null hand list counts as no interesting hands.
                return new RelayCommand(()=>
                {
                    // At most 50 hands pass the filter, in the order the provider returns them,
                    // and each is shown from the hero's point of view.
                    var handViews = Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd)
                          .Where(IsInterestingHand)
                          .Take(50)
                          .Select(x => HandViewProps.Create(x).Player(x.Heroname).Build())
                          .ToList();

                    new HandListWindow(handViews)
                    {
                        MaxHeight = 500d
                    }
                    .SetOpenInCenterMouse()
                    .Show();
                },
                ()=> Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd)?.Any(IsInterestingHand)==true);
            }
        }

        /// <summary>
        /// A hand is notable if it is a tournament hand or reached showdown. It is also notable if
        /// any action's amount is more than 4 big blinds: with a BB of 2, an action amount of 10 is
        /// 5 BB and qualifies. A hand with a second action that is not a fold qualifies too.
        /// </summary>
        private bool IsInterestingHand(Hand hand)
        {
            if (hand.IsTourney || hand.HasShowDown)
                return true;

            var hasCountedAction = false;
            foreach (var action in hand.GetAllActions())
            {
                // The size check comes before the fold skip, so every action, folds included, is
                // measured against the big blind.
                if (action.Amount / hand.BBAmount > 4d)
                    return true;

                if (action.Type == Poker.ActionTypes.Fold)
                    continue;

                // Reaching this point means an earlier action was not a fold either. So folds,
                // call, raise returns true at the raise, while folds and one call return false.
                if (hasCountedAction)
                    return true;

                hasCountedAction = true;
            }

            return false;
        }
    }
}
