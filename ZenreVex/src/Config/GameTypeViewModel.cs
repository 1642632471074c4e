/*
 * Edits a game-type filter made of boolean flags for betting structure, cash versus tournament and
 * table features, plus three numeric ranges. The four betting-structure flags act like radio
 * buttons: setting any one of them to true clears the other three through their setters, and each
 * setter raises its own change notification. IsCash and IsTourney exclude each other in the same
 * way. SetModel copies a GameType into these properties, and GetModel writes them back into a
 * supplied instance.
 */
using ZenreVex.Poker;
using ZenreVex.Common;
using Common;

namespace ZenreVex.Config
{
    public class GameTypeViewModel : ViewModelBase<GameType>
    {
        public GameTypeViewModel(GameType model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        bool isNoLimit;
        public bool IsNoLimit
        {
            get { return isNoLimit; }
            set
            {
                isNoLimit = value;
                // Clearing the sibling flags passes false, which skips this block in their
                // setters, so the cascade stops after one level. Setting this flag to false leaves
                // the others untouched, so all four flags can be off at once.
                if (value)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged("IsNoLimit");
            }
        }

        bool isLimit;
        public bool IsLimit
        {
            get { return isLimit; }
            set
            {
                isLimit = value;
                if(value)
                {
                    IsPotLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged("IsLimit");
            }
        }

        
        bool isPotLimit;
        public bool IsPotLimit
        {
            get { return isPotLimit; }
            set
            {
                isPotLimit = value;
                if (value)
                {
                    IsLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged("IsPotLimit");
            }
        }

        bool isCash;
        public bool IsCash
        {
            get { return isCash; }
            set
            {
                isCash = value;
                // Only a true value clears IsTourney; setting this to false leaves the other flag
                // as it is, so both can be false at the same time.
                if(value)
                {
                    IsTourney = false;
                }
                RaisePropertyChanged("IsCash");
            }
        }


        bool isTourney;
        public bool IsTourney
        {
            get { return isTourney; }
            set
            {                
                isTourney = value;
                if(value)
                {
                    IsCash = false;
                }
                RaisePropertyChanged("IsTourney");
            }
        }

        bool hasStraddle;
        public bool HasStraddle
        {
            get { return hasStraddle; }
            set
            {
                hasStraddle = value;
                RaisePropertyChanged("HasStraddle");
            }
        }

        bool isZoom;
        public bool IsZoom
        {
            get { return isZoom; }
            set
            {
                isZoom = value;
                RaisePropertyChanged("IsZoom");
            }
        }


        bool isCap;
        public bool IsCap
        {
            get { return isCap; }
            set
            {
                isCap = value;
                RaisePropertyChanged("IsCap");
            }
        }

        RangeViewModel playersInHandRange;
        public RangeViewModel PlayersInHandRange
        {
            get { return playersInHandRange; }
            set
            {
                playersInHandRange = value;
                RaisePropertyChanged("PlayersInHandRange");
            }
        }

        RangeViewModel tableSizeRange;
        public RangeViewModel TableSizeRange
        {
            get { return tableSizeRange; }
            set
            {
                tableSizeRange = value;
                RaisePropertyChanged("TableSizeRange");
            }
        }

        RangeViewModel bbAmountRange;
        public RangeViewModel BBAmountRange
        {
            get { return bbAmountRange; }
            set
            {
                bbAmountRange = value;
                RaisePropertyChanged("BBAmountRange");
            }
        }

        /// <summary>
        /// This is the fourth member of the exclusive betting-structure group; when set to true it
        /// clears the three single-structure flags.
        /// </summary>
        bool isNoLimitOrPotLimit;
        public bool IsNoLimitOrPotLimit
        {
            get { return isNoLimitOrPotLimit; }
            set
            {
                isNoLimitOrPotLimit = value;
                if(value)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimit = false;
                }
                RaisePropertyChanged("IsNoLimitOrPotLimit");
            }
        }

        /// <summary>
        /// The assignments run through the setters, so exclusivity is applied in this order. For
        /// example, if the model has both IsNoLimit and IsLimit set to true, IsNoLimit is set first
        /// and then cleared when IsLimit is set, leaving only IsLimit. A later false never clears
        /// an earlier true, so the last true flag in this sequence wins.
        /// </summary>
        public override void SetModel(GameType model)
        {
            IsNoLimit = model.IsNoLimit;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimitOrPotLimit = model.IsNoLimitOrPotLimit;
            IsCash = model.IsCash;
            IsTourney = model.IsTourney;
            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            HasStraddle = model.HasStraddlePoster;
            // The player-count and table-size ranges are created with IsRightInfinityPossible
            // turned off, while the big-blind amount range keeps the RangeViewModel default.
            PlayersInHandRange = new RangeViewModel(model.PlayersInHandRange) { IsRightInfinityPossible = false };            
            TableSizeRange = new RangeViewModel(model.TableSizeRange) { IsRightInfinityPossible = false };
            BBAmountRange = new RangeViewModel(model.BBAmountRange);
        }

        /// <summary>
        /// Writes into the instance passed in and returns that same instance. If SetModel has not
        /// run, the three range properties are null and this method throws when it calls GetModel
        /// on them.
        /// </summary>
        public override GameType GetModel(GameType model)
        {
            model.IsNoLimit = IsNoLimit;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.IsCash = IsCash;
            model.IsTourney = IsTourney;
            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.PlayersInHandRange = PlayersInHandRange.GetModel();
            model.TableSizeRange = TableSizeRange.GetModel();
            model.BBAmountRange = BBAmountRange.GetModel();
            model.IsNoLimitOrPotLimit = IsNoLimitOrPotLimit;
            model.HasStraddlePoster = HasStraddle;
            return model;
        }        
    }
}
