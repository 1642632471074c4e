/*
 * Turns a typed positions string into a combined Positions flag value, using a few fixed keywords
 * first and otherwise matching enum names piece by piece.
 */
using System;
using ZenreVex.Poker;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Packages
{
	#region Data types reader

	/// <summary>
	/// Parses values inputted using UI fields to values of appropriate objects
	/// </summary>
	public class PackageCellDataReader
	{
		private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 |
			Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		public static bool TryReadPositions(string text, out Positions pos)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				pos = default(Positions);
				return false;
			}

			text = text.RemoveSpaces();
			text = text.Trim();

            pos = default(Positions);

			// "total" and "any" match in any letter case; the other keywords must match case
			// exactly.
			if (text.ToLower() == "total")
				pos = AllPositions;
			else if (text.ToLower() == "any")
				pos = AllPositions;
            else if (text == "Blinds")
                pos = Positions.SB | Positions.BB;
            else if (text == "EP")
                pos = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;
            else if (text == "UTG,MP")
                pos = Positions.MP1 | Positions.MP2;
            else
			{
				// Each enum name is added if it equals the text, ends it or appears followed by a
				// comma, and is then cut out. For "CO,BTN" both flags are set, whichever name
				// comes first.
				foreach (Positions p in EnumHelper.GetValues<Positions>())
				{
					var pStr = p.ToString();

					if (text == pStr)
					{
						pos |= p;
						break;
					}

					if (text.EndsWith(pStr))
					{
						pos |= p;
						text = text.Remove(text.Length - pStr.Length, pStr.Length).Trim();
					}

					if (text.Contains($"{pStr},"))
					{
						pos |= p;
						text = text.Replace($"{pStr},", "").Trim();
						continue;
					}
				}
			}

			// Text with no recognised name leaves pos at default, so it returns false.
			return pos != default(Positions);
		}
	}

	#endregion
}
