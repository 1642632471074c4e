/*
 * Builds the text of a statistical formula by appending to a single string, and records the id of
 * each filter that a function call in that text refers to. Each fluent member appends a piece and
 * returns the same instance: functions such as Cases or Opps write Name(id), operator properties
 * write the operator with a space on each side, and _ wraps a nested part in parentheses. Build
 * turns the string and the id list into a StatisticalExpression, and BuildStat wraps that in a
 * named ExpressionStat with a new id. Raise1stTo3Bet and CallRaiseToCall3Bet rewrite a formula
 * that is already built, swapping each filter for a transformed clone and adjusting the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Common;
using ZenreVex.Common;
using ZenreVex.Packages;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	public partial class ExpressionBuilder
	{
		/// <summary>
		/// Formula text so far. It starts null when the source stat has no expression, and C#
		/// string += treats null as empty, so appending still works.
		/// </summary>
		private string _expressionString;

		/// <summary>
		/// Ids of the filters the text refers to, in append order with repeats kept; each
		/// AddFunction call adds one entry.
		/// </summary>
		private List<int> _filters;

		/// <summary>
		/// Name that BuildStat uses when no name is passed; may be null.
		/// </summary>
		private string _name;

		/// <summary>
		/// Goes on from the stat's formula, filters and name.
		/// </summary>
		public ExpressionBuilder(ExpressionStat stat)
		{
			_expressionString = stat.Expression?.Value;
			_filters = stat.Expression?.FiltersIds?.ToList() ?? new List<int>();
			_name = stat.Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ExpressionBuilder Clone(ExpressionStat stat)
		{
			// A null stat throws ArgumentNullException before the factory is reached.
			if (stat == null)
			{
				throw new ArgumentNullException(nameof(stat));
			}
			// Copies the stat through the registered factory, so the builder starts from that copy
			// rather than from the given stat.
			return new ExpressionBuilder(Workflow.GetOrThrow<Factory<ExpressionStat>>().CloneObject(stat));
		}

		public ExpressionBuilder And
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AddSimpleOperator("&&");
			}
		}

		public ExpressionBuilder Or
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AddSimpleOperator("||");
			}
		}

		public ExpressionBuilder Times
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AddSimpleOperator("*");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Name(string name)
		{
			_name = name;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder ChangeName(Func<string, string> func)
		{
			return Name(func(_name));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Cases(StatBuilder builder)
		{
			// Calls Build on the StatBuilder and uses the resulting filter's id.
			return Cases(builder.Build().Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandCases(StatBuilder builder)
		{
			return WonHandCases(builder.Build().Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WentToSDCases(StatBuilder builder)
		{
			return WentToSDCases(builder.Build().Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandAtSDCases(StatBuilder builder)
		{
			return WonHandAtSDCases(builder.Build().Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Value(int filterId)
		{
			return AddFunction("Value", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Cases(int filterId)
		{
			return AddFunction("Cases", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Opps(int filterId)
		{
			return AddFunction("Opps", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandCases(int filterId)
		{
			return AddFunction("WonHandCases", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WentToSDCases(int filterId)
		{
			return AddFunction("WentToSDCases", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandAtSDCases(int filterId)
		{
			return AddFunction("WonHandAtSDCases", filterId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Value(string filterName)
		{
			return AddFunction("Value", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Cases(string filterName)
		{
			return AddFunction("Cases", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Opps(string filterName)
		{
			return AddFunction("Opps", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandCases(string filterName)
		{
			return AddFunction("WonHandCases", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WentToSDCases(string filterName)
		{
			return AddFunction("WentToSDCases", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonHandAtSDCases(string filterName)
		{
			return AddFunction("WonHandAtSDCases", filterName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder DivideBy(double value)
		{
			// DivideBy(2) appends " / " and then " 2", so the text ends in "/  2" with two spaces
			// before the number.
			return AddSimpleOperator("/").AddNumber(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder MultiplyBy(double value)
		{
			return AddSimpleOperator("*").AddNumber(value);
		}

		public ExpressionBuilder MultiplyBy100
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Cases(5).Divide.Cases(7).MultiplyBy100 yields the text "Cases(5) / Cases(7) *
				// 100".
				return MultiplyBy(100);
			}
		}

		public ExpressionBuilder Plus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AddSimpleOperator("+");
			}
		}

		public ExpressionBuilder Divide
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AddSimpleOperator("/");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder _(Func<ExpressionBuilder, ExpressionBuilder> func)
		{
			// Parentheses go around whatever func appends to this same builder. The return value
			// of func is ignored, so func must change the builder it receives.
			_expressionString += "(";
			func(this);
			_expressionString += ")";
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder AddFunction(string functionName, string filterName)
		{
			// Looks the filter up by name in the Filter repository and continues with its id.
			return AddFunction(functionName, Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName).Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ExpressionBuilder AddFunction(string functionName, int filterId)
		{
			// The same id may be added many times; only Build's array sees this order.
			_filters.Add(filterId);
			_expressionString += $"{functionName}({filterId})";
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ExpressionBuilder AddSimpleOperator(string a)
		{
			_expressionString += $" {a} ";
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ExpressionBuilder AddNumber(double a)
		{
			_expressionString += $" {a}";
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatisticalExpression Build()
		{
			// List.ToArray copies the ids, so later appends do not change an expression that is
			// already built.
			return new StatisticalExpression(_expressionString, _filters.ToArray());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionStat BuildStat(string name = null)
		{
			// An explicit name argument takes precedence over the stored name.
			ExpressionStat expressionStat = new ExpressionStat(Build())
			{
				Name = (name ?? _name)
			};
			if (expressionStat.Name == null)
			{
				throw new InvalidOperationException("Name is not defined");
			}
			// A fresh id is made on every call, so building twice gives two stats with different
			// ids.
			expressionStat.Id = IdHelper.GenerateUniqueId();
			return expressionStat;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonPercent(string filterName)
		{
			return WonPercent(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder WonPercent(Filter filter)
		{
			// Sets the name to the filter name plus " & Won" and builds WonHandCases divided by
			// Cases, times 100. When the filter's last player action is a call, both sides use the
			// filter itself. Otherwise a clone named with " & Faced Action" gets extra call and
			// raise rows; its id feeds WonHandCases, and the denominator looks it up again by that
			// name.
			return Name(PackageNameHelper.AddSuffix(filter.Name, " & Won")).WonHandCases(filter.IsLastPlayersActionCall().Value ? filter.Id : Filter.Clone(filter.Name).To(PackageNameHelper.AddSuffix(filter.Name, " & Faced Action"), false).Change(new Action<Filter>(AddRaiseAndCallRows)).Build().Id).Divide.Cases(filter.IsLastPlayersActionCall().Value ? filter.Name : PackageNameHelper.AddSuffix(filter.Name, " & Faced Action")).MultiplyBy100;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddRaiseAndCallRows(Filter filter)
		{
			// The copy is taken before Call is added below, so the last street ends with two rows:
			// the first row plus Call, and a copy of it plus Raise.
			ActionRow actionRow = ObjectExtentions.CloneByProto(filter.Streets.Last().ActionRows[0]);
			actionRow.Actions.Add(new ActionInFilter(ActionTypes.Raise, false, null));
			filter.Streets.Last().ActionRows[0].Actions.Add(new ActionInFilter(ActionTypes.Call, false, null));
			filter.Streets.Last().ActionRows.Add(actionRow);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2)
		{
			// With filter ids 3 and 4 this appends "(Cases(3) + Cases(4)) / (Opps(3) + Opps(4)) *
			// 100".
			return _((ExpressionBuilder x) => x.Cases(filter1.Id).Plus.Cases(filter2.Id)).Divide._((ExpressionBuilder x) => x.Opps(filter1.Id).Plus.Opps(filter2.Id))
				.MultiplyBy100;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder CasesDividedByOpps(string filter1, string filter2, string filter3)
		{
			// Resolves each name through the Filter repository, then uses the Filter overload.
			return CasesDividedByOpps(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter1), Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter2), Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter3));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder CasesDividedByOpps(StatBuilder filter1, StatBuilder filter2, StatBuilder filter3)
		{
			// Builds each StatBuilder into a filter first.
			return CasesDividedByOpps(filter1.Build(), filter2.Build(), filter3.Build());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2, Filter filter3)
		{
			return _((ExpressionBuilder x) => x.Cases(filter1.Id).Plus.Cases(filter2.Id).Plus.Cases(filter3.Id)).Divide._((ExpressionBuilder x) => x.Opps(filter1.Id).Plus.Opps(filter2.Id).Plus.Cases(filter3.Id))
				.MultiplyBy100;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder Raise1stTo3Bet()
		{
			// Collects the new ids, which later replace _filters, so repeats of one old id
			// collapse to a single new id.
			List<int> list = new List<int>();
			// Distinct means each filter is cloned only once, even when the formula uses it
			// several times.
			foreach (int filterId in _filters.Distinct())
			{
				Filter filter = filterId.GetEntityOrThrow<Filter>();
				// The clone gets its own id, and the formula is then pointed at that id.
				Filter newFilter = Filter.Clone(filter, null).Raised1stTo3Bet().Build();
				list.Add(newFilter.Id);
				// Replaces the parenthesised id, so only function arguments equal to the id are
				// rewritten.
				_expressionString = Regex.Replace(_expressionString, $@"\(\s*{filter.Id}\s*\)", $"({newFilter.Id})");
			}
			_filters = list;
			// Renames by substring, so "BB Raised 1st" becomes "BB Did 3Bet"; names without the
			// phrase stay the same.
			return ChangeName((string x) => x.Replace("Raised 1st", "Did 3Bet"));
		}

		/// <summary>
		/// Same rewrite as Raise1stTo3Bet, but with the CallRaiseToCall3Bet filter transform and a
		/// rename from "Called Raise" to "Called 3Bet".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExpressionBuilder CallRaiseToCall3Bet()
		{
			List<int> list = new List<int>();
			foreach (int filterId in _filters.Distinct())
			{
				Filter filter = filterId.GetEntityOrThrow<Filter>();
				Filter newFilter = Filter.Clone(filter, null).CallRaiseToCall3Bet().Build();
				list.Add(newFilter.Id);
				_expressionString = Regex.Replace(_expressionString, $@"\(\s*{filter.Id}\s*\)", $"({newFilter.Id})");
			}
			_filters = list;
			return ChangeName((string x) => x.Replace("Called Raise", "Called 3Bet"));
		}
	}
}
