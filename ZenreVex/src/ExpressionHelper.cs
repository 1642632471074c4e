using System;
using System.Globalization;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex
{
	/// <summary>
	/// Evaluates a StatisticalExpression over a player's stats in one game type, e.g.
	/// "Cases(3) / Opps(3) * 100 &gt; 30 &amp;&amp; Opps(3) &gt;= 10".
	/// </summary>
	public static class ExpressionHelper
	{
		/// <summary>
		/// Returns a boxed double, or a boxed bool for comparisons and logical operators. A missing
		/// stat counts as 0 and 0 / 0 gives NaN. Throws FormatException on malformed text.
		/// </summary>
		public static object Evaluate(StatisticalExpression expression, GameTypeStatData gameTypeStatData)
		{
			if (expression?.Value == null)
			{
				throw new ArgumentNullException(nameof(expression));
			}
			return new Parser(expression.Value, gameTypeStatData).Parse();
		}

		/// <summary>
		/// Null when the expression is null or cannot be evaluated.
		/// </summary>
		public static object TryEvaluate(StatisticalExpression expression, GameTypeStatData gameTypeStatData)
		{
			if (expression?.Value == null)
			{
				return null;
			}
			try
			{
				return Evaluate(expression, gameTypeStatData);
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Recursive descent with C-like precedence, lowest first: ||, &amp;&amp;, == !=, &lt; &lt;= &gt; &gt;=,
		/// + -, * /, then unary - + ! and primaries: numbers, (expr) and Function(filterId).
		/// </summary>
		private sealed class Parser
		{
			// Longer operators come first so "<=" is not read as "<".
			private static readonly string[][] Levels =
			{
				new[] { "||" }, new[] { "&&" }, new[] { "==", "!=" }, new[] { "<=", ">=", "<", ">" }, new[] { "+", "-" }, new[] { "*", "/" }
			};

			private readonly string _text;
			private readonly GameTypeStatData _data;
			private int _pos;

			public Parser(string text, GameTypeStatData data)
			{
				_text = text;
				_data = data;
			}

			public object Parse()
			{
				object result = Binary(0);
				if (Skip(char.IsWhiteSpace) < _text.Length)
				{
					throw Error("Unexpected '" + _text[_pos] + "'");
				}
				return result;
			}

			private object Binary(int level)
			{
				if (level == Levels.Length)
				{
					return Unary();
				}
				object left = Binary(level + 1);
				for (string op; (op = Array.Find(Levels[level], Accept)) != null;)
				{
					left = Apply(op, left, Binary(level + 1));
				}
				return left;
			}

			private object Unary()
			{
				return Accept("-") ? -As<double>(Unary()) : Accept("+") ? As<double>(Unary()) : Accept("!") ? !As<bool>(Unary()) : Primary();
			}

			private object Primary()
			{
				if (Accept("("))
				{
					object inner = Binary(0);
					Expect(")");
					return inner;
				}
				int start = _pos;
				if (start < _text.Length && char.IsLetter(_text[start]))
				{
					string name = _text.Substring(start, Skip(char.IsLetterOrDigit) - start);
					Expect("(");
					int idStart = Skip(char.IsWhiteSpace), filterId;
					if (!int.TryParse(_text.Substring(idStart, Skip(IsDigit) - idStart), NumberStyles.None, CultureInfo.InvariantCulture, out filterId))
					{
						throw Error("Filter id expected");
					}
					Expect(")");
					StatData stat = _data?.GetStatData(filterId);
					int cases = stat?.Cases ?? 0, opps = stat?.Opportunities ?? 0;
					switch (name.ToLowerInvariant())
					{
						case "value": return opps == 0 ? double.NaN : (double)cases / opps * 100;
						case "cases": return (double)cases;
						case "opps": return (double)opps;
						case "wonhandcases": return (double)(stat?.WonHandCases ?? 0);
						case "wenttosdcases": return (double)(stat?.WentToSdCases ?? 0);
						case "wonhandatsdcases": return (double)(stat?.WonHandAtSdCases ?? 0);
						default: throw Error("Unknown function '" + name + "'");
					}
				}
				// AddNumber formats with the current culture, so ',' is a decimal separator too when a digit follows.
				Skip(IsDigit);
				if ((Peek(0) == '.' || Peek(0) == ',') && IsDigit(Peek(1)))
				{
					_pos++;
					Skip(IsDigit);
				}
				double number;
				if (_pos == start || !double.TryParse(_text.Substring(start, _pos - start).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					throw Error(_pos < _text.Length ? "Unexpected '" + _text[_pos] + "'" : "Unexpected end of expression");
				}
				return number;
			}

			private static object Apply(string op, object a, object b)
			{
				if (op == "||" || op == "&&")
				{
					return op == "||" ? As<bool>(a) | As<bool>(b) : As<bool>(a) & As<bool>(b);
				}
				if ((op == "==" || op == "!=") && a is bool && b is bool)
				{
					return ((bool)a == (bool)b) == (op == "==");
				}
				double x = As<double>(a), y = As<double>(b);
				switch (op)
				{
					case "==": return x == y;
					case "!=": return x != y;
					case "<=": return x <= y;
					case ">=": return x >= y;
					case "<": return x < y;
					case ">": return x > y;
					case "+": return x + y;
					case "-": return x - y;
					case "*": return x * y;
					default: return x / y;
				}
			}

			private static T As<T>(object value)
			{
				if (value is T)
				{
					return (T)value;
				}
				throw new FormatException(typeof(T) == typeof(bool) ? "A condition is expected, not a number" : "A number is expected, not a condition");
			}

			private char Peek(int offset)
			{
				return _pos + offset < _text.Length ? _text[_pos + offset] : '\0';
			}

			private static bool IsDigit(char c)
			{
				return c >= '0' && c <= '9';
			}

			/// <summary>
			/// Moves past the characters matching the predicate and returns the new position.
			/// </summary>
			private int Skip(Predicate<char> predicate)
			{
				while (_pos < _text.Length && predicate(_text[_pos]))
				{
					_pos++;
				}
				return _pos;
			}

			private bool Accept(string token)
			{
				Skip(char.IsWhiteSpace);
				if (string.CompareOrdinal(_text, _pos, token, 0, token.Length) != 0)
				{
					return false;
				}
				_pos += token.Length;
				return true;
			}

			private void Expect(string token)
			{
				if (!Accept(token))
				{
					throw Error("'" + token + "' expected");
				}
			}

			private FormatException Error(string message)
			{
				return new FormatException(message + " at position " + _pos + " in \"" + _text + "\"");
			}
		}
	}
}
