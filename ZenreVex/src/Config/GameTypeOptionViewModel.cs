using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits one configured game type; its Id stays as it is, so the statistics kept under it
    /// remain its own.
    /// </summary>
    public class GameTypeOptionViewModel : ViewModelBase<GameTypeOption>
    {
        private GameTypeViewModel _gameType;

        public GameTypeOptionViewModel(GameTypeOption model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// An option without a game type is edited as a new, empty GameType.
        /// </summary>
        public override void SetModel(GameTypeOption model)
        {
            GameType = new GameTypeViewModel(model.GameType ?? new GameType(), true, this);
        }

        public override GameTypeOption GetModel(GameTypeOption model)
        {
            model.GameType = GameType.GetModel(model.GameType ?? new GameType());
            return model;
        }

        public GameTypeViewModel GameType
        {
            get { return _gameType; }
            set
            {
                _gameType = value;
                RaisePropertyChanged(nameof(GameType));
            }
        }
    }
}
