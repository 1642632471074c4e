using System.IO;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Keeps each player's notes in a JSON file of their own, named after the player's nickname
    /// and room, in the notes folder under the working directory.
    /// </summary>
    public class PlayerNotesSaveLoad
    {
        /// <summary>
        /// Replaces the notes file of notes.Player, creating the notes folder when it is missing.
        /// </summary>
        public void SaveNotes(PlayerNotes notes)
        {
            DirectoryHelper.CreateIfNotExists(PathsProvider.GetAbsoluteDir<PlayerNotes>());
            new SaveLoadObjectJson().SaveObject(GetPath(notes.Player), notes);
        }

        /// <summary>
        /// The notes file of a player: "Nickname,PS.notes" for a PokerStars player, with the
        /// characters a file name may not hold replaced in the nickname.
        /// </summary>
        public static string GetPath(NicknameRoom player)
        {
            return Path.Combine(PathsProvider.GetAbsoluteDir<PlayerNotes>(),
                FileHelper.ReplaceRestrictedCharsInFileName(player.Nickname) + "," + player.Room.ToAbbreviation() + PathsProvider.GetExtension<PlayerNotes>());
        }
    }
}
