/*
 * Appends hand history text to one text file per table, at
 * Directory\room\year\month\day\table.txt, creating the folders first. A hand added to an existing
 * file is separated from the previous one by a blank line.
 */
using System;
using System.IO;
using Common;
using JalriVo.LiveActions;

namespace ZenreVex.Live
{
    public class LiveHhSaver : ILiveHandsSaver
    {
        public string Directory;

        public void SaveLiveHh(string hh, DateTime datePlayer, string tableName, string roomName)
        {
            string path = string.Format("{0}\\{1}", Directory, GetPathHandHistory(hh,datePlayer,tableName,roomName));

            DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(path));

            // создается если такого файла нет
            if (File.Exists(path))
                File.AppendAllText(path, Environment.NewLine + Environment.NewLine);

            File.AppendAllText(path, hh);
        }

        private static string GetPathHandHistory(string hh, DateTime date, string tableName, string roomName)
        {
            // Month and day are not zero-padded, so single-digit months and days give one-digit
            // folder names.
            return String.Format(@"{0}\{1}\{2}\{3}\{4}.txt", roomName, date.Year, date.Month, date.Day, tableName);
        }
    }

}
