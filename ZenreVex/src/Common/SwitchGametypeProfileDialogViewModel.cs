using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Lets the user show a table's HUD with another profile or as another game type; the choice
    /// goes to the observer when applied.
    /// </summary>
    public class SwitchGametypeProfileDialogViewModel<T> : ObservableObject where T : MultiEntity
    {
        private readonly GameTypeOption gameType;
        private readonly int profileId;
        private readonly ISwitchProfileDialogObserver observer;
        private GameTypeOption selectedGameType;
        private T selectedProfile;

        public SwitchGametypeProfileDialogViewModel(GameTypeOption gameType, int profileId, ISwitchProfileDialogObserver observer)
        {
            this.gameType = gameType;
            this.profileId = profileId;
            this.observer = observer;
            GameTypes = ConfigGameTypes.I.GameTypes.ToList();
            Profiles = Workflow.GetOrThrow<Repository<T>>().ListObjects;
            selectedGameType = gameType;
            selectedProfile = Profiles.FirstOrDefault(x => x.Id == profileId);
        }

        public List<GameTypeOption> GameTypes { get; }

        public List<T> Profiles { get; }

        public GameTypeOption SelectedGameType
        {
            get { return selectedGameType; }
            set
            {
                selectedGameType = value;
                RaisePropertyChanged(nameof(SelectedGameType));
            }
        }

        public T SelectedProfile
        {
            get { return selectedProfile; }
            set
            {
                selectedProfile = value;
                RaisePropertyChanged(nameof(SelectedProfile));
            }
        }

        /// <summary>
        /// Another game type is switched to with the chosen profile; otherwise only the profile
        /// changes. Nothing to apply while both are as they were.
        /// </summary>
        public ICommand ApplyCommand => new RelayCommand(() =>
            {
                var newProfileId = SelectedProfile?.Id ?? profileId;
                if (SelectedGameType != null && SelectedGameType != gameType)
                    observer.OnGameTypeSwitched(SelectedGameType, newProfileId);
                else
                    observer.OnProfileSwitched(gameType, newProfileId);
            },
            () => observer != null && ((SelectedGameType != null && SelectedGameType != gameType) || (SelectedProfile != null && SelectedProfile.Id != profileId)));
    }
}
