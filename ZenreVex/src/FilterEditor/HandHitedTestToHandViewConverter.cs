/*
 * Converts a HandHitedTest into a HandView that shows its hand from the perspective of the hit
 * player.
 */
using Common;
using ZenreVex.DataView;
using System;
using System.Globalization;

namespace ZenreVex.FilterEditor
{
	public class HandHitedTestToHandViewConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var handHited = (HandHitedTest)value;
			return new HandView(HandViewProps.Create(handHited.Hand).Player(handHited.HitedPlayer).Build());
		}
	}
}
