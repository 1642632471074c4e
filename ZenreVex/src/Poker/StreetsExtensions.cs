/*
 * Maps the Streets enum to and from short codes and long names, steps forward and back between the
 * four streets, converts from the separate Street enum, and reduces a street to the
 * preflop/postflop HandStage split. Parsing accepts only the exact short codes. Values outside the
 * four streets either throw or give null, depending on the method.
 */
using JalriVo;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    public static class StreetsExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets ToStreet(this string streetStr)
        {
            // Matching is exact and case-sensitive, so "pf" throws; the accepted codes are the
            // ones ToShortAbbr produces.
            switch (streetStr)
            {
                case "PF":
                    return Streets.Preflop;
                case "F":
                    return Streets.Flop;
                case "T":
                    return Streets.Turn;
                case "R":
                    return Streets.River;
            }
            throw new ArgumentException(string.Format("Can't convert \"{0}\" to Street", streetStr));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToShortAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "PF";
                case Streets.Flop:
                    return "F";
                case Streets.Turn:
                    return "T";
                case Streets.River:
                    return "R";
                default:
                    // Values outside the four streets throw here, while ToLongAbbr returns null
                    // for the same input.
                    throw new NotImplementedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLongAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "Preflop";
                case Streets.Flop:
                    return "Flop";
                case Streets.Turn:
                    return "Turn";
                case Streets.River:
                    return "River";
                default:
                    return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets? NextStreet(this Streets street)
        {
            // River has no next street, so null marks the end of the hand rather than an error.
            switch (street)
            {
                case Streets.Preflop:
                    return Streets.Flop;
                case Streets.Flop:
                    return Streets.Turn;
                case Streets.Turn:
                    return Streets.River;
                case Streets.River:
                    return null;
                default:
                    throw new NotImplementedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets? PreviousStreet(this Streets street)
        {
            // Preflop has no earlier street and gives null; unknown values throw
            // InvalidOperationException.
            switch (street)
            {
                case Streets.Preflop:
                    return null;
                case Streets.Flop:
                    return Streets.Preflop;
                case Streets.Turn:
                    return Streets.Flop;
                case Streets.River:
                    return Streets.Turn;
                default:
                    throw new InvalidOperationException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets ToStreets(this Street street)
        {
            // Street and Streets are distinct enums, so each value is mapped by case rather than
            // by cast.
            switch (street)
            {
                case Street.Preflop:
                    return Streets.Preflop;
                case Street.Flop:
                    return Streets.Flop;
                case Street.Turn:
                    return Streets.Turn;
                case Street.River:
                    return Streets.River;
                default:
                    throw new InvalidOperationException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStage ToHandStage(this Streets street)
        {
            // Only Preflop maps to the preflop stage; every other value, including any outside the
            // four streets, counts as postflop.
            switch (street)
            {
                case Streets.Preflop:
                    return HandStage.Preflop;
                default:
                    return HandStage.Postflop;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStreetIndex(this Streets street)
        {
            // Preflop is fixed at 0, and other streets take their underlying value minus 2, so
            // their indexes depend on how the Streets enum is numbered.
            switch (street)
            {
                case Streets.Preflop:
                    return 0;
                default:
                    return ((int)street) - 2;
            }
        }
    }
}
