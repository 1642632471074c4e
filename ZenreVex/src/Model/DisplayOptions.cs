/*
 * Holds the per-field conditions that decide when a HUD item is shown and describes them for an
 * editor view. Each field is tagged as an Initial (hand start) or Dynamic (in-hand) condition, and
 * reflection over those tags drives the description text and default checks. The constructor
 * builds the open, restrict-nothing state, and the static Default instance is the reference that
 * IsFieldValueDefault, IsDefault and the street checks compare against. ReplaceOptions merges
 * another instance in and clears flags that contradict the incoming ones. The predicates tell
 * callers whether an item can be decided at hand start or only after actions happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using Common.Annotations;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;
using ZenreVex.Properties;
using KellermanSoftware.CompareNetObjects;
using ProtoBuf;

namespace ZenreVex.Model {
    /// <summary>
    /// The ProtoMember numbers are the stored identity of each field, so they must stay unchanged
    /// when fields are renamed or moved.
    /// </summary>
    [ProtoContract]
    public class DisplayOptions : IHasDisplayFilters, IHasFiltersToImport {
        [Initial]
        [ProtoMember(1)]
        public Range InitialPlayersRange;
        [Initial]
        [ProtoMember(2)]
        public Range BBRange;

        [Initial]
        [ProtoMember(3)]
        public Range InitialStacksizeInMRange;

        [Initial]
        [ProtoMember(4)]
        public Range EffInitialStacksizeInMRange;

        [Initial]
        [ProtoMember(5)]
        public Range InitialStacksizeInBBRange;

        [Initial]
        [ProtoMember(6)]
        public Range EffInitialStacksizeInBBRange;

        [Initial]
        [ProtoMember(7)]
        public Range HandsRange;

        #region Position

        /// <summary>
        /// IsRequired makes protobuf-net write this value even when it equals the type default, so
        /// a stored value is not replaced by the constructor's AllPositions on load.
        /// </summary>
        [Initial]
        [ProtoMember(10, IsRequired = true)]
        public Positions Position;

        [Initial]
        [ProtoMember(11, IsRequired = true)]
        public Positions HerosPosition;

        public string PositionDescription => Properties.PopupHudEditor.PlayerPosition + ": " + (Position == Positions.None ? "NONE" : Position.ToStringRepresentation());
        public string HerosPositionDescription => Properties.PopupHudEditor.HerosPosition + ": " + (HerosPosition == Positions.None ? "NONE" : HerosPosition.ToStringRepresentation());

        [Initial]
        [ProtoMember(12)]
        public bool IsInPositionToHero;

        [Initial]
        [ProtoMember(13)]
        public bool IsOutOfPositionToHero;

        #endregion

        #region Player type

        [Initial]
        [ProtoMember(14)]
        public bool IsReg;

        [Initial]
        [ProtoMember(15)]
        public bool IsFish;

        #endregion

        #region Street options

        /// <summary>
        /// These four flags start as true in the constructor, so IsRequired keeps a saved false
        /// from being lost and then reset to true on load. DescriptionIgnore keeps them out of the
        /// per-field strokes, and GetStreetsOptionsDecstiption describes them as one line instead.
        /// </summary>
        [Dynamic]
        [DescriptionIgnore]
        [ProtoMember(17, IsRequired = true)]
        public bool ShowOnPreflop;
        [DescriptionIgnore]
        [ProtoMember(18, IsRequired = true)]
        [Dynamic]
        public bool ShowOnFlop;
        [DescriptionIgnore]
        [ProtoMember(19, IsRequired = true)]
        [Dynamic]
        public bool ShowOnTurn;
        [Dynamic]
        [DescriptionIgnore]
        [ProtoMember(20, IsRequired = true)]
        public bool ShowOnRiver;

        #endregion

        [ProtoMember(21)]
        [Initial]
        public Range HerosInitialStacksizeInBBRange;

        [Initial]
        [ProtoMember(22)]
        public Range HerosInitialStacksizeInMRange;

        [Initial]
        [ProtoMember(23)]
        public bool IsInPositionToHeroPreflop;

        [Initial]
        [ProtoMember(24)]
        public bool IsOutOfPositionToHeroPreflop;

        [Dynamic]
        [ProtoMember(26)]
        public Range PlayersLeftRange;
        
        #region Game type

        [ProtoMember(27)]
        [Initial]
        public bool IsZoom;

        [ProtoMember(28)]
        [Initial]
        public bool IsPacific;

        #endregion

        #region Blinds range

        [Initial]
        [ProtoMember(29)]
        public Range Ante;

        [Initial]
        [ProtoMember(30)]
        public Range EffInitialStackVsHeroInBB;

        [Initial]
        [ProtoMember(31)]
        public Range EffInitialStackVsHeroInM;

        [Initial]
        [ProtoMember(32)]
        public Range Chipsum;

        #endregion

        [ProtoMember(33)]
        [Initial]
        public bool IsNotPacific;

        [ProtoMember(34)]
        [Dynamic]
        public bool HideWhenPlayerFolded;

        /// <summary>
        /// The OR flags only change the wording and matching of the filter lists, and
        /// EqualsByReflection leaves them out of its comparison.
        /// </summary>
        [ProtoMember(35)]
        [DescriptionIgnore]
        public bool IsIncludingFiltersOR;

        [DescriptionIgnore]
        [ProtoMember(36, IsRequired = true)]
        public bool IsExcludingFiltersOR;

        #region Player actions

        [Dynamic]
        [ProtoMember(38)]
        public bool IsPlayerDidOpenRaise;

        [ProtoMember(39)]
        [Dynamic]
        public bool IsPlayerDid3bet;

        [Dynamic]
        [ProtoMember(40)]
        public bool IsPlayerDidCall3bet;

        [Dynamic]
        [ProtoMember(41)]
        public bool IsPlayerDidCallOpenRaise;

        [ProtoMember(42)]
        [Dynamic]
        public bool IsHuOnFlop;

        #endregion

        #region Ignore filter

        [ProtoMember(43)]
        [Initial]
        public bool IsIgnored;

        public string IsIgnoredDescription => Properties.PopupHudEditor.DoNotShow;

        #endregion

        #region Effective stack

        [Dynamic]
        [ProtoMember(44)]
        public Range EffStackOnFirstActionRange;

        [Dynamic]
        [ProtoMember(45)]
        public Range EffStackOnFirstActionAmongVpipedRange;

        [DescriptionIgnore]
        [ProtoMember(47, IsRequired = true)]
        public bool IsEffStackOnFirstActionInBB;

        [ProtoMember(48, IsRequired = true)]
        [DescriptionIgnore]
        public bool IsEffStackOnFirstActionAmongVpipedInBB;

        #endregion

        #region Opportunities

        [Initial]
        [ProtoMember(49)]
        public Range Opportunities;

        /// <summary>
        /// The id counts as set only when nonzero; GetFiltersToImport yields it on that condition.
        /// </summary>
        [DescriptionIgnore]
        [ProtoMember(50)]
        [Initial]
        public int OpportuniesFilterId;

        /// <summary>
        /// The filter name is appended only when the id is a valid Filter id and
        /// IsOpportunityFilterIdSetManually is true; in every other case only the Opportunities
        /// label is passed to the range description.
        /// </summary>
        public string OpportunitiesDescription =>
            Opportunities.GetDescription($"{Properties.Poker.Opportunities}{(OpportuniesFilterId.IsValidEntityId<Filter>() ? " " + (IsOpportunityFilterIdSetManually ? OpportuniesFilterId.GetFilter().Name : null) : null)}", 2);

        #endregion

        #region Dynamic preflop filters

        /// <summary>
        /// Both lists are counted, not compared item by item, when IsFieldValueDefault decides
        /// whether they differ from Default.
        /// </summary>
        [ProtoMember(16)]
        [Dynamic]
        public List<int> FiltersToHit;

        [Dynamic]
        [ProtoMember(25)]
        public List<int> ExcludingFilters;

        /// <summary>
        /// Shared instance built by the parameterless constructor, used as the reference for
        /// default checks. Code that mutates it changes what every instance counts as default.
        /// </summary>
        public static DisplayOptions Default = new DisplayOptions();

        /// <summary>
        /// Options that restrict nothing: every position, every range open, shown on every street.
        /// </summary>
        public DisplayOptions() {
            // PlayersLeftRange and InitialPlayersRange are set before the reflection loop, so the
            // loop sees them as non-null and leaves them at 2..10.
            Position = HerosPosition = PositionExtensions.AllPositions;
            InitialPlayersRange = new Range(2, 10);
            PlayersLeftRange = new Range(2, 10);
            // Every public Range field still null here gets 0 to positive infinity, which is what
            // IsZeroToInf checks for. A newly added Range field is open by default unless it is
            // set above this loop.
            foreach (var field in GetType().GetFields().Where(x => x.FieldType == typeof(Range) && x.GetValue(this) == null))
                field.SetValue(this, new Range(0, double.PositiveInfinity));
            ShowOnPreflop = ShowOnFlop = ShowOnTurn = ShowOnRiver = true;
            FiltersToHit = new List<int>();
            ExcludingFilters = new List<int>();
        }

        /// <summary>
        /// A FiltersToHit field value that is not default is described through this property rather
        /// than through GetFieldDescription's type switch; ids that resolve to no filter are
        /// dropped by NotNull.
        /// </summary>
        public string FiltersToHitDescription => $"\n{Properties.PopupHudEditor.ShowWhenPlayerHits} {(IsIncludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {Properties.PopupHudEditor.OfTheFollowingFilters}\n"
            + FiltersToHit.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n");

        public string ExcludingFiltersDescription =>
            $"\n{Properties.PopupHudEditor.DontShowWhenPlayerHits} {(IsExcludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {Properties.PopupHudEditor.OfTheFollowingFilters}\n"
            + ExcludingFilters.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n");
        #endregion

        [Initial]
        [ProtoMember(52)]
        public Range EffInitialStackAmongNextPlayersInBB;

        [Initial]
        [ProtoMember(53)]
        public Range EffInitialStackAmongNextPlayersInM;

        [ProtoMember(54)]
        [Initial]
        [DescriptionIgnore]
        public bool IsOpportunityFilterIdSetManually;

        #region Rooms

        /// <summary>
        /// Neither room list has an Initial or Dynamic attribute, so they never appear in the
        /// per-field strokes; RoomsDescription is the only text for them.
        /// </summary>
        [ProtoMember(55)]
        public List<Rooms> IncludingRooms;

        [ProtoMember(56)]
        public List<Rooms> ExcludingRooms;

        public string RoomsDescription {
            get {
                const int MAX_ROOMS_TO_SHOW = 3;
                // A list holding every room counts as no restriction, and the include list is
                // checked first. For example, five included rooms gives the first three names
                // joined by commas, followed by "...".
                if (IncludingRooms?.Count > 0 && IncludingRooms.Count != RoomsHelper.RoomsCount) {
                    return string.Format("{0}: {1}{2}",
                            Properties.Poker.Rooms,
                            IncludingRooms.Take(MAX_ROOMS_TO_SHOW).AggregateToStr(x => x.FullName(), ", "),
                            IncludingRooms.Count > MAX_ROOMS_TO_SHOW ? "..." : null);
                } else if (ExcludingRooms?.Count > 0 && ExcludingRooms.Count != RoomsHelper.RoomsCount) {
                    return string.Format("{0} {1}: {2}{3}",
                            Properties.Common.Not,
                            Properties.Poker.Rooms,
                            ExcludingRooms.Take(MAX_ROOMS_TO_SHOW).AggregateToStr(x => x.FullName(), ", "),
                            ExcludingRooms.Count > MAX_ROOMS_TO_SHOW ? "..." : null);
                }

                // Null is returned when both lists are null, empty or hold all rooms.
                return null;
            }
        }

        #endregion

        #region Straddles

        [Initial]
        [ProtoMember(57)]
        public bool PlayerPostedStraddle;

        [Initial]
        [ProtoMember(58)]
        public bool HeroPostedStraddle;

        [Initial]
        [ProtoMember(59)]
        public bool HandHasStraddle;

        [Initial]
        [ProtoMember(60)]
        public bool PlayerNotPostedStraddle;

        [Initial]
        [ProtoMember(61)]
        public bool HeroNotPostedStraddle;

        [Initial]
        [ProtoMember(62)]
        public bool HandHasNotStraddle;

        #endregion

        /// <summary>
        /// Checks a fixed set of fields against the open state. Ranges must be 0..inf, except the
        /// two player-count ranges and street flags, which are compared with Default. Fields not
        /// listed here, such as OpportuniesFilterId, IsOpportunityFilterIdSetManually and the OR
        /// flags, do not affect the result.
        /// </summary>
        public bool IsDefault() {
            // The position set is spelled out locally rather than read from Default, so a position
            // added to the enum but not here would make a fresh instance fail this check.
            const Positions ALL_POSITIONS = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1
                                            | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
            return HerosPosition == ALL_POSITIONS
                   && Position == ALL_POSITIONS
                   && ExcludingFilters.Count == 0
                   && FiltersToHit.Count == 0
                   && EffStackOnFirstActionRange.IsZeroToInf
                   && EffStackOnFirstActionAmongVpipedRange.IsZeroToInf
                   && !IsFish
                   && !IsHuOnFlop && !IsIgnored && !IsInPositionToHero && !IsInPositionToHeroPreflop
                   && !IsNotPacific
                   && !IsOutOfPositionToHero && !IsOutOfPositionToHeroPreflop && !IsPacific
                   && !IsPlayerDid3bet && !IsPlayerDidCall3bet && !IsPlayerDidCallOpenRaise && !IsPlayerDidOpenRaise
                   && !IsReg && !IsZoom && !HideWhenPlayerFolded
                   && !HandHasStraddle && !HeroPostedStraddle && !PlayerPostedStraddle
                   && !PlayerNotPostedStraddle && !HeroNotPostedStraddle && !HandHasNotStraddle
                   && ShowOnFlop == Default.ShowOnFlop && ShowOnPreflop == Default.ShowOnPreflop
                   && ShowOnTurn == Default.ShowOnTurn && ShowOnRiver == Default.ShowOnRiver
                   && Ante.IsZeroToInf && BBRange.IsZeroToInf && Chipsum.IsZeroToInf
                   && InitialStacksizeInBBRange.IsZeroToInf && InitialStacksizeInMRange.IsZeroToInf
                   && EffInitialStacksizeInBBRange.IsZeroToInf && EffInitialStacksizeInMRange.IsZeroToInf
                   && EffInitialStackVsHeroInBB.IsZeroToInf && EffInitialStackVsHeroInM.IsZeroToInf
                   && EffInitialStackAmongNextPlayersInBB.IsZeroToInf && EffInitialStackAmongNextPlayersInM.IsZeroToInf
                   && HandsRange.IsZeroToInf
                   && HerosInitialStacksizeInBBRange.IsZeroToInf && HerosInitialStacksizeInMRange.IsZeroToInf
                   && Equals(InitialPlayersRange, Default.InitialPlayersRange)
                   && Opportunities.IsZeroToInf
                   && Equals(PlayersLeftRange, Default.PlayersLeftRange)
                   && IncludingRooms == null
                   && ExcludingRooms == null;
        }
        
        /// <summary>
        /// Applies another instance on top of this one and returns this, so calls can be chained.
        /// </summary>
        [NotNull]
        public DisplayOptions ReplaceOptions([NotNull] DisplayOptions options) {
            // Runs first so the clearing steps below act on the merged state. Each following block
            // clears the opposite flag on this instance when the incoming options set one side of
            // an exclusive pair.
            options.CopyNonDefaultValuesTo(this);

            if (options.IsReg) {
                IsFish = false;
            }

            if (options.IsInPositionToHero) {
                IsOutOfPositionToHero = false;
            }

            if (options.IsOutOfPositionToHero) {
                IsInPositionToHero = false;
            }

            if (options.IsPacific) {
                IsNotPacific = false;
            }

            if (options.IsNotPacific) {
                IsPacific = false;
            }

            if (options.IsInPositionToHeroPreflop) {
                IsOutOfPositionToHeroPreflop = false;
            }

            if (options.IsOutOfPositionToHeroPreflop) {
                IsInPositionToHeroPreflop = false;
            }

            if (options.IsFish) {
                IsReg = false;
            }

            // The four preflop action flags are treated as mutually exclusive: whichever the
            // incoming options set, the other three are cleared here. If the incoming options set
            // more than one, the later blocks clear the earlier ones.
            if (options.IsPlayerDid3bet) {
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCall3bet) {
                IsPlayerDid3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCallOpenRaise) {
                IsPlayerDid3bet = false;
                IsPlayerDidOpenRaise = false;
                IsPlayerDidCall3bet = false;
            }

            if (options.IsPlayerDidOpenRaise) {
                IsPlayerDid3bet = false;
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
            }

            // Room lists are replaced by a new list copy only when the incoming list is non-empty,
            // so an empty or null incoming list keeps this instance's rooms.
            if (options.IncludingRooms != null && options.IncludingRooms.Count > 0) {
                IncludingRooms = options.IncludingRooms.ToList();
            }

            if (options.ExcludingRooms != null && options.ExcludingRooms.Count > 0) {
                ExcludingRooms = options.ExcludingRooms.ToList();
            }

            if (options.HandHasStraddle) {
                HandHasNotStraddle = false;
            }

            if (options.PlayerPostedStraddle) {
                PlayerNotPostedStraddle = false;
            }

            if (options.HeroPostedStraddle) {
                HeroNotPostedStraddle = false;
            }

            if (options.HandHasNotStraddle) {
                HandHasStraddle = false;
            }

            if (options.PlayerNotPostedStraddle) {
                PlayerPostedStraddle = false;
            }

            if (options.HeroNotPostedStraddle) {
                HeroPostedStraddle = false;
            }

            return this;
        }

        /// <summary>
        /// Any street value other than the four betting rounds gives false.
        /// </summary>
        public bool ToShowOnStreet(Streets street) {
            switch (street) {
                case Streets.Preflop:
                    return ShowOnPreflop;
                case Streets.Flop:
                    return ShowOnFlop;
                case Streets.Turn:
                    return ShowOnTurn;
                case Streets.River:
                    return ShowOnRiver;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the item may be hidden at hand start but shown after later actions. That
        /// applies to filters to hit, action flags, heads-up on the flop, effective stack on first
        /// action, or hiding on preflop. Otherwise it depends only on whether the players-left
        /// range differs from 2..10.
        /// </summary>
        public bool CanMissOnStartButHitOnAction() {
            if (FiltersToHit.Count > 0
                || IsPlayerDid3bet
                || IsPlayerDidCall3bet
                || IsPlayerDidCallOpenRaise
                || IsPlayerDidOpenRaise
                || IsHuOnFlop
                || !EffStackOnFirstActionRange.IsZeroToInf
                || !ShowOnPreflop
                || !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf
               ) {
                return true;
            }

            return !PlayersLeftRange.IsFrom2To10;
        }

        /// <summary>
        /// Reports whether any Dynamic-style condition is active, including hiding on a street,
        /// folding and excluding filters, which CanMissOnStartButHitOnAction does not consider.
        /// </summary>
        public bool HasDynamicOpitons() {
            return IsPlayerDidCall3bet || IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise
                                       || IsHuOnFlop
                                       || HideWhenPlayerFolded
                                       || !ShowOnPreflop || !ShowOnFlop || !ShowOnTurn || !ShowOnRiver
                                       || !PlayersLeftRange.IsFrom2To10
                                       || !EffStackOnFirstActionRange.IsZeroToInf || FiltersToHit.Count > 0
                                       || ExcludingFilters.Count > 0 || IsPlayerDid3bet || !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        /// <summary>
        /// False when preflop is hidden or a condition can only be known after actions. Otherwise
        /// the result rests on the VPIP effective stack range being open, so a narrowed
        /// EffStackOnFirstActionRange alone still allows a hit at start.
        /// </summary>
        public bool CanHitOnHandStart() {
            if (!ShowOnPreflop
                || FiltersToHit.Count != 0
                || IsPlayerDid3bet
                || IsPlayerDidCall3bet
                || IsPlayerDidCallOpenRaise
                || IsPlayerDidOpenRaise
                || IsHuOnFlop) {
                return false;
            }

            return EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        public bool EqualsByReflection(DisplayOptions anotherOptions) {
            // Static members are left out, so the shared Default field takes no part in the
            // comparison, and the two OR flags are ignored as well.
            var compareLogic = new CompareLogic(new ComparisonConfig {
                CompareStaticProperties = false,
                CompareStaticFields = false,
                MembersToIgnore     = new List<string> {
                    nameof(IsIncludingFiltersOR),
                    nameof(IsExcludingFiltersOR),
                },
            });

            var comparisonResult = compareLogic.Compare(this, anotherOptions);
            return comparisonResult.AreEqual;
        }

        public bool ShowOnAllStreets {
            get {
                if (ShowOnPreflop && ShowOnTurn && ShowOnFlop && ShowOnRiver) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Each inline that is not a LineBreak is followed by an added LineBreak, and the last
        /// inline is removed afterwards. For example, header, stroke, separator, header becomes
        /// header, break, stroke, break, separator, header, break, and the final break is dropped.
        /// </summary>
        [NotNull]
        public TextBlock GetDescriptionView() {
            var tb = new TextBlock();
            GetDescriptionInlines().ForEach(x => {
                tb.Inlines.Add(x);
                if (!(x is LineBreak)) {
                    tb.Inlines.Add(new LineBreak());
                }
            });
            tb.Inlines.Remove(tb.Inlines.LastInline);
            return tb;
        }

        /// <summary>
        /// Lazily yields an INITIAL header followed by one run per non-default Initial field, and
        /// then a DYNAMIC section. The INITIAL header and its trailing LineBreak appear only when
        /// at least one initial stroke exists.
        /// </summary>
        public IEnumerable<Inline> GetDescriptionInlines() {
            ConfigFilterDescription config             = ConfigFilterDescription.I;
            bool                    addHeader          = false;
            // Materialised once so the property lookup is shared by both sections.
            var                     customDescriptions = GetCustomDescriptions().ToList();
            foreach (string stroke in GetInitialDescriptionStrokes(customDescriptions)) {
                if (!addHeader) {
                    yield return new Run(Properties.Common.Initial.ToUpper()).WithFontOptions(config.Header1);
                    addHeader = true;
                }

                yield return new Run(stroke).WithFontOptions(config.DisplayOptionsFont);
            }

            if (addHeader) {
                yield return new LineBreak();
            }

            // The dynamic section is skipped entirely when every street is shown and no dynamic
            // field differs from Default. The strokes enumerable is evaluated again in the loop
            // below.
            if (ShowOnAllStreets && !GetDynamicDecriptionStrokes(customDescriptions).Any()) {
                yield break;
            }

            yield return new Run(Properties.Common.Dynamic.ToUpper()).WithFontOptions(config.Header1);

            if (!ShowOnAllStreets) {
                yield return new Run(GetStreetsOptionsDecstiption()).WithFontOptions(config.DisplayOptionsFont);
            }

            foreach (string stroke in GetDynamicDecriptionStrokes(customDescriptions)) {
                yield return new Run(stroke).WithFontOptions(config.DisplayOptionsFont);
            }
        }

        /// <summary>
        /// Returns null when all streets are shown; otherwise it lists the shown streets after the
        /// ShowOn label. For example, preflop and flop only give ShowOn + " Preflop, Flop," and the
        /// trailing comma is then cut.
        /// </summary>
        public string GetStreetsOptionsDecstiption() {
            string reval = string.Empty;
            if (!ShowOnAllStreets) {
                reval = Properties.PopupHudEditor.ShowOn;
                if (ShowOnPreflop) {
                    reval += " Preflop,";
                }

                if (ShowOnFlop) {
                    reval += " Flop,";
                }

                if (ShowOnTurn) {
                    reval += " Turn,";
                }

                if (ShowOnRiver) {
                    reval += " River,";
                }

                reval = reval.CutLastChar();
            } else {
                return null;
            }

            return reval;
        }

        /// <summary>
        /// Yields one description per non-ignored Initial field whose value differs from Default.
        /// </summary>
        public IEnumerable<string> GetInitialDescriptionStrokes(List<PropertyInfo> customDescriptions) {
            return this.GetInitialFields().Where(x => !IsFieldValueDefault(x)).Select(x => GetFieldDescription(x, customDescriptions));
        }

        public IEnumerable<string> GetDynamicDecriptionStrokes(List<PropertyInfo> customDescriptions) {
            return this.GetDynamicFields().Where(x => !IsFieldValueDefault(x)).Select(x => GetFieldDescription(x, customDescriptions));
        }

        /// <summary>
        /// Lists are compared by count only, so a list with the same number of items as Default's
        /// but different ids counts as default. Other values use Equals against the same field on
        /// Default.
        /// </summary>
        private bool IsFieldValueDefault(FieldInfo fieldInfo) {
            object   thisValue = fieldInfo.GetValue(this);
            if (thisValue is IList thisCollection) {
                object   defaultValue      = fieldInfo.GetValue(Default);
                if (defaultValue != null) {
                    IList defaultCollection = defaultValue.Cast<IList>();
                    return defaultCollection.Count == thisCollection.Count;
                } else {
                    return thisCollection.Count == 0;
                }
            } else {
                return Equals(thisValue, fieldInfo.GetValue(Default));
            }
        }

        /// <summary>
        /// A property named after the field plus "Description" takes priority, so Position uses
        /// PositionDescription and FiltersToHit uses FiltersToHitDescription. Range fields
        /// otherwise get a range description keyed by the field name, and bool fields get the
        /// resource string of the same name, prefixed with Not when false.
        /// </summary>
        public string GetFieldDescription(FieldInfo fieldInfo, List<PropertyInfo> customDescriptions) {
            PropertyInfo customDesc = customDescriptions.FirstOrDefault(x => x.Name == fieldInfo.Name + "Description");
            if (customDesc != null) {
                return (string) customDesc.GetValue(this);
            }

            if (fieldInfo.FieldType == typeof(Range)) {
                return ((Range) fieldInfo.GetValue(this)).GetRangeDescription(fieldInfo.Name, typeof(Properties.DisplayOptions));
            } else if (fieldInfo.FieldType == typeof(bool)) {
                return ((bool) fieldInfo.GetValue(this) ? null : Properties.Common.Not) + (string) typeof(Properties.DisplayOptions).GetProperty(fieldInfo.Name).GetValue(null);
            } else {
                // Reached for any described field of another type with no matching Description
                // property.
                throw new InvalidOperationException($"No description for field in display options \"{fieldInfo.Name}\"");
            }
        }

        public IEnumerable<FieldInfo> GetInitialFields() {
            return typeof(DisplayOptions).GetFieldsWithAttribute<InitialAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        public IEnumerable<FieldInfo> GetDynamicFields() {
            return typeof(DisplayOptions).GetFieldsWithAttribute<DynamicAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        /// <summary>
        /// Same filter as GetCustomDescriptions, but returned as a list.
        /// </summary>
        public List<PropertyInfo> GetAllProperties() {
            PropertyInfo[] propertyInfos = typeof(DisplayOptions).GetProperties();
            var            reval  = propertyInfos.Where(x => x.Name.EndsWith("Description")).ToList();
            return reval;
        }

        public static IEnumerable<PropertyInfo> GetCustomDescriptions() {
            PropertyInfo[] propertyInfos = typeof(DisplayOptions).GetProperties();
            return propertyInfos.Where(x => x.Name.EndsWith("Description"));
        }

        #region IHasFilterIds

        /// <summary>
        /// Union removes duplicates, so ids present in both lists appear once. For example, [1, 2]
        /// and [2, 3] give 1, 2, 3.
        /// </summary>
        public IEnumerable<int> GetDisplayFiltersIds() {
            foreach (int id in FiltersToHit.Union(ExcludingFilters)) {
                yield return id;
            }
        }

        /// <summary>
        /// The imported ids argument is not consulted; only a nonzero opportunities filter id is
        /// yielded.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds) {
            if (OpportuniesFilterId != 0) {
                yield return OpportuniesFilterId;
            }
        }

        #endregion
    }
}
