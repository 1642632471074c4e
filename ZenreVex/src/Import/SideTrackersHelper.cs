using System;
using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    public static class SideTrackersHelper
    {
        /// <summary>
        /// Only a database of this program can be read: the tables of the other trackers are not
        /// known here, and the database dialog offers none of theirs.
        /// </summary>
        public static ISideTrackerDbService GetSideTrackerService(ServerConnection serverConnection, string databaseName)
        {
            if (DatabaseTypesHelper.GetDatabaseType(serverConnection, databaseName) != DatabaseTypes.H2N3)
                throw new NotSupportedException($"The hands of database {databaseName} can't be read");

            return new SideDatabaseService(serverConnection, databaseName);
        }

        public static string GetSideTracker(ISideTrackerDbService sideTrackerDbService)
        {
            return sideTrackerDbService.DatabaseType.ToString();
        }
    }
}
