/*
 * Reads the saved filters in the older protobuf format, builds the current filter model from each
 * one and saves it in the current filter folder, keeping the subfolder its editor marker file
 * recorded. ConvertFilters drives the run, and ConvertFilter maps one filter by calling the
 * converters for streets, actions, stat ranges, bet sizing and hand strength. Hand strength is
 * parsed from an infix text of numbered cells joined by '&', '|' and '!'. AddScopesForOr first
 * brackets both operands of each Or, then ConvertExpressionToCard walks the text, recursing into
 * bracketed groups and looking each number up in the filter's cell dictionary. Enum values are
 * mapped by name where a same-named current value exists; explicit cases handle renamed or split
 * values, and anything else throws NotImplementedException.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
    public static class FilterConverter
    {
        /// <summary>
        /// Every path here is built from Environment.CurrentDirectory, so it must be the folder
        /// that holds Config when this runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConvertFilters()
        {
            // Stays empty when the FilterList folder is missing, and every filter then goes to the
            // root filter folder.
            var filterTreeMarkers = new List<string>();

            // Each marker file under this folder is named after a filter, and its subfolder path
            // mirrors where that filter sits in the editor's folder tree.
            var filterListDirPath = Environment.CurrentDirectory + "\\Config\\Editor\\FilterList";

            if (Directory.Exists(filterListDirPath))
            {
                filterTreeMarkers = Directory.GetFiles(filterListDirPath, "*.f", SearchOption.AllDirectories).ToList();
            }

            // Files with the .filter extension under Config\Filters reach the lambda as old Filter
            // objects, read through a SaveLoadObjectProto built on the old protobuf model.
            RefactoredObjectConverter.ConvertAll(
                Environment.CurrentDirectory + "\\Config\\Filters\\",
                ".filter",
                (ConvertFrom2_0Lib.Old.Filter oldFilter) =>
                {
                    var filter = FilterConverter.ConvertFilter(oldFilter);

                    // Uses the first marker whose file name is "<name>.f". With no marker, the
                    // filter is saved in the root filter folder.
                    var filterTreePath = filterTreeMarkers.FirstOrDefault(x => Path.GetFileName(x) == oldFilter.Name + ".f");
                    // The root folder for current Filter objects; a marker's subfolder path is
                    // appended to it below.
                    var absoluteDir = PathsProvider.GetAbsoluteDir<ZenreVex.Model.Filter>();

                    if (filterTreePath != null)
                    {
                        // The marker is deleted as soon as it is matched, before the converted
                        // filter is written.
                        File.Delete(filterTreePath);
                        // Reduces the marker path to the folder part relative to FilterList, with
                        // '%' characters removed. The marker path starts with filterListDirPath,
                        // though a system may give it back with other separators.
                        filterTreePath = filterTreePath
                            .Substring(filterListDirPath.Length)
                            .Remove(oldFilter.Name + ".f")
                            .Remove("%");

                        // Drops the separator the folder part ends with: "\A\B\" gives "\A\B".
                        filterTreePath = filterTreePath.RemoveLast(1);

                        // A marker lying directly in FilterList leaves an empty path, so
                        // absoluteDir stays the root folder.
                        if (filterTreePath.Length > 0)
                            absoluteDir += filterTreePath;
                    }

                    // The folder must exist before SaveObject writes into it. The saver is built
                    // with no model argument, unlike the loader passed to ConvertAll.
                    DirectoryHelper.CreateIfNotExists(absoluteDir);
                    new SaveLoadObjectProto().SaveObject(absoluteDir + "\\" + filter.GetFileName(), filter);
                },
                false, new SaveLoadObjectProto(ConvertFrom2_0Lib.Old.ProtobufOldModel.Model));

            // Runs once ConvertAll returns and removes the whole marker tree, including markers
            // that no filter matched.
            DirectoryHelper.DeleteIfExists(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Filter ConvertFilter(ConvertFrom2_0Lib.Old.Filter oldFilter)
        {
            // Group, board-group and bet-sizing settings flagged as default in the old filter
            // become empty lists or a new ConfigBetSizing instead of the stored values.
            // HandOptions keys are renamed with their values kept, and two old keys that map to
            // the same new key make ToDictionary throw. BuildSecondDiagram is the inverse of the
            // old DoNotBuildSecondDiagram flag.
            var filter = new Filter()
            {
                Id = oldFilter.Id,
                Name = oldFilter.Name,
                IsBase = oldFilter.IsBase,
                Streets = oldFilter.Streets.Select(ConvertStreetFilterOptions).ToList(),
                GroupsIds = oldFilter.IsPostflopDiagramGroupsDefault ? new List<int>() : oldFilter.GroupsIds,
                HandStregth = ConvertHandStrengthFilter(oldFilter.HandStregth),
                HandOptions = oldFilter.HandOptions.ToDictionary(kv => ConvertHandOptionParameter(kv.Key), kv => kv.Value),
                BoardGroupsIds = oldFilter.IsBoardGroupsDefault ? new List<int>() : oldFilter.BoardGroupsIds,
                BetSizing = oldFilter.IsBetSizingGroupsDefault ? new ConfigBetSizing() : ConvertConfigBetSizing(oldFilter.BetSizing),
                BuildSecondDiagram = !oldFilter.BuildStatRules.DoNotBuildSecondDiagram,
            };

            return filter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.HandOptionParameters ConvertHandOptionParameter(ConvertFrom2_0Lib.Old.HandOptionParameters oldPar)
        {
            // Matches by name, ignoring case. A name with no current counterpart makes Enum.Parse
            // throw ArgumentException.
            return (ZenreVex.Model.HandOptionParameters)Enum.Parse(typeof(ZenreVex.Model.HandOptionParameters), oldPar.ToString(), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConvertFrom2_0Lib.Old.BuildStatRules ConvertBuildStatRules(ConvertFrom2_0Lib.Old.BuildStatRules oldRules)
        {
            // Writes the old rules with the old protobuf model and reads them back as the same old
            // type, so the caller gets a separate object rather than the one passed in.
            return ProtoHelper.Deserialize<ConvertFrom2_0Lib.Old.BuildStatRules>(ProtoHelper.SerializeToString(oldRules, ConvertFrom2_0Lib.Old.ProtobufOldModel.Model));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConfigBetSizing ConvertConfigBetSizing(ConvertFrom2_0Lib.Old.ConfigBetSizing oldConfigBetSizing)
        {
            // Each option is converted by a protobuf round trip: it is written with the old model
            // and read as the current BetSizingOption, so fields carry over where their protobuf
            // field numbers match.
            return new ConfigBetSizing()
            {
                DoNotCalculateBetSizingStats = oldConfigBetSizing.DoNotCalculateBetSizingStats,
                BetSizingOptions = oldConfigBetSizing.BetSizingOptions.Select(x => ProtoHelper.Deserialize<BetSizingOption>(ProtoHelper.SerializeToString(x, ConvertFrom2_0Lib.Old.ProtobufOldModel.Model))).ToList()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionInFilter ConvertActionInFilter(ConvertFrom2_0Lib.Old.ActionInFilter oldAction)
        {
            // Type and Positions are copied as they are. The old hero flag becomes
            // IsPlayersAction, and each stat range goes through ConvertFilterStatRange.
            var action = new ActionInFilter()
            {
                Type = oldAction.Type,
                IsPlayersAction = oldAction.IsHerosAction,
                Pars = new Dictionary<ZenreVex.Model.ActionParameters, double>(),
                Positions = oldAction.Positions,
                StatRanges = oldAction.StatRanges.Select(ConvertFilterStatRange).ToList(),
                IsStatRangesAppliedToLeftVillains = oldAction.IsStatRangesAppliedToLeftVillains
            };

            // A stored -1, compared with IsAlmostEqual, becomes double.PositiveInfinity, the same
            // substitution ConvertRange makes for a range's right end. Two old keys that map to
            // the same current parameter make Add throw ArgumentException.
            foreach (var kv in oldAction.Pars)
                action.Pars.Add(ConvertActionParameter(kv.Key), kv.Value.IsAlmostEqual(-1) ? double.PositiveInfinity : kv.Value);

            return action;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FilterStatRange ConvertFilterStatRange(ConvertFrom2_0Lib.Old.FilterStatRange oldFilterStatRange)
        {
            // Only the range needs converting; FilterId and the minimum opportunity count are
            // copied.
            return new FilterStatRange()
            {
                FilterId = oldFilterStatRange.FilterId,
                Range = ConvertRange(oldFilterStatRange.Range),
                MinOpportuniesCount = oldFilterStatRange.MinOpportuniesCount,
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Model.ActionParameters ConvertActionParameter(ConvertFrom2_0Lib.Old.ActionParameters par)
        {
            // Names that exist unchanged in the current enum are taken first, so only renamed
            // parameters reach the switch.
            if (Enum.TryParse(par.ToString(), out ZenreVex.Model.ActionParameters newPar))
                return newPar;

            // Each case maps an old name to its renamed current value; for example,
            // IsLastInRoundOnStreet becomes IsLastActionInRound.
            switch (par)
            {
                case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstOnStreet:
                    return ZenreVex.Model.ActionParameters.IsFirstActionOnStreet;

                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLastActionOnStreet;

                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastInRoundOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLastActionInRound;

                case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstHerosActionOnStreet:
                    return ZenreVex.Model.ActionParameters.IsFirstHeroActionOnStreet;

                case ConvertFrom2_0Lib.Old.ActionParameters.IsLastHerosActionOnStreet:
                    return ZenreVex.Model.ActionParameters.IsLastHeroActionOnStreet;

                // An old parameter with neither a same-named nor a listed counterpart stops the
                // conversion with an exception that names it.
                default:
                    throw new NotImplementedException("Should convert " + par.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StreetFilterOptions ConvertStreetFilterOptions(ConvertFrom2_0Lib.Old.StreetFilterOptions oldStreetOptions)
        {
            // Street is copied. StreetDetails may come back null, as ConvertStreetDetails shows.
            var streetOptions = new StreetFilterOptions()
            {
                Street = oldStreetOptions.Street,
                StreetDetails = ConvertStreetDetails(oldStreetOptions.StreetDetails),
                ActionRows = new List<ActionRow>(),
            };

            // Each inner list of old actions becomes one ActionRow in the same order, and the
            // actions inside it keep their order.
            foreach (var nestedListActions in oldStreetOptions.Actions)
            {
                var actionRow = new ActionRow();
                streetOptions.ActionRows.Add(actionRow);

                actionRow.Actions = nestedListActions.List.Select(ConvertActionInFilter).ToList();
            }

            return streetOptions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StreetDetails ConvertStreetDetails(ConvertFrom2_0Lib.Old.StreetDetails oldStreetDetails)
        {
            // A missing or default StreetDetails is stored as null, not as an object with default
            // ranges.
            if (oldStreetDetails == null || oldStreetDetails.IsDefault)
                return null;

            // The old type keeps each bound in its own field. They are paired into old Ranges so
            // ConvertRange applies the same right-end handling; for example, PlayersLeft 2 and
            // PlayersRight -1 give the range 2 to infinity.
            return new StreetDetails()
            {
                InitialPlayersCountRange = ConvertRange(new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.PlayersLeft, oldStreetDetails.PlayersRight)),
                InitialPotRange = ConvertRange(new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.InitialPotLeft, oldStreetDetails.InitialPotRight)),
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZenreVex.Common.Range ConvertRange(this ConvertFrom2_0Lib.Old.Range oldRange)
        {
            // Left is copied. A right end of -1 or double.MaxValue, each checked with
            // IsAlmostEqual, becomes positive infinity. For example, (10, double.MaxValue) becomes
            // (10, +∞), while (10, 50) stays as it is.
            return new ZenreVex.Common.Range(oldRange.Left, (oldRange.Right.IsAlmostEqual(-1) || oldRange.Right.IsAlmostEqual(double.MaxValue)) ? double.PositiveInfinity : oldRange.Right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStrengthFilter ConvertHandStrengthFilter(ConvertFrom2_0Lib.Old.HandStrengthFilter oldHs)
        {
            // The loop runs at most twice: pass 0 builds the filter, and pass 1 unwraps a single
            // nested card.
            HandStrengthFilter hs = null;
            for (int i = 0; true; i++)
            {
                if (i == 0)
                {
                    // IsFullPreflopRange is true when every preflop entry is true, which includes
                    // an empty range. An empty or whitespace SystemStr gives an empty card instead
                    // of a parsed one.
                    hs = new HandStrengthFilter()
                    {
                        PreflopRange = oldHs.PreflopRange,
                        IsFullPreflopRange = oldHs.PreflopRange.All(x => x),
                        Card = string.IsNullOrWhiteSpace(oldHs.SystemStr) ? new HandStrengthCard() : ConvertExpressionToCard(oldHs.SystemStr, oldHs.DicId_HandStrengthCell),
                    };

                    // Pass 1 reads hs.Card.Items, so a null card must end the loop here.
                    if (hs.Card == null)
                        break;

                    continue;
                }

                // A card whose only item is itself a card is replaced by that inner card. Unlike
                // the loop at the end of ConvertExpressionToCard, this removes only one level.
                if (hs.Card.Items.Count == 1 && hs.Card.Items.First() is HandStrengthCard)
                    hs.Card = hs.Card.Items[0] as HandStrengthCard;

                break;
            }

            return hs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStrengthCard ConvertExpressionToCard(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
        {
            // Spaces are removed first, so neither the scan nor ReadInt meets them.
            expression = expression.Replace(" ", "");

            // Bracketing the operands of each Or makes '&' bind tighter than '|' in the flat item
            // list built below. For example, "1&!2|3" becomes "(1&!2)|(3)", and the scan yields
            // [card(cell1, AndNot, cell2), Or, cell3].
            expression = AddScopesForOr(expression);

            var card = new HandStrengthCard();

            // Items are appended in text order, so a card is a flat sequence of operands and
            // operators; nesting comes only from bracketed groups.
            for (int i = 0; i < expression.Length; i++)
            {
                switch (expression[i].ToString())
                {
                    case "(":
                        // "()" holds nothing and adds nothing.
                        string exprInScopes = GetExpressionInScopes(expression, i) ?? "";
                        // Moves i onto the matching ')', which the loop's i++ then steps past. For
                        // example, for "(12)" at i = 0 the inner text is "12" and i becomes 3.
                        i += exprInScopes.Length + 1;

                        if (exprInScopes.Length == 0)
                            break;

                        // A group that still contains '&' or '|' becomes a nested card, parsed by
                        // a recursive call with the same cell dictionary.
                        if (IsExpressionConvertableToCard(exprInScopes))
                        {
                            card.Items.Add(ConvertExpressionToCard(exprInScopes, dicCells));
                        }
                        else
                        {
                            // A group that is only a negated cell, such as "!5", is merged into
                            // the operator before it (see AddNot), once for each '!'.
                            if (IsEpressionNotAndSingleCell(exprInScopes))
                            {
                                // For example, "!!5" adds two negations, which cancel each other
                                // in AddNot, and then the cell for 5.
                                for (int notsCount = exprInScopes.CountOf('!'); notsCount > 0; notsCount--)
                                    AddNot(card);

                                card.Items.Add(ConvertExpressionToCell(exprInScopes.Remove("!"), dicCells));
                            }
                            else
                            {
                                // A group with no operator at all, such as "5" or "(5)", gives the
                                // cell for the first number in it.
                                card.Items.Add(ConvertExpressionToCell(exprInScopes, dicCells));
                            }
                        }

                        break;

                    case "&":
                        // Binary operators are added as their own items between the operands.
                        card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.And });
                        break;

                    case "!":
                        // A bare '!' before a cell or group negates what follows by changing the
                        // operator before it. It adds an item of its own only when no operator
                        // precedes it.
                        AddNot(card);
                        break;

                    case "|":
                        card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Or });
                        break;

                    default:
                        // Reads the whole number that starts here and moves i to its last digit,
                        // so the loop's i++ lands on the next character. For example, at "15&2"
                        // the id is 15 and i moves by 1.
                        int id = ReadInt(expression, i);
                        i += id.ToString().Length - 1;

                        // The number is a key into the filter's cell dictionary; an id missing
                        // from it makes the indexer throw KeyNotFoundException.
                        card.Items.Add(ConvertHandStrengthCell(dicCells[id]));
                        break;
                }
            }

            // A card whose only item is a card, as "((1&2))" gives, is that card.
            while (card.Items.Count == 1 && card.Items[0] is HandStrengthCard)
                card = (HandStrengthCard)card.Items[0];

            return card;
        }

        /// <summary>
        /// Negates the next item added to the card. The negation is merged into the operator
        /// before it: And becomes AndNot, Or becomes OrNot, and a Not directly before it is
        /// removed, so the two negations cancel. With no operator before it, a Not is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddNot(HandStrengthCard card)
        {
            // LastOrDefault returns null on an empty card, which fails the type test, so a leading
            // negation adds a Not item.
            if (card.Items.LastOrDefault() is HandStrengthCardOperator)
            {
                var operatorItem = card.Items.Last().Cast<HandStrengthCardOperator>();
                if (operatorItem.Operator == HandStrengthOperators.And)
                {
                    operatorItem.Operator = HandStrengthOperators.AndNot;
                }
                else if (operatorItem.Operator == HandStrengthOperators.Or)
                {
                    operatorItem.Operator = HandStrengthOperators.OrNot;
                }
                else if (operatorItem.Operator == HandStrengthOperators.Not)
                {
                    card.Items.Remove(operatorItem);
                }
                else
                {
                    // AndNot or OrNot: the second negation cancels the first.
                    operatorItem.Operator = operatorItem.Operator == HandStrengthOperators.AndNot ? HandStrengthOperators.And : HandStrengthOperators.Or;
                }
            }
            else
            {
                card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Not });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStrengthCardCell ConvertExpressionToCell(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
        {
            // Reads the first run of digits anywhere in the text, so brackets or a '!' left in it
            // are skipped.
            var c1 = ReadInt(expression, 0);

            // Throws KeyNotFoundException when the number is not a cell id.
            return ConvertHandStrengthCell(dicCells[c1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ReadInt(string systemStr, int index)
        {
            string digits = null;
            bool read = false;
            string str = null;

            // Leading non-digits are skipped, and reading stops at the first non-digit after a
            // digit run. For example, from index 0 in "(!12)&3" it reads "12" and returns 12.
            for (int i = index; i < systemStr.Length; i++)
            {
                if (digits == null)
                    digits = "0123456789";

                if (digits.Contains(systemStr[i]))
                {
                    str += systemStr[i].ToString();
                    read = true;
                }
                else if (read)
                {
                    break;
                }
            }

            // If no digit is found, str stays null and int.Parse throws; a run too long for int
            // throws OverflowException.
            return int.Parse(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetExpressionInScopes(string systemStr, int openScopeIndex)
        {
            // Counts each '(' opened inside the group, so only the ')' that matches the opening
            // one ends it. For example, "(1&(2|3))&4" from index 0 returns "1&(2|3)".
            int countScopes = 0;
            string str = null;

            for (int i = openScopeIndex + 1; i < systemStr.Length; i++)
            {
                if (systemStr[i] == '(') countScopes++;
                if (systemStr[i] == ')')
                {
                    // An empty group "()" returns null because nothing was appended; the caller
                    // turns that into "".
                    if (countScopes == 0)
                        return str;
                    else
                        countScopes--;
                }

                str += systemStr[i];
            }

            // With no matching ')', everything after the opening '(' is returned.
            return str;
        }

        /// <summary>
        /// Wraps both operands of every '|' in parentheses, so the main parser treats each side of
        /// an Or as one group and '&amp;' binds tighter than '|': "1&amp;2|3" gives "(1&amp;2)|(3)". The
        /// string grows while it is scanned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddScopesForOr(string systemStr)
        {
            for (int i = 0; i < systemStr.Length; i++)
            {
                if (systemStr[i] == '|')
                {
                    // "A|B" becomes "A)|(B": the '|' moves to i + 1 and B starts at i + 3.
                    systemStr = systemStr.Insert(i + 1, "(");
                    // Inserting at i + 1 before inserting at i keeps both positions, computed from
                    // the original i, valid.
                    systemStr = systemStr.Insert(i, ")");

                    int openedScopes = 0;

                    // Scans right for the end of the right operand, skipping whole groups it
                    // opens: a ')' is put before the first unmatched ')', or at the end.
                    for (int e = i + 3; e <= systemStr.Length; e++)
                    {
                        // Reaching the end means the right operand runs to the end of the text, so
                        // ')' is appended.
                        if (e == systemStr.Length)
                        {
                            systemStr = systemStr.Insert(e, ")");
                            break;
                        }

                        if (systemStr[e] == '(') openedScopes++;
                        else if (systemStr[e] == ')')
                        {
                            if (openedScopes > 0)
                                openedScopes--;
                            else
                            {
                                // For example, in "(1|2)&3" the ')' after 2 is unmatched, so a ')'
                                // goes before it; the left scan then gives "((1)|(2))&3".
                                systemStr = systemStr.Insert(e, ")");
                                break;
                            }
                        }
                    }

                    int closedScopes = 0;

                    // Mirrors the right-hand scan: scans left for the start of the left operand
                    // and puts a '(' after the first unmatched '(', or at index 0.
                    for (int e = i - 1; e >= -1; e--)
                    {
                        if (e == -1)
                        {
                            systemStr = systemStr.Insert(0, "(");
                            break;
                        }

                        if (systemStr[e] == ')') closedScopes++;
                        else if (systemStr[e] == '(')
                        {
                            if (closedScopes > 0)
                                closedScopes--;
                            else
                            {
                                // The '(' goes just after the unmatched '(', so the left operand
                                // starts right after the opener of the group that encloses it.
                                systemStr = systemStr.Insert(e + 1, "(");
                                break;
                            }
                        }
                    }

                    // The '(' put before the left operand moved the '|' to i + 2, so the scan
                    // goes on after it and the same '|' is not handled twice.
                    i += 2;
                }
            }

            return systemStr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsExpressionConvertableToCard(string expression)
        {
            // An '&' or '|' means the group has more than one operand and needs its own card.
            return expression.Contains("|") || expression.Contains("&");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEpressionNotAndSingleCell(string expression)
        {
            // True for a group with no binary operator but at least one '!', such as "!5" or
            // "!!5".
            return !expression.Contains("|") && !expression.Contains("&") && expression.Contains("!");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStrengthCardCell ConvertHandStrengthCell(ConvertFrom2_0Lib.Old.HandStrengthFilterCell oldCell)
        {
            // All three board masks are converted for each cell, and each helper throws for an old
            // flag it cannot map.
            var cell = new HandStrengthCardCell()
            {
                FlopBoardMask = ConvertFlopBoard(oldCell.FlopBoardMask),
                TurnBoardMask = ConvertTurnBoard(oldCell.TurnBoardMask),
                RiverBoardMask = ConvertRiverBoard(oldCell.RiverBoardMask),
            };

            // The single old hand-value mask is applied only to the street named by
            // HandValueStreet. With no street, or a street other than Flop, Turn or River, no
            // hand-value mask is set.
            if (oldCell.HandValueStreet != null)
            {
                switch (oldCell.HandValueStreet)
                {
                    case Streets.Flop:
                        cell.FlopHandValueMask = ConvertHandValues(oldCell.HandValueMask);
                        break;

                    case Streets.Turn:
                        cell.TurnHandValueMask = ConvertHandValues(oldCell.HandValueMask);
                        break;

                    case Streets.River:
                        cell.RiverHandValueMask = ConvertHandValues(oldCell.HandValueMask);
                        break;
                }
            }

            return cell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static HandValues ConvertHandValues(ConvertFrom2_0Lib.Old.HandValues oldValues)
        {
            // Starts from no flags and ORs in the current value for each flag of the old mask.
            HandValues values = 0;

            // Same-named flags are copied. TwoPairOrTrips reaches the switch only when TryParse
            // finds no current flag of that name, and it then becomes TwoPair, Trips and Set
            // together.
            foreach (var oldValue in EnumHelper.GetFlags<ConvertFrom2_0Lib.Old.HandValues>(oldValues))
            {
                if (Enum.TryParse(oldValue.ToString(), out HandValues newValue))
                {
                    values |= newValue;
                    continue;
                }

                switch (oldValue)
                {
                    case ConvertFrom2_0Lib.Old.HandValues.TwoPairOrTrips:
                        values |= HandValues.TwoPair;
                        values |= HandValues.Trips;
                        values |= HandValues.Set;
                        break;

                    default:
                        // Any other unmatched flag stops the conversion with an exception that
                        // names it.
                        throw new NotImplementedException("Should convert " + oldValue);
                }
            }

            return values;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FlopBoard ConvertFlopBoard(ConvertFrom2_0Lib.Old.FlopBoard oldBoard)
        {
            // A flag whose name exists in FlopBoard is copied, and old flags that covered several
            // ranks are split into one flag per rank. For example, HighCardT8 gives HighCardT |
            // HighCard9 | HighCard8.
            FlopBoard board = 0;

            foreach (var oldValue in EnumHelper.GetFlags<ConvertFrom2_0Lib.Old.FlopBoard>(oldBoard))
            {
                if (Enum.TryParse(oldValue.ToString(), out FlopBoard newValue))
                {
                    board |= newValue;
                    continue;
                }

                switch (oldValue)
                {
                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCardQJ:
                        board |= FlopBoard.HighCardQ;
                        board |= FlopBoard.HighCardJ;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCardT8:
                        board |= FlopBoard.HighCardT;
                        board |= FlopBoard.HighCard9;
                        board |= FlopBoard.HighCard8;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.HighCard98:
                        board |= FlopBoard.HighCard9;
                        board |= FlopBoard.HighCard8;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCardQJ:
                        board |= FlopBoard.SecondCardQ;
                        board |= FlopBoard.SecondCardJ;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCardT8:
                        board |= FlopBoard.SecondCardT;
                        board |= FlopBoard.SecondCard9;
                        board |= FlopBoard.SecondCard8;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.SecondCard98:
                        board |= FlopBoard.SecondCard9;
                        board |= FlopBoard.SecondCard8;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardQJ:
                        board |= FlopBoard.ThirdCardQ;
                        board |= FlopBoard.ThirdCardJ;
                        break;

                    case ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardT8:
                        board |= FlopBoard.ThirdCardT;
                        board |= FlopBoard.ThirdCard9;
                        board |= FlopBoard.ThirdCard8;
                        break;

                    default:
                        throw new NotImplementedException("Should convert " + oldValue);
                }
            }

            return board;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TurnBoard ConvertTurnBoard(ConvertFrom2_0Lib.Old.TurnBoard oldBoard)
        {
            // As in ConvertFlopBoard, named flags are copied and grouped ones are split: A becomes
            // Ace; KJ becomes King, Queen and Jack; TLower becomes Ten, Nine, Eight and
            // SevenOrLower.
            TurnBoard board = 0;

            foreach (var oldValue in EnumHelper.GetFlags<ConvertFrom2_0Lib.Old.TurnBoard>(oldBoard))
            {
                if (Enum.TryParse(oldValue.ToString(), out TurnBoard newValue))
                {
                    board |= newValue;
                    continue;
                }

                switch (oldValue)
                {
                    case ConvertFrom2_0Lib.Old.TurnBoard.A:
                        board |= TurnBoard.Ace;
                        break;

                    case ConvertFrom2_0Lib.Old.TurnBoard.KJ:
                        board |= TurnBoard.King;
                        board |= TurnBoard.Queen;
                        board |= TurnBoard.Jack;
                        break;

                    case ConvertFrom2_0Lib.Old.TurnBoard.TLower:
                        board |= TurnBoard.Ten;
                        board |= TurnBoard.Nine;
                        board |= TurnBoard.Eight;
                        board |= TurnBoard.SevenOrLower;
                        break;

                    default:
                        throw new NotImplementedException("Should convert " + oldValue);
                }
            }

            return board;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static RiverBoard ConvertRiverBoard(ConvertFrom2_0Lib.Old.RiverBoard oldBoard)
        {
            // Applies the same mapping as ConvertTurnBoard to the river flags, and unmatched flags
            // throw NotImplementedException.
            RiverBoard board = 0;

            foreach (var oldValue in EnumHelper.GetFlags<ConvertFrom2_0Lib.Old.RiverBoard>(oldBoard))
            {
                if (Enum.TryParse(oldValue.ToString(), out RiverBoard newValue))
                {
                    board |= newValue;
                    continue;
                }

                switch (oldValue)
                {
                    case ConvertFrom2_0Lib.Old.RiverBoard.A:
                        board |= RiverBoard.Ace;
                        break;

                    case ConvertFrom2_0Lib.Old.RiverBoard.KJ:
                        board |= RiverBoard.King;
                        board |= RiverBoard.Queen;
                        board |= RiverBoard.Jack;
                        break;

                    case ConvertFrom2_0Lib.Old.RiverBoard.TLower:
                        board |= RiverBoard.Ten;
                        board |= RiverBoard.Nine;
                        board |= RiverBoard.Eight;
                        board |= RiverBoard.SevenOrLower;
                        break;

                    default:
                        throw new NotImplementedException("Should convert " + oldValue);
                }
            }

            return board;
        }
    }
}
