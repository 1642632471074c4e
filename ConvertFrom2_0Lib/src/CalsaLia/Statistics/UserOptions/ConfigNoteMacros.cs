/*
 * Serializable container holding a list of note macros and a list of macro groups.
 */
using System;
using System.Collections.Generic;

namespace CalsaLia.Statistics.UserOptions
{
	[Serializable]
	public class ConfigNoteMacros
	{
		public List<NoteMacro> Macros;
		public List<Entities.Macros.NoteMacroGroup> MacroGroups;
	}
}
