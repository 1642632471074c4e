using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Stat page item content showing the player's notes.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NotesContainer : ProtoObject
	{
		/// <summary>
		/// Copies of the container keep the id, so they show the same notes.
		/// </summary>
		[ProtoMember(1)]
		public Guid NoteGroupId = Guid.NewGuid();

		[ProtoMember(2)]
		public string NoteGroupTitle;

		public NoteGroup NoteGroup => new NoteGroup { Id = NoteGroupId, Title = NoteGroupTitle };
	}
}
