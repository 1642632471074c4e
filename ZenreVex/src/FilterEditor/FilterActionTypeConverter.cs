/*
 * A markup value converter that turns a FilterActionTypes value into its display string from the
 * FilterEditor resources. Five player and five villain action types each map to their own resource
 * entry.
 */
using Common;
using ZenreVex.FilterEditor;
using System;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// The converter for converting the filter action type to its description
	/// </summary>
	public class FilterActionTypeConverter : MarkupConverter
	{
		#region Override

		public override Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// The cast throws if value is null or is not a FilterActionTypes.
			FilterActionTypes type = (FilterActionTypes)value;

			switch (type)
			{
				case FilterActionTypes.PlayerBets:
					return Properties.FilterEditor.PlayerBets;
				case FilterActionTypes.PlayerCalls:
					return Properties.FilterEditor.PlayerCalls;
				case FilterActionTypes.PlayerRaises:
					return Properties.FilterEditor.PlayerRaises;
				case FilterActionTypes.PlayerFolds:
					return Properties.FilterEditor.PlayerFolds;
				case FilterActionTypes.PlayerChecks:
					return Properties.FilterEditor.PlayerChecks;
				case FilterActionTypes.VillainBets:
					return Properties.FilterEditor.VillainBets;
				case FilterActionTypes.VillainCalls:
					return Properties.FilterEditor.VillainCalls;
				case FilterActionTypes.VillainChecks:
					return Properties.FilterEditor.VillainChecks;
				case FilterActionTypes.VillainFolds:
					return Properties.FilterEditor.VillainFolds;
				case FilterActionTypes.VillainRaises:
					return Properties.FilterEditor.VillainRaises;
				// Any enum value without a case here throws, so each new action type needs its own
				// case.
				default:
					throw new NotImplementedException();
			}
		}

		#endregion
	}
}
