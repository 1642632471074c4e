/*
 * Converts poker seats between text and the Positions flag enum and answers ordering questions
 * about them, such as distance to the button, whether one seat acts after another, and which seat
 * lies a given number of steps away. Each seat is one bit, and seat order follows bit order, so
 * several methods shift the value, take its base-2 logarithm or compare values numerically. Flag
 * sets such as the constants below can be tested with Intersect and Overlaps. GetDescription and
 * ToStringRepresentation turn a set into text, and ToStringRepresentation collapses runs of
 * neighbouring seats into ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class PositionExtensions
    {
        /// <summary>
        /// Preset seat sets built with bitwise OR, meant to be tested against a position with
        /// Intersect or Overlaps; this one and AllPositionsExceptStraddle differ only by the
        /// Straddle bit.
        /// </summary>
        public const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        public const Positions AllPositionsExceptStraddle = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        public const Positions EarlyPositions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;
        public const Positions Blinds = Positions.Straddle | Positions.SB | Positions.BB;
        public const Positions BtnCo = Positions.CO | Positions.BTN;
        /// <summary>
        /// Every seat flag except BB, with Straddle included.
        /// </summary>
        public const Positions AllExceptBB = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions ToPosition(this string str)
        {
            // Matching is case-insensitive because the input is upper-cased first, which lets the
            // mixed-case "Straddle" from ToPosAbbr parse back; a null string fails on ToUpper
            // before any case is tried.
            switch (str.ToUpper())
            {
                case "UTG":
                    return Positions.UTG;
                case "UTG1":
                    return Positions.UTG1;
                case "UTG2":
                    return Positions.UTG2;
                case "MP":
                    return Positions.MP;
                case "MP1":
                    return Positions.MP1;
                case "MP2":
                    return Positions.MP2;
                case "CO":
                    return Positions.CO;
                case "BTN":
                    return Positions.BTN;
                case "SB":
                    return Positions.SB;
                case "BB":
                    return Positions.BB;
                case "STRADDLE":
                    return Positions.Straddle;
            }
                
            // Any text that matches no seat ends here, and the message carries the rejected input.
            throw new ArgumentException("ToPosition: " + str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DistanceToBtn(this Positions pos)
        {
            // BTN is 0 and each earlier seat adds one, up to UTG at 7. BB gets 8, SB gets 9 and
            // Straddle shares 7 with UTG; None or a combined set reaches the throw.
            switch (pos)
            {
                case Positions.UTG: return 7;
                case Positions.UTG1: return 6;
                case Positions.UTG2: return 5;
                case Positions.MP: return 4;
                case Positions.MP1: return 3;
                case Positions.MP2: return 2;
                case Positions.CO: return 1;
                case Positions.BTN: return 0;
                case Positions.SB: return 9;
                case Positions.BB: return 8;
                case Positions.Straddle: return 7;
            }

            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPosAbbr(this Positions pos)
        {
            switch (pos)
            {
                case Positions.UTG:
                    return "UTG";
                case Positions.UTG1:
                    return "UTG1";
                case Positions.UTG2:
                    return "UTG2";
                case Positions.MP:
                    return "MP";
                case Positions.MP1:
                    return "MP1";
                case Positions.MP2:
                    return "MP2";
                case Positions.CO:
                    return "CO";
                case Positions.BTN:
                    return "BTN";
                case Positions.SB:
                    return "SB";
                case Positions.BB:
                    return "BB";
                case Positions.Straddle:
                    return "Straddle";
            }

            // None and multi-seat sets have no abbreviation and yield null.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPosAbbr(this Positions pos, int tableSize)
        {
            // At tables of six or fewer, MP2 is labelled "MP" and MP1 "UTG"; every other seat
            // keeps its full-ring label.
            if (tableSize <= 6)
            {
                if (pos == Positions.MP2)
                    return "MP";
                if (pos == Positions.MP1)
                    return "UTG";
            }

            return pos.ToPosAbbr();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions GetNextPosition(this Positions pos, int tableSize, bool hasStraddle)
        {
            if (hasStraddle)
            {
                // Shifting left one bit gives the seat with the next higher flag value.
                int shiftedPos = (int)pos << 1;
                // With a straddle, the seat whose value is 1 << (tableSize - 2) is followed by
                // Straddle; for tableSize 6 that is value 16.
                if ((int)pos == 1 << (tableSize - 2))
                    return Positions.Straddle;
                if (shiftedPos > 1 << (tableSize - 1))
                    return Positions.BB;
                return (Positions)shiftedPos;
            }
            else
            {
                int shiftedPos = (int)pos << 1;
                // Shifting past the highest used bit wraps to BB: for tableSize 6 the limit is 1
                // << 5 = 32, so value 32 shifts to 64 and returns BB.
                if (shiftedPos > 1 << (tableSize - 1))
                    return Positions.BB;
                return (Positions)shiftedPos;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInPosition(
            this Positions pos, Positions herosPos,
            int activePlayersCount, bool hasStraddle)
        {
            // Straddle cases are settled first: the straddler is in position only over the blinds,
            // and a hero in the straddle is out of position to everyone except the blinds.
            if (hasStraddle)
            {
                if (pos == Positions.Straddle)
                    return herosPos == Positions.BB || herosPos == Positions.SB;

                if (herosPos == Positions.Straddle)
                    return pos != Positions.BB && pos != Positions.SB;
            }

            // Heads-up, only SB is treated as in position, and this check comes before the None
            // guard.
            if (activePlayersCount == 2)
                return pos == Positions.SB;

            if (pos == Positions.None || herosPos == Positions.None)
                return false;

            if (pos == Positions.BB && herosPos == Positions.SB)
                return true;

            // The remaining checks rely on numeric flag order: below BTN is never in position, and
            // a lower value than the hero's is in position.
            if (pos < Positions.BTN)
                return false;

            if (pos < herosPos)
                return true;

            return herosPos <= Positions.SB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInPositionPreflop(this Positions pos, Positions heroPos, bool HasStraddle)
        {
            // With a straddle, the straddler always counts as in position preflop, and nobody is
            // in position over a straddling hero. Without one, plain numeric order decides.
            if (pos == Positions.Straddle)
                if (HasStraddle)
                    return true;
                else
                    return pos < heroPos;

            if (HasStraddle && heroPos == Positions.Straddle)
                return false;

            return pos < heroPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Intersect(this Positions pos1, Positions pos2)
        {
            // True when the sets share at least one seat; None on either side is false.
            if (pos1 == Positions.None || pos2 == Positions.None)
                return false;

            return (pos1 & pos2) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Overlaps(this Positions pos1, Positions pos2)
        {
            // True when pos1 already contains every seat of pos2, so a pos2 of None is always
            // contained.
            return pos1 == (pos1 | pos2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDescription(this Positions pos)
        {
            string result = null;
            // When all five of UTG through MP1 are set, they are written as one "UTG-MP1" entry
            // and cleared by XOR so the loop below skips them.
            if ((pos & (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1)) == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1))
            {
                result = "UTG-MP1,";
                pos ^= (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1);
            }
            // Remaining seats are appended from bit 10 down to bit 0, each followed by a comma.
            // CutLastChar then drops the final comma.
            for (int i = 10; i >= 0; i--)
            {
                if (((int)pos & (1 << i)) > 0)
                    result += ((Positions)(1 << i)).ToPosAbbr() + ",";
            }

            return result.CutLastChar();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringRepresentation(this Positions positions)
        {
            List<Positions> positionsList
                = EnumHelper.GetFlags<Positions>(positions).ToList();

            // A single flag gives its enum name, and an empty set gives null.
            if (positionsList.Count == 1)
                return positions.ToString();

            if (positionsList.Count == 0)
                return null;

            string result = null;
            // Sorting descending by value lets a neighbouring seat be spotted as exactly half the
            // previous one.
            positionsList.SortBy(x => -(int)x);
            Positions last = positionsList.Last();
            Positions rangeStart = positionsList.First();
            Positions rangeEnd = rangeStart;
            foreach (Positions current in positionsList.NotEqual(rangeStart))
            {
                // Values 8, 4, 2 extend one run to 8..2 and print as a hyphen range; for 8, 4, 1,
                // the last value breaks the run, giving the 8,4 pair and then ",1".
                if ((int)rangeEnd / (int)current == 2 && current != last)
                {
                    rangeEnd = current;
                    continue;
                }

                if (current == last)
                {
                    result += (result != null ? "," : "");
                    if ((int)rangeEnd / (int)current == 2)
                    {
                        result += GetArrowRange(rangeStart, current);
                    }
                    else
                    {
                        result += GetArrowRange(rangeStart, rangeEnd);
                        result += "," + current;
                    }
                }
                else
                {
                    result = result + (result != null ? "," : "")
                             + GetArrowRange(rangeStart, rangeEnd);
                    rangeStart = current;
                    rangeEnd = current;
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetArrowRange(Positions a, Positions b)
        {
            // One seat gives its name, two adjacent seats (a is twice b) are joined with a comma,
            // and longer runs get a hyphen.
            return a == b
                ? a.ToString()
                : string.Format("{0}{1}{2}", a, (int)a / (int)b == 2 ? "," : "-", b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions GetPositionShifted(
            this Positions pos, int delta, int playersCount, bool hasStraddle)
        {
            int idx;

            if (!hasStraddle)
            {
                // Subtracting delta moves toward lower bits, and one wrap keeps the index in
                // 0..playersCount-1; for playersCount 6, index 1 and delta 3, the result is -2 + 6
                // = 4, so 1 << 4. Only a single wrap is applied, so delta is assumed to be within
                // one table size.
                idx = PositionExtensions.GetPositionIndex(pos) - delta;

                if (idx < 0)
                    idx += playersCount;
                else if (idx > playersCount - 1)
                    idx -= playersCount;

                return (Positions)(1 << idx);
            }

            // With a straddle, the straddle counts as index -1, so the valid range becomes
            // -1..playersCount-1; for playersCount 6, Straddle with delta 1 gives -2 + 6 = 4.
            idx = (pos == Positions.Straddle ? -1 : PositionExtensions.GetPositionIndex(pos)) - delta;

            if (idx < -1)
                idx += playersCount;
            else if (idx > playersCount - 1)
                idx -= playersCount;

            // Both -1 and the top index playersCount-1 map to Straddle.
            if (idx == -1)
                return Positions.Straddle;

            if (idx == playersCount - 1)
                return Positions.Straddle;

            return (Positions)(1 << idx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPositionIndex(this Positions pos)
        {
            // The truncated base-2 logarithm gives a single flag's bit number (16 gives 4). For a
            // combined set, it gives the highest set bit (24 gives 4).
            return (int)Math.Log((int)pos, 2);
        }
    }
}
