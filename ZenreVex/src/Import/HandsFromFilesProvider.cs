using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenreVex.Import.Providers.HandsFromFiles;

namespace ZenreVex.Import
{
    /// <summary>
    /// Finds hand history files and reads the hands of iPoker XML files.
    /// </summary>
    public static class HandsFromFilesProvider
    {
        private const string GeneralStart = "<general>";
        private const string GeneralEnd = "</general>";
        private const string GameStart = "<game gamecode=";
        private const string GameEnd = "</game>";

        /// <summary>
        /// Every file with a hand history extension in the directory and its subdirectories, found
        /// as the sequence is read.
        /// </summary>
        public static IEnumerable<string> GetHhFiles(string directory)
        {
            return Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories).Where(HandHistoryFilesHelper.HasHandHistoryFileExtension);
        }

        /// <summary>
        /// An iPoker file is its session's general block followed by one game element per hand
        /// (see IPokerArchiveHelper); each hand is given as the general block, a new line, and its
        /// game element, the way a hand's HHString holds it.
        /// </summary>
        public static IEnumerable<string> GetHhFromIpokerFile(string file)
        {
            string text;
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8, true))
                text = reader.ReadToEnd();

            var general = string.Empty;
            var generalStart = text.IndexOf(GeneralStart, StringComparison.Ordinal);
            if (generalStart >= 0)
            {
                var generalEnd = text.IndexOf(GeneralEnd, generalStart, StringComparison.Ordinal);
                if (generalEnd >= 0)
                    general = text.Substring(generalStart, generalEnd + GeneralEnd.Length - generalStart);
            }

            var position = 0;
            while (true)
            {
                var gameStart = text.IndexOf(GameStart, position, StringComparison.Ordinal);
                if (gameStart < 0)
                    yield break;

                var gameEnd = text.IndexOf(GameEnd, gameStart, StringComparison.Ordinal);
                if (gameEnd < 0)
                    yield break;

                position = gameEnd + GameEnd.Length;

                yield return general + "\n" + text.Substring(gameStart, position - gameStart);
            }
        }
    }
}
