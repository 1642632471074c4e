using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
	/// <summary>
	/// A hand-strength card flattened for matching: Exression is a boolean expression over cell
	/// keys (for example "c1 && !c2"), and Cells maps each key to its cell. HandStrengthAnalyzer
	/// replaces every key with the cell's result and evaluates the text, so no key may be part of
	/// another key or of the words True and False.
	/// </summary>
	public class HandStrengthProxy
	{
		public string Exression;

		public Dictionary<string, HandStrengthCardCell> Cells = new Dictionary<string, HandStrengthCardCell>();

		/// <summary>
		/// True when the expression is nothing but the key of its only cell, so the cell's own
		/// result is the expression's result.
		/// </summary>
		public bool IsSingleCellExpression
		{
			get { return Cells.Count == 1 && Exression != null && Exression.Trim() == Cells.Keys.First(); }
		}
	}
}
