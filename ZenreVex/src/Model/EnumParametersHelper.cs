/*
 * Base for parameter helpers keyed by T. It holds a dictionary of doubles and offers protected
 * readers that return null for absent keys. Values are read back as nullable bools, doubles, or
 * Ranges whose missing bounds default to 0 and positive infinity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using Range = ZenreVex.Common.Range;
using Common;

namespace ZenreVex.Model
{
	public class EnumParametersHelper<T>
	{
		protected readonly Dictionary<T, double> Pars;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EnumParametersHelper(Dictionary<T, double> pars)
		{
			Pars = pars;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool? GetBool(T par)
		{
			if (Pars.TryGetValue(par, out double value))
			{
				return value.IsAlmostEqual(1.0, 1e-06);
			}
			
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected Range GetRange(T parLeft, T parRight)
		{
			// Null only when both keys are missing. If just one is present, the other bound takes
			// its default.
			if (!Pars.ContainsKey(parLeft) && !Pars.ContainsKey(parRight))
				return null;

			return new Range(GetDouble(parLeft) ?? 0, GetDouble(parRight) ?? double.PositiveInfinity);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected double? GetDouble(T par)
		{
			if (Pars.TryGetValue(par, out double value))
			{
				return value;
			}

			return null;
		}
	}
}
