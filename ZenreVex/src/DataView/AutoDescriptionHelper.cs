using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Builds the automatic, human-readable description of parameter dictionaries such as an
	/// action's Pars, one line per parameter.
	/// </summary>
	public static class AutoDescriptionHelper
	{
		/// <summary>
		/// One run per parameter, in key order, reading "name = value" in the details font; for
		/// example "Amount in BB left = 2". Flags, stored as 1 or 0, read as the name alone or as
		/// "Not" and the name, e.g. "Not is fish".
		/// </summary>
		public static IEnumerable<Run> GetDescription<TKey>(IDictionary<TKey, double> pars, Func<TKey, string> getName)
		{
			var font = ConfigFilterDescription.I.DetailsFont;

			foreach (var par in pars.OrderBy(x => x.Key))
				yield return new Run(GetParameterText(getName(par.Key), par.Value)).WithFontOptions(font);
		}

		/// <summary>
		/// The display name of an action parameter: its member name split into words, e.g.
		/// "Is first raise on street".
		/// </summary>
		public static string GetDescription(ActionParameters par)
		{
			return SplitWords(par.ToString());
		}

		/// <summary>
		/// The display name of a hand option: its member name split into words, e.g. "Hero on
		/// SB or BB".
		/// </summary>
		public static string GetDescription(HandOptionParameters par)
		{
			return SplitWords(par.ToString());
		}

		/// <summary>
		/// A bound of a range ("... left" or "... right") reads "name = value"; any other
		/// parameter is a flag, read as its name for 1 and as "Not" and its name for 0.
		/// </summary>
		private static string GetParameterText(string name, double value)
		{
			bool isRangeBound = name.EndsWith(" left", StringComparison.OrdinalIgnoreCase)
			                    || name.EndsWith(" right", StringComparison.OrdinalIgnoreCase);
			if (!isRangeBound && value == 1)
				return name;
			if (!isRangeBound && value == 0)
				return "Not " + char.ToLowerInvariant(name[0]) + name.Substring(1);

			return $"{name} = {value.ToStringOrInfinityChar()}";
		}

		/// <summary>
		/// "IsFirstRaiseOnStreet" gives "Is first raise on street"; a run of capitals such as "BB"
		/// is kept as one word: "AmountInBBLeft" gives "Amount in BB left".
		/// </summary>
		private static string SplitWords(string memberName)
		{
			var result = new StringBuilder();
			for (int i = 0; i < memberName.Length; i++)
			{
				char c = memberName[i];
				bool startsWord = i > 0 && char.IsUpper(c)
				                  && (!char.IsUpper(memberName[i - 1]) || (i + 1 < memberName.Length && char.IsLower(memberName[i + 1])));
				if (startsWord)
				{
					result.Append(' ');
					// A word keeps its capital only when it starts an abbreviation such as BB or
					// is a single capital such as M.
					bool isAbbreviation = i + 1 == memberName.Length || char.IsUpper(memberName[i + 1]);
					result.Append(isAbbreviation ? c : char.ToLowerInvariant(c));
				}
				else
				{
					result.Append(c);
				}
			}

			return result.ToString();
		}
	}
}
