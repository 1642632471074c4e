using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Writes hands' history texts into files of a folder, the way the rooms write them, so the
    /// folder can be imported again:
    /// - a PokerStars tournament's hands into "HH{date} T{tournament id}.txt", and its summary,
    ///   when the summary provider has one, into "TS{date} T{tournament id}.txt" beside it;
    /// - the hands of a cash table and day into "HH{date} {table name}.txt";
    /// - hands not parsed into "HH{date} {room name}.txt", one file per room and day;
    /// - iPoker hands into "HH{date} {game number}.xml" archives (IPokerArchiveHelper), one per
    ///   iPoker session (hands with the same general block), named after its first hand.
    /// {date} is the yyyyMMdd date played of the file's first hand. Text hands are separated by
    /// two empty lines. When grouped by folders, each file goes into {room name}\{yyyy-MM-dd of
    /// its first hand}\ under the folder; otherwise into the folder itself. A file that exists is
    /// appended to.
    /// </summary>
    public class HandsSaveService
    {
        /// <summary>
        /// Hands kept before they are written out.
        /// </summary>
        private const int HandsPerWrite = 1000;

        private static readonly Encoding FileEncoding = new UTF8Encoding(false);

        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars().Union("\\/:*?\"<>|").ToArray();

        /// <summary>
        /// Cancelling stops before the next hand: the hands taken so far are written and no
        /// summaries are. The provider may be null: then no summaries are written.
        /// </summary>
        public HandsSaveResult SaveHands(IEnumerable<Hand> hands, string directory, CancellationToken cancellationToken, ITournamentSummaryTextProvider tournamentSummaryTextProvider, bool groupByFolders)
        {
            if (hands == null)
                throw new ArgumentNullException(nameof(hands));
            if (directory == null)
                throw new ArgumentNullException(nameof(directory));

            var result = new HandsSaveResult();
            var files = new Dictionary<string, HandsFile>();
            var tournamentFiles = new Dictionary<(Rooms Room, long TournamentId), HandsFile>();
            int pendingCount = 0;

            foreach (Hand hand in hands)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                if (string.IsNullOrWhiteSpace(hand?.HHString))
                    continue;

                bool isIPoker = IsIPokerHand(hand.HHString);
                string key = GetFileKey(hand, isIPoker);
                if (!files.TryGetValue(key, out HandsFile file))
                {
                    file = new HandsFile(GetFolder(directory, hand, groupByFolders), hand.DatePlayed, GetFileName(hand, isIPoker), isIPoker);
                    files.Add(key, file);
                }

                if (hand.IsTourney && hand.TournamentInfo != null && !tournamentFiles.ContainsKey((hand.Room, hand.TournamentInfo.TournamentId)))
                    tournamentFiles.Add((hand.Room, hand.TournamentInfo.TournamentId), file);

                file.Pending.Add(hand);
                if (++pendingCount >= HandsPerWrite)
                {
                    result.HandsSaved += WritePending(files.Values);
                    pendingCount = 0;
                }
            }

            result.HandsSaved += WritePending(files.Values);

            if (tournamentSummaryTextProvider != null)
            {
                foreach (var tournament in tournamentFiles)
                {
                    if (cancellationToken.IsCancellationRequested)
                        break;

                    string summary = tournamentSummaryTextProvider.GetTournamentSummaryText(tournament.Key.Room, tournament.Key.TournamentId);
                    if (string.IsNullOrWhiteSpace(summary))
                        continue;

                    string fileName = ToFileName($"TS{tournament.Value.Date:yyyyMMdd} T{tournament.Key.TournamentId}.txt");
                    DirectoryHelper.CreateIfNotExists(tournament.Value.Folder);
                    File.WriteAllText(Path.Combine(tournament.Value.Folder, fileName), ToLines(summary), FileEncoding);
                    result.TournamentSummariesSaved++;
                }
            }

            return result;
        }

        /// <summary>
        /// An iPoker hand is held as its session's general block, a new line and its game element.
        /// </summary>
        private static bool IsIPokerHand(string hh)
        {
            return hh.Contains("<general>") && hh.Contains("</general>") && hh.Contains("<game gamecode=") && hh.Contains("</game>");
        }

        private static string GetFileKey(Hand hand, bool isIPoker)
        {
            if (isIPoker)
                return $"{(int)hand.Room}|ipoker|{hand.HHString.Substring(0, hand.HHString.IndexOf("<game gamecode=", StringComparison.Ordinal))}";
            if (hand.IsTourney && hand.TournamentInfo != null)
                return $"{(int)hand.Room}|tournament|{hand.TournamentInfo.TournamentId}";
            if (!string.IsNullOrEmpty(hand.TableName))
                return $"{(int)hand.Room}|table|{hand.TableName}|{hand.DatePlayed:yyyyMMdd}";
            return $"{(int)hand.Room}|room|{hand.DatePlayed:yyyyMMdd}";
        }

        private static string GetFileName(Hand hand, bool isIPoker)
        {
            string name;
            if (isIPoker)
                name = $"HH{hand.DatePlayed:yyyyMMdd} {hand.GameNumber}.xml";
            else if (hand.IsTourney && hand.TournamentInfo != null)
                name = $"HH{hand.DatePlayed:yyyyMMdd} T{hand.TournamentInfo.TournamentId}.txt";
            else if (!string.IsNullOrEmpty(hand.TableName))
                name = $"HH{hand.DatePlayed:yyyyMMdd} {hand.TableName}.txt";
            else
                name = $"HH{hand.DatePlayed:yyyyMMdd} {hand.Room.FullName()}.txt";

            return ToFileName(name);
        }

        private static string GetFolder(string directory, Hand hand, bool groupByFolders)
        {
            return groupByFolders
                ? Path.Combine(directory, ToFileName(hand.Room.FullName()), hand.DatePlayed.ToString("yyyy-MM-dd"))
                : directory;
        }

        /// <summary>
        /// Characters no file name may hold, on any system, become '_'.
        /// </summary>
        private static string ToFileName(string name)
        {
            var sb = new StringBuilder(name.Length);
            foreach (char c in name)
                sb.Append(InvalidFileNameChars.Contains(c) ? '_' : c);

            return sb.ToString().Trim();
        }

        private static string ToLines(string text)
        {
            return text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// Writes the hands each file holds back, and gives their number.
        /// </summary>
        private static int WritePending(IEnumerable<HandsFile> files)
        {
            int written = 0;
            foreach (HandsFile file in files)
            {
                if (file.Pending.Count == 0)
                    continue;

                DirectoryHelper.CreateIfNotExists(file.Folder);
                string path = Path.Combine(file.Folder, file.FileName);

                if (file.IsIPoker)
                {
                    IPokerArchiveHelper.WriteHandsIntoFile(path, file.Pending);
                }
                else
                {
                    using (var writer = new StreamWriter(path, true, FileEncoding))
                    {
                        foreach (Hand hand in file.Pending)
                        {
                            writer.WriteLine(ToLines(hand.HHString.Trim()));
                            writer.WriteLine();
                            writer.WriteLine();
                        }
                    }
                }

                written += file.Pending.Count;
                file.Pending.Clear();
            }

            return written;
        }

        private class HandsFile
        {
            public readonly string Folder;
            public readonly DateTime Date;
            public readonly string FileName;
            public readonly bool IsIPoker;
            public readonly List<Hand> Pending = new List<Hand>();

            public HandsFile(string folder, DateTime date, string fileName, bool isIPoker)
            {
                Folder = folder;
                Date = date;
                FileName = fileName;
                IsIPoker = isIPoker;
            }
        }
    }
}
