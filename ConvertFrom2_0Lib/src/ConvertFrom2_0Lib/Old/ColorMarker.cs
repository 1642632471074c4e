using System;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 colour marker: a colour string such as "#FF0000" with what it stands for.
	/// </summary>
	[Serializable]
	public class ColorMarker
	{
		public Guid Id;
		public string Color;
		public string Description;
		public bool IsReg;
	}
}
