/*
 * Migrates XML player notes. Every .h2nnote file under the Notes folder, subfolders included, is
 * loaded, handed to the notes saver and then deleted.
 */
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace ConvertFrom2_0Lib
{
	public class NotesConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertAllNotes()
		{
			string pathtoNotes = Environment.CurrentDirectory + "\\Notes";
			if (Directory.Exists(pathtoNotes))
			{
				string[] paths = Directory.GetFiles(pathtoNotes, "*.h2nnote", SearchOption.AllDirectories);
				for (int i = 0; i < paths.Length; i++)
				{
					string path = paths[i];
					PlayerNotes notes = new SaveLoadObjectXML().TryLoadObject<PlayerNotes>(path);
					if (notes != null)
						new PlayerNotesSaveLoad().SaveNotes(notes);
					// Deletion runs even when loading returned null, so those files are removed
					// too.
					File.Delete(path);
				}
			}
		}
	}
}
