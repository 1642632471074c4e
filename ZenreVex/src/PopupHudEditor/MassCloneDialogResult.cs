/*
 * Holds the settings chosen in the mass clone dialog and builds the name of each cloned filter
 * from them. In custom filter mode, the name is the original with an optional prefix, suffix and
 * substring replacement. In parameter mode, the chosen positions, stack range and player count are
 * appended to the original name.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Positions = ZenreVex.Poker.Positions;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneDialogResult
    {
        /// <summary>
        /// All listed position flags combined. A position equal to this or to 0 counts as
        /// unrestricted and is left out of the name.
        /// </summary>
        const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

        public bool CloneByParameters;
        public Positions PlayerPosition;
        public Positions VillainPosition;
        public Range EffStackOnFirstActionRange;
        public bool IsEffStackAmongVpiped;
        public Range PlayersCount;
        public bool IsStacksizeInBB;
        public bool ApplyDisplayConditions;
        public bool CloneByCustomFilter;
        public Filter CustomFilter;
        public string Suffix;
        public string Prefix;
        public string SubstringToReplace;
        public string ReplaceStringValue;
        public bool OverwriteExistingFiltersWithSameName;

        public bool AddPrefix => !string.IsNullOrWhiteSpace(Prefix);
        public bool AddSuffix => !string.IsNullOrWhiteSpace(Suffix);
        /// <summary>
        /// Both fields must be non-blank, so a substring cannot be replaced with nothing.
        /// </summary>
        public bool ReplaceString => !string.IsNullOrWhiteSpace(SubstringToReplace) && !string.IsNullOrWhiteSpace(ReplaceStringValue);

        public string GetNewFilterName(string name)
        {
            if (this.CloneByCustomFilter)
            {
                // Takes precedence over parameter mode when both flags are set. Example: Prefix
                // "New ", name "BB 6max", replacing "6max" with "9max" gives "New BB 9max". With
                // no naming rule active it throws.
                return !this.AddPrefix && !this.AddSuffix && !this.ReplaceString ? throw new System.InvalidOperationException("Trying to get NewNameFunc when MassCloneDialogViewModel has validation errors") : $"{(AddPrefix ? this.Prefix : null)}{(ReplaceString ? name.Replace(SubstringToReplace, ReplaceStringValue) : name)}{(AddSuffix ? this.Suffix : null)}";
            }
            else if (this.CloneByParameters)
            {
                string parameters = null;
                // Example: player BTN with the villain unrestricted gives the name, a space and
                // the BTN representation. If only the villain is set, the text starts with " vs "
                // because null concatenates as empty.
                if (this.PlayerPosition != 0 && this.PlayerPosition != AllPositions)
                    parameters = " " + this.PlayerPosition.ToStringRepresentation();
                if (this.VillainPosition != 0 && this.VillainPosition != AllPositions)
                    parameters += " vs " + this.VillainPosition.ToStringRepresentation();
                if (!this.EffStackOnFirstActionRange.IsZeroToInf)
                    parameters = parameters + ", stack " + this.EffStackOnFirstActionRange.ToStringRounded() + (this.IsStacksizeInBB ? "bb" : "M");
                if (!this.PlayersCount.IsFrom2To10)
                    parameters = parameters + ", players " + this.PlayersCount.ToStringRounded();
                // When every condition is at its default, the name comes back unchanged.
                return name + parameters;
            }
            else
                throw new System.InvalidOperationException($"Mass clone dialog result both {nameof (CloneByParameters)} and {nameof (CloneByCustomFilter)} are false");
        }
    }
}
