/*
 * Serializable note macro record holding its text, a default note group name and an integer macro
 * group id.
 */
using System;
using System.Runtime.CompilerServices;

namespace CalsaLia.Statistics.UserOptions
{
	[Serializable]
	public class NoteMacro
	{
		public string Text;
		public string DefaultNoteGroup;
		public int MacroGroupId;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NoteMacro()
		{
		}
	}
}
