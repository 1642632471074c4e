/*
 * Translates compact action stamps, strings of the letters X, B, F, C and R, into the poker enums
 * and readable text. The two dictionaries drive the row conversions. The preflop and postflop
 * paths share the same steps: blank input becomes None, the stamp is cut to three letters, then it
 * is looked up. The other helpers walk a stamp letter by letter, or compare row names as prefixes.
 * All state is static, read-only and built once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class ActionRowsHelper
    {
        /// <summary>
        /// Every postflop row except None, computed once when the class is first used.
        /// </summary>
        public static readonly List<PostflopActionRows> AvailablePostflopRowsExceptNone =
            EnumHelper.GetValues<PostflopActionRows>().NotEqual(PostflopActionRows.None).ToList();

        public static readonly List<PreflopActionRows> AvailablePreflopRowsExceptNone =
            EnumHelper.GetValues<PreflopActionRows>().NotEqual(PreflopActionRows.None).ToList();

        /// <summary>
        /// Preflop table. It has no B-led stamps and only the bare "X" check. Keys use the default
        /// ordinal, case-sensitive comparer, so lowercase stamps never match.
        /// </summary>
        private static readonly Dictionary<string, PreflopActionRows> preflopRowsByStamp = new Dictionary<string, PreflopActionRows>
        {
            {"F", PreflopActionRows.F},
            {"C", PreflopActionRows.C},
            {"CF", PreflopActionRows.CF},
            {"CC", PreflopActionRows.CC},
            {"CR", PreflopActionRows.CR},
            {"CCF", PreflopActionRows.CCF},
            {"CCC", PreflopActionRows.CCC},
            {"CCR", PreflopActionRows.CCR},
            {"CRF", PreflopActionRows.CRF},
            {"CRC", PreflopActionRows.CRC},
            {"CRR", PreflopActionRows.CRR},
            {"R", PreflopActionRows.R},
            {"RF", PreflopActionRows.RF},
            {"RC", PreflopActionRows.RC},
            {"RR", PreflopActionRows.RR},
            {"RCF", PreflopActionRows.RCF},
            {"RCC", PreflopActionRows.RCC},
            {"RCR", PreflopActionRows.RCR},
            {"RRF", PreflopActionRows.RRF},
            {"RRC", PreflopActionRows.RRC},
            {"RRR", PreflopActionRows.RRR},
            {"X", PreflopActionRows.X},
        };

        /// <summary>
        /// Postflop table. It adds check-led (X) and bet-led (B) lines of up to three actions to
        /// the preflop set.
        /// </summary>
        private static readonly Dictionary<string, PostflopActionRows> postflopRowsByStamp = new Dictionary<string, PostflopActionRows>
        {
            {"F", PostflopActionRows.F},
            {"C", PostflopActionRows.C},
            {"CF", PostflopActionRows.CF},
            {"CC", PostflopActionRows.CC},
            {"CR", PostflopActionRows.CR},
            {"CCF", PostflopActionRows.CCF},
            {"CCC", PostflopActionRows.CCC},
            {"CCR", PostflopActionRows.CCR},
            {"CRF", PostflopActionRows.CRF},
            {"CRC", PostflopActionRows.CRC},
            {"CRR", PostflopActionRows.CRR},
            {"R", PostflopActionRows.R},
            {"RF", PostflopActionRows.RF},
            {"RC", PostflopActionRows.RC},
            {"RR", PostflopActionRows.RR},
            {"RCF", PostflopActionRows.RCF},
            {"RCC", PostflopActionRows.RCC},
            {"RCR", PostflopActionRows.RCR},
            {"RRF", PostflopActionRows.RRF},
            {"RRC", PostflopActionRows.RRC},
            {"RRR", PostflopActionRows.RRR},
            {"X", PostflopActionRows.X},
            {"XF", PostflopActionRows.XF},
            {"XC", PostflopActionRows.XC},
            {"XR", PostflopActionRows.XR},
            {"XCF", PostflopActionRows.XCF},
            {"XCC", PostflopActionRows.XCC},
            {"XCR", PostflopActionRows.XCR},
            {"XRF", PostflopActionRows.XRF},
            {"XRC", PostflopActionRows.XRC},
            {"XRR", PostflopActionRows.XRR},
            {"B", PostflopActionRows.B},
            {"BF", PostflopActionRows.BF},
            {"BC", PostflopActionRows.BC},
            {"BR", PostflopActionRows.BR},
            {"BCF", PostflopActionRows.BCF},
            {"BCC", PostflopActionRows.BCC},
            {"BCR", PostflopActionRows.BCR},
            {"BRF", PostflopActionRows.BRF},
            {"BRC", PostflopActionRows.BRC},
            {"BRR", PostflopActionRows.BRR},
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PreflopActionRows ToPreflopActionRow(string actionStamp)
        {
            // Null, empty or whitespace-only stamps mean no row instead of failing.
            if (string.IsNullOrWhiteSpace(actionStamp))
                return PreflopActionRows.None;

            if (actionStamp.Length > 3)
            {
                // Only the first three actions name a row. For example, "RRCF" becomes "RRC" and
                // maps to RRC.
                actionStamp = actionStamp.Substring(0, 3);
            }

            if (preflopRowsByStamp.TryGetValue(actionStamp, out var row))
                return row;

            // Fallback for check-led stamps missing from the preflop table. For example, "XRRC" is
            // cut to "XRR", which is absent, so it yields X. Anything else unknown throws.
            if (actionStamp.StartsWith("X"))
                return PreflopActionRows.X;

            throw new InvalidOperationException(string.Format("Can't convert actionStamp '{0}' to PreflopActionRow", actionStamp));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PostflopActionRows ToPostflopActionRow(string actionStamp)
        {
            if (string.IsNullOrWhiteSpace(actionStamp))
                return PostflopActionRows.None;

            if (actionStamp.Length > 3)
            {
                // Same three-action cut as preflop, for example "BRCC" becomes "BRC".
                actionStamp = actionStamp.Substring(0, 3);
            }

            // Postflop has no prefix fallback, so a stamp with no entry, such as "AB", throws
            // below.
            if (postflopRowsByStamp.TryGetValue(actionStamp, out var row))
                return row;

            throw new InvalidOperationException(string.Format("Can't convert actionStamp '{0}' to PostflopActionRow", actionStamp));
        }



        /// <summary>
        /// Lazy iterator that maps each letter to one action in order. Letters outside X, B, F, C
        /// and R are skipped, so "X?C" yields Check then Call. Because of deferred execution, a
        /// null stamp fails only when enumeration starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<ActionTypes> ActionStampToActionTypes(string actionStamp)
        {
            foreach (char act in actionStamp)
                switch (act)
                {
                    case 'X':
                        yield return ActionTypes.Check;
                        break;
                    case 'B':
                        yield return ActionTypes.Bet;
                        break;
                    case 'F':
                        yield return ActionTypes.Fold;
                        break;
                    case 'C':
                        yield return ActionTypes.Call;
                        break;
                    case 'R':
                        yield return ActionTypes.Raise;
                        break;
                }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ActionStampToFullActionsString(string actionStamp)
        {
            // Starts as null and grows by concatenation. For "XR", it builds "Check" and a space,
            // then "Raise" and a space, giving "Check Raise ".
            string result = null;
            string stamp = actionStamp;

            for (int i = 0; i < stamp.Length; i++)
            {
                char act = stamp[i];

                if (act == 'X')
                    result += "Check";

                if (act == 'B')
                    result += "Bet";

                if (act == 'F')
                    result += "Fold";

                if (act == 'C')
                    result += "Call";

                if (act == 'R')
                    result += "Raise";

                // Added for every character, known or not, so an unknown letter contributes only a
                // space.
                result += " ";
            }
            // The accumulated string always ends in the separator space when the stamp is
            // non-empty.
            return result.CutLastChar();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWith(this PreflopActionRows row, PreflopActionRows subRow)
        {
            // Compares enum names as text, so RRC starts with RR and with R, but not with RC. None
            // only matches a row whose name begins with "None".
            return row.ToString().StartsWith(subRow.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWith(this PostflopActionRows row, PostflopActionRows subRow)
        {
            return row.ToString().StartsWith(subRow.ToString());
        }
    }
}
