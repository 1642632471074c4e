using ZenreVex.Common;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.Packages
{
	/// <summary>
	/// Class for editing stat names. Mostly helps with parameters
	/// </summary>
	public class PackageNameHelper
	{
		private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 |
			Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		#region Statistics naming

		/// <summary>
		/// Replaces positions parameter of <paramref name="statName"/>,
		/// setting it to <paramref name="playerPositions"/>.
		/// </summary>
		public static string SetPositions(Positions playerPositions, string statName)
		{
			var pars = GetParameters(statName);

			// Drops every position parameter, including "A vs B" and "vs B" forms, so exactly one
			// is left after the insert.
			pars.Remove(IsPositionParameter);

			pars.Insert(0, playerPositions.ToStringRepresentation());

			return ReplaceParameters(statName, pars);
		}
		
		/// <summary>
		/// Replaces hero and villain positions parameters of <paramref name="statName"/>,
		/// setting them to <paramref name="playerPositions"/> and <paramref name="villainPositions"/>
		/// respectivelly.
		/// Throws if <paramref name="playerPositions"/> and <paramref name="villainPositions"/>
		/// both cover all positions.
		/// <seealso cref="SetPositions"/>
		/// <seealso cref="SetVsPositions"/>
		/// </summary>
		public static string SetPositionsVsPositions(Positions playerPositions, 
			Positions villainPositions, string statName)
		{
			// Each side set to all positions needs no parameter, so all vs all would leave nothing
			// to write.
			if (playerPositions == AllPositions && villainPositions == AllPositions)
				throw new InvalidOperationException("Can't build stat name for all vs all positions");

			// All villain positions reduces to a plain hero parameter, e.g. "BTN" rather than "BTN
			// vs <all>".
			if (villainPositions == AllPositions)
				return SetPositions(playerPositions, statName);

			if (playerPositions == AllPositions)
				return SetVsPositions(villainPositions, statName);

			var pars = GetParameters(statName);

			pars.Remove(IsPositionParameter);

			pars.Insert(0, $"{playerPositions.ToStringRepresentation()} vs {villainPositions.ToStringRepresentation()}");

			return ReplaceParameters(statName, pars);
		}
		
		/// <summary>
		/// Replaces vs positions parameter of <paramref name="statName"/>,
		/// setting it to <paramref name="villainPositions"/>
		/// </summary>
		public static string SetVsPositions(Positions villainPositions, string statName)
		{
			var pars = GetParameters(statName);

			pars.Remove(IsPositionParameter);

			pars.Insert(0, $"vs {villainPositions.ToStringRepresentation()}");

			return ReplaceParameters(statName, pars);
		}

		/// <summary>
		/// Sets bet sizing parameter
		/// </summary>
		public static string SetBetSizingInBB(double left, double right, string statName)
		{
			var pars = GetParameters(statName);

			pars.Remove(IsBetSizingParameter);
            // For example 2 and 3 give "2-3bb", and 5 with positive infinity gives "5bb+"; numbers
            // format with the current culture.
            string par = $"{left}"; 
			if(double.IsPositiveInfinity(right))
				par += $"bb+";
			else
                par += $"-{right}bb";

            pars.Add(par);

            return ReplaceParameters(statName, pars);
		}

		/// <summary>
		/// Checks if <paramref name="statName"/> contains parameters
		/// </summary>
		public static bool ContainsParameters(string statName)
		{
			return statName.Contains('[');
		}

		/// <summary>
		/// Checks if <paramref name="statName"/> contains any defined position parameter
		/// </summary>
		public static bool ContainsPosition(string statName)
		{
			return GetParameters(statName).Any(IsPositionParameter);
		}

		/// <summary>
		/// Checks if <paramref name="parameter"/> is one of possible positions,
		/// independent on statistics CreationType
		/// </summary>
		public static bool IsPositionParameter(string parameter)
		{
			// Substring match, so any text holding a seat name counts, for example "vs BTN" or
			// "BTN vs BB".
			return EnumHelper.GetValues<Positions>().Any(x => parameter.Contains(x.ToString()));
		}

		/// <summary>
		/// Checks if <paramref name="parameter"/> is one of possible bet sizing variants,
		/// independent on statistics CreationType
		/// </summary>
		public static bool IsBetSizingParameter(string parameter)
		{
			// Every sizing written by SetBetSizingInBB ends in "bb", so this finds and replaces
			// it.
			return parameter.Contains("bb");
		}

		/// <summary>
		/// Splits parameters to List
		/// </summary>
		public static List<string> GetParameters(string statName)
		{
			// Null parameter text gives an empty list; "[a; b]" gives "a" and "b" trimmed.
			return GetParametersString(statName)?.Split(';').ToList(x => x.Trim()) ?? new List<string>();
		}

		/// <summary>
		/// Returns the string of parameters of <paramref name="statName"/>
		/// </summary>
		public static string GetParametersString(string statName)
		{
			return statName.BetweenFirstAndNext("[", "]")?.Trim();
		}

		/// <summary>
		/// Returns the stat name without parameters
		/// </summary>
		public static string RemoveParameters(string statName)
		{
            if (!ContainsParameters(statName))
                return statName;

            int parStart = statName.IndexOf('[');
            // Only the first bracket pair is cut; the name is assumed to hold "[" before "]".
            int parEnd = statName.IndexOf(']');

            return statName.Remove(parStart, parEnd - parStart + 1).Trim();
        }

        /// <summary>
        /// Assigns <paramref name="parameters"/> to <paramref name="statName"/>
        /// </summary>
        public static string SetParameters(string statName, IEnumerable<string> parameters)
		{
			var parsList = parameters.ToList();
			if (!parsList.Any())
				return statName;

			// The sort can throw for a parameter that is neither position, sizing nor in the
			// priority list.
			parsList.Sort(new StatParameterPriorityComparer());

			// An empty list leaves the name without brackets instead of writing "[]".
			return $"{statName} [{parsList.AggregateToStr("; ").Trim()}]";
		}

		/// <summary>
		/// Replaces the string of stat parameters of <paramref name="statName"/>
		/// to the string of <paramref name="parameters"/>
		/// </summary>
		public static string ReplaceParameters(string statName,  IEnumerable<string> parameters)
		{
			return SetParameters(RemoveParameters(statName), parameters);
		}

		/// <summary>
		/// Replaces the string of stat parameters of <paramref name="statName"/>
		/// to <paramref name="parameters"/>
		/// </summary>
		public static string ReplaceParameters(string statName, string parameters)
		{
			// The string is inserted as is, with no sorting or trimming, and brackets are written
			// even when it is empty.
			return RemoveParameters(statName).Trim() + " [" + parameters +"]";
		}

		/// <summary>
		/// Adds <paramref name="parameter"/> to <paramref name="statName"/>
		/// </summary>
		public static string AddParameter(string statName, string parameter)
		{
			var par = GetParameters(statName);

			statName = RemoveParameters(statName);
			par.Add(parameter);

			return SetParameters(statName, par);
		}

		/// <summary>
		/// Adds <paramref name="suffix"/> to <paramref name="statName"/> with considering of parameters
		/// </summary>
		public static string AddSuffix(string statName, string suffix)
		{
			if(statName == null)
				return suffix;

			// The suffix goes before " [", so parameters always stay at the end of the name.
			var idx = statName.IndexOf(" [", StringComparison.Ordinal);

			if(idx == -1)
				return statName + suffix;
			else
				return statName.Insert(idx, suffix);
		}

		/// <summary>
		/// Adds <paramref name="action"/> name to <paramref name="statName"/>
		/// </summary>
		public static string AddAction(string statName, ActionTypes action)
		{
			var actionPrefixes = EnumHelper.GetValues<ActionTypes>().Select(x => x.ToString())
				.Union(new List<string>
			{
				"Limp",
				"Donk",
				"CBet"
			});

			if (statName == null)
				return action.ToString();

			// After an action name a hyphen separates the new action, for example "CBet" then
			// "Fold" gives "CBet-Fold".
			return actionPrefixes.Any(x => RemoveParameters(statName).Trim().EndsWith(x))
				? AddSuffix(statName, "-" + action)
				: AddSuffix(statName, action.ToString());
		}

		/// <summary>
		/// Adds street parameter to the beginning of <paramref name="statName"/>
		/// </summary>
		public static string AddStreet(string statName)
		{
			// A name already ending in a separator only gets a space, so separators never double.
			if (RemoveParameters(statName).Trim().EndsWith("|") ||
				RemoveParameters(statName).Trim().EndsWith(":"))
				return AddSuffix(statName, " ");
			// The first street uses ": ", later ones " | ".
			return AddSuffix(statName, statName.Contains(":") ? " | " : ": ");
		}

		/// <summary>
		/// Removes duplicate parameters from <paramref name="statName"/>
		/// </summary>
		public static string RemoveDuplicatePars(string statName)
		{
			return ReplaceParameters(statName, GetParameters(statName).Distinct());
		}
		/// <summary>
		/// Sorts parameters in order defined by <see cref="StatParameterPriorityComparer"/>
		/// </summary>
		public static string SortParameters(string statName)
		{
			if(string.IsNullOrEmpty(statName))
				throw new ArgumentException("Value cannot be null or empty.", nameof(statName));

			// Descending order with this comparer places position parameters first and sizing
			// after them.
			var pars = GetParameters(statName)?.OrderByDescending(x => x, new StatParameterPriorityComparer())
				.ToList();

			if(pars != null && pars.Count > 0)
				return ReplaceParameters(statName, pars);
			else
				return statName;
		}

		/// <summary>
		/// Adds space to str
		/// </summary>
		public static string AddSpaceAfter(string str, string statName)
		{
			// Collapsing double spaces keeps the step idempotent when a space already follows str.
			return statName.Replace(str, str + " ").Replace("  ", " ");
		}

		#endregion
	}

	/// <summary>
	/// Comparer defining the way first parameter of stat name is displayed in CalsaLia
	/// </summary>
	public class StatParameterPriorityComparer : IComparer<string>
	{
		/// <summary>
		/// Lower index sorts first among parameters that are neither position nor sizing.
		/// </summary>
		private static List<string> Priorities;

		static StatParameterPriorityComparer()
		{
			Priorities = new List<string>
			{
				"IP",
				"OOP",
				"HU",
				"Multipot",
				"vs Hero",
				"Deep Stacks",
				"In the middle",
				"3 players left",
				"2 players left",
				"3 players",
				"4+ players",
				"BSS",
				"MSS"
			};
		}

		/// <inheritdoc />
		public int Compare(string x, string y)
		{
			if(x == y)
				return 0;

			// Positions rank above everything, sizing next, then the priority list; two positions
			// are not ordered against each other.
			if(PackageNameHelper.IsPositionParameter(x))
				return 1;

			if(PackageNameHelper.IsPositionParameter(y))
				return -1;

			if(PackageNameHelper.IsBetSizingParameter(x))
				return 1;

			if(PackageNameHelper.IsBetSizingParameter(y))
				return -1;

			var xIdx = Priorities.IndexOf(x);
			var yIdx = Priorities.IndexOf(y);

            // Any parameter missing from the list makes the whole sort throw.
            if (xIdx == -1)
                throw new InvalidOperationException($"Undefined priority for parameter \"{x}\"");

            if (yIdx == -1)
                throw new InvalidOperationException($"Undefined priority for parameter \"{y}\"");

            return xIdx.CompareTo(yIdx);
		}
	}
}
