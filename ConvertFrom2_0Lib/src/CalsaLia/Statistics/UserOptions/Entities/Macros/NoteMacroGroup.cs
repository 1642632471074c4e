/*
 * Serializable macro group record with a Guid identifier and a name, both public fields.
 */
using System;

namespace CalsaLia.Statistics.UserOptions.Entities.Macros
{
	[Serializable]
	public class NoteMacroGroup
	{
		public Guid Id;
		public string Name;
	}
}
