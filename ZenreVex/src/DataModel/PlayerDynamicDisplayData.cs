/*
 * Holds one player's state in the current hand as plain fields and gives the type value equality,
 * so two snapshots of the same state compare equal. Equals checks every field, and the hash code
 * mixes only a few of them.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// What one player has done so far in the current hand, checked against the dynamic display
    /// options of HUD items and cells. Two instances are equal when every value is equal, so an
    /// unchanged hand state is not applied again.
    /// </summary>
    public class PlayerDynamicDisplayData
    {
        public NicknameRoom Player;
        /// <summary>
        /// Equals compares this list in order, so the same ids in a different order make the
        /// instances unequal; Equals and ToString treat null as an empty list.
        /// </summary>
        public List<int> HitedDisplayFiltersIds = new List<int>();
        public bool IsFolded;
        public bool IsHeroFolded;
        public bool Did3betPreflop;
        public bool Called3betPreflop;
        public bool CalledOpenRaisePreflop;
        public bool OpenRaisedPreflop;
        public bool IsHeadsUpOnFlop;
        public Streets CurrentStreet;
        public int PlayersLeftCount;
        /// <summary>
        /// These four stay null when the value is unknown; under C# lifted equality two nulls
        /// compare equal, and null never equals a number.
        /// </summary>
        public double? EffStackOnFirstActionInBB;
        public double? EffStackOnFirstActionInM;
        public double? EffStackOnFirstActionAmongVpipedInBB;
        public double? EffStackOnFirstActionAmongVpipedInM;

        public override bool Equals(object obj)
        {
            return obj is PlayerDynamicDisplayData other
                   && Player.Equals(other.Player)
                   && (HitedDisplayFiltersIds ?? new List<int>()).SequenceEqual(other.HitedDisplayFiltersIds ?? new List<int>())
                   && IsFolded == other.IsFolded
                   && IsHeroFolded == other.IsHeroFolded
                   && Did3betPreflop == other.Did3betPreflop
                   && Called3betPreflop == other.Called3betPreflop
                   && CalledOpenRaisePreflop == other.CalledOpenRaisePreflop
                   && OpenRaisedPreflop == other.OpenRaisedPreflop
                   && IsHeadsUpOnFlop == other.IsHeadsUpOnFlop
                   && CurrentStreet == other.CurrentStreet
                   && PlayersLeftCount == other.PlayersLeftCount
                   && EffStackOnFirstActionInBB == other.EffStackOnFirstActionInBB
                   && EffStackOnFirstActionInM == other.EffStackOnFirstActionInM
                   && EffStackOnFirstActionAmongVpipedInBB == other.EffStackOnFirstActionAmongVpipedInBB
                   && EffStackOnFirstActionAmongVpipedInM == other.EffStackOnFirstActionAmongVpipedInM;
        }

        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal instances always hash alike;
            // instances that differ only in the flags, filters or stacks share a hash, which is
            // allowed.
            return Player.GetHashCode() ^ (int)CurrentStreet ^ PlayersLeftCount;
        }

        public override string ToString()
        {
            // A null stack prints as nothing, so an unknown effective stack shows as "bb/M".
            return $"{Player.Nickname}: street={CurrentStreet}, playersLeft={PlayersLeftCount}, folded={IsFolded}, heroFolded={IsHeroFolded}, " +
                   $"3bet={Did3betPreflop}, call3bet={Called3betPreflop}, callOpen={CalledOpenRaisePreflop}, open={OpenRaisedPreflop}, huOnFlop={IsHeadsUpOnFlop}, " +
                   $"effStackFirstAction={EffStackOnFirstActionInBB}bb/{EffStackOnFirstActionInM}M, amongVpiped={EffStackOnFirstActionAmongVpipedInBB}bb/{EffStackOnFirstActionAmongVpipedInM}M, " +
                   $"filters=[{string.Join(",", HitedDisplayFiltersIds ?? new List<int>())}]";
        }
    }
}
