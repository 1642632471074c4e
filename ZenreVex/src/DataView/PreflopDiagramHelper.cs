/*
 * Maps between the 13 by 13 preflop grid and hand abbreviations. A cell number is row times 13
 * plus column, index 0 is the ace, pairs lie on the diagonal, suited hands above it and offsuit
 * hands below. It also attaches the grid-line and rank-marker adorners that a diagram size asks
 * for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class PreflopDiagramHelper
    {
        public static List<char> Suits = new List<char>() { 's', 'c', 'h', 'd' };
        
        public static void SetAdorners(FrameworkElement diagramControl, PreflopDiagramSize size)
        {
            // GetAdornerLayer returns null when no adorner layer exists above the control; in that
            // case nothing is changed.
            var adornerLayer = AdornerLayer.GetAdornerLayer(diagramControl);
            if (adornerLayer != null)
            {
                // Both adorner types are removed first, so calling again for another size replaces
                // the markings instead of stacking them.
                diagramControl.RemoveAdornersByType(typeof(PreflopDiagramT5Lines));
                diagramControl.RemoveAdornersByType(typeof(PreflopDiagramCardsMarkers));

                if (size.ShowGridLines)
                {
                    adornerLayer.Add(new PreflopDiagramT5Lines(diagramControl));
                }

                if (size.ShowCardMarkers)
                {
                    adornerLayer.Add(new PreflopDiagramCardsMarkers(diagramControl));
                }
            }
        }

        /// <summary>
        /// For example, cell 14 is row 1, column 1, which gives "KK".
        /// </summary>
        public static string ToPreflopCellAbbr(this int cellNmb)
        {
            var row = cellNmb / 13;
            var column = cellNmb % 13;
            return ToPreflopCellAbbr(row, column);
        }

        public static string ToPreflopCellAbbr(int row, int col)
        {
            const string valuesString = "23456789TJQKA";
            string valueFirst;
            string valueSecond;
            string suited;

            var first = row;
            var second = col;
            char c;

            // valuesString runs from low to high, so 12 minus the index turns grid index 0 into
            // 'A'.
            if (first == second)
            {
                c = valuesString[12 - col];
                valueFirst = c.ToString(CultureInfo.InvariantCulture);
                valueSecond = valueFirst;
                suited = "";
            }
            else
            {
                // Below the diagonal the column holds the higher rank: row 1, column 0 gives
                // "AKo", while row 0, column 1 gives "AKs".
                if (first > second)
                {
                    c = valuesString[12 - col];
                    valueFirst = c.ToString(CultureInfo.InvariantCulture);
                    c = valuesString[12 - row];
                    valueSecond = c.ToString(CultureInfo.InvariantCulture);
                    suited = "o";
                }
                else
                {
                    c = valuesString[12 - row];
                    valueFirst = c.ToString(CultureInfo.InvariantCulture);
                    c = valuesString[12 - col];
                    valueSecond = c.ToString(CultureInfo.InvariantCulture);
                    suited = "s";
                }
            }

            return valueFirst + valueSecond + suited;
        }

        public static int GetCellNmb(string cards)
        {
            var pocketCards = new PocketCards(cards);
            return pocketCards.GetPreflopCellNmb();
        }

        /// <summary>
        /// Expects the higher rank first. Any string not ending in 's' takes the offsuit order, and
        /// pairs still land on the diagonal: "AKo" becomes 13, "AKs" becomes 1, "AA" becomes 0.
        /// </summary>
        public static int GetCellNmbFromAJs(string cards)
        {
            var Values = "AKQJT98765432";

            bool suited = cards.EndsWith("s");
            var i = Values.IndexOf(cards[0]);
            var j = Values.IndexOf(cards[1]);

            if (suited)
            {
                return GetCellNmb(i, j);
            }
            else
            {
                return GetCellNmb(j, i);
            }
        }

        public static int GetCellNmb(int row, int column)
        {
            return row * 13 + column;
        }

        /// <summary>
        /// These values match the card combinations a cell holds: 6 for a pair, 12 for offsuit, 4
        /// for suited.
        /// </summary>
        public static int GetCellWeight(int cellNmb)
        {
            var row = cellNmb / 13;
            var col = cellNmb % 13;

            if (row == col)
            {
                return 6;
            }
            else if (row > col)
            {
                return 12;
            }
            else if (row < col)
            {
                return 4;
            }
            else
            {
                throw new ArgumentException(cellNmb.ToString());
            }
        }

        public static int GetColumn(int cellNmb)
        {
            return cellNmb % 13;
        }

        public static int GetRow(int cellNmb)
        {
            return cellNmb / 13;
        }
    }
}
