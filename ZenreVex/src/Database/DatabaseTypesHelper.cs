using Common;

namespace ZenreVex.Database
{
    public static class DatabaseTypesHelper
    {
        public const DatabaseTypes AllDatabaseTypes = DatabaseTypes.H2N3 | DatabaseTypes.HM1 | DatabaseTypes.HM2 | DatabaseTypes.PT4;

        /// <summary>
        /// H2N3 for a database made by this program; null for any other, since the tables of the
        /// other trackers are not known here.
        /// </summary>
        public static DatabaseTypes? GetDatabaseType(ServerConnection serverConnection, string databaseName)
        {
            return DatabaseService.IsBuilt(serverConnection, databaseName) ? DatabaseTypes.H2N3 : (DatabaseTypes?)null;
        }
    }
}
