using System;

namespace ZenreVex.Model
{
	/// <summary>
	/// Evaluates a hand-strength expression once its cells are replaced by True and False: the
	/// words True and False (any case), ! for not, && or &amp; for and, || or | for or, and
	/// parentheses. Not binds tightest, then and, then or. Spaces are ignored.
	/// </summary>
	public static class HandStrengthExpressionHelper
	{
		/// <summary>
		/// An empty expression places no condition and is true. Anything else that is not a
		/// well-formed expression throws FormatException.
		/// </summary>
		public static bool Evaluate(string expression)
		{
			if (string.IsNullOrWhiteSpace(expression))
				return true;

			var parser = new Parser(expression);
			bool result = parser.ParseOr();
			parser.SkipSpaces();
			if (!parser.AtEnd)
				throw new FormatException($"Unexpected '{expression.Substring(parser.Position)}' in hand strength expression '{expression}'");
			return result;
		}

		private class Parser
		{
			private readonly string _text;
			public int Position;

			public Parser(string text)
			{
				_text = text;
			}

			public bool AtEnd
			{
				get { return Position >= _text.Length; }
			}

			public void SkipSpaces()
			{
				while (!AtEnd && char.IsWhiteSpace(_text[Position]))
					Position++;
			}

			public bool ParseOr()
			{
				bool result = ParseAnd();
				// Both sides are always parsed, so a malformed right side throws even when the left
				// side already decides the result.
				while (TryReadOperator('|'))
				{
					bool right = ParseAnd();
					result = result || right;
				}
				return result;
			}

			private bool ParseAnd()
			{
				bool result = ParseUnary();
				while (TryReadOperator('&'))
				{
					bool right = ParseUnary();
					result = result && right;
				}
				return result;
			}

			private bool ParseUnary()
			{
				SkipSpaces();
				if (!AtEnd && _text[Position] == '!')
				{
					Position++;
					return !ParseUnary();
				}
				return ParsePrimary();
			}

			private bool ParsePrimary()
			{
				SkipSpaces();
				if (AtEnd)
					throw new FormatException($"Hand strength expression '{_text}' ends where a value is expected");

				if (_text[Position] == '(')
				{
					Position++;
					bool result = ParseOr();
					SkipSpaces();
					if (AtEnd || _text[Position] != ')')
						throw new FormatException($"Missing ')' in hand strength expression '{_text}'");
					Position++;
					return result;
				}

				if (TryReadWord(bool.TrueString))
					return true;
				if (TryReadWord(bool.FalseString))
					return false;

				throw new FormatException($"Unexpected '{_text.Substring(Position)}' in hand strength expression '{_text}'");
			}

			/// <summary>
			/// Reads a single or doubled operator character, e.g. &amp; or &amp;&amp;.
			/// </summary>
			private bool TryReadOperator(char c)
			{
				SkipSpaces();
				if (AtEnd || _text[Position] != c)
					return false;
				Position++;
				if (!AtEnd && _text[Position] == c)
					Position++;
				return true;
			}

			private bool TryReadWord(string word)
			{
				if (string.Compare(_text, Position, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0)
					return false;
				Position += word.Length;
				return true;
			}
		}
	}
}
