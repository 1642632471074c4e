/*
 * Sets up SmartInspect logging for the application. It keeps one fixed session per program area,
 * and creates further sessions on demand per table and per captured network connection, all
 * writing through SiAuto.Si. Enable has to run to send output to a pipe and a rotating file and to
 * tie the sessions' active flags to ConfigLogging; the fixed sessions exist from type
 * initialisation whether or not Enable has run. Table sessions live in three maps guarded by
 * lockObject, while connection sessions use their own map as the lock. RemoveSession drops
 * name-keyed and nickname-keyed table sessions by value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using Common;
using CalsaLia.PokerMasterCore.Services;
using ZenreVex.Config;
using ZenreVex.Poker;
using Gurock.SmartInspect;
using JalriVo;

namespace ZenreVex.Common
{
    public class LogSessions
    {
        public static SessionAdvanced Main;
        public static SessionAdvanced Network;
        public static SessionAdvanced Import;

        public static SessionAdvanced AutoImport;
        public static SessionAdvanced Database;
        public static SessionAdvanced UserActions;
        public static SessionAdvanced Hud;
        public static SessionAdvanced Config;
        public static SessionAdvanced Replayer;
        public static SessionAdvanced RangeResearch;

        public static SessionAdvanced Notes;
        public static SessionAdvanced Editor;
        public static SessionAdvanced FilterEditor;

        public static SessionAdvanced SideSoftwareMessages;

        public static SessionAdvanced TrafficSniffer;

        public static SessionAdvanced PokerMaster;

        public static SessionAdvanced Live;

        /// <summary>
        /// Table sessions keyed by table name; a null name is stored under a fixed placeholder key,
        /// see GetSession(string).
        /// </summary>
        private static Dictionary<string, SessionAdvanced> mapTableNamesToSessions;
        /// <summary>
        /// Keyed by window handle; RemoveSession checks only the name and nickname maps, so entries
        /// here stay for the life of the process.
        /// </summary>
        private static Dictionary<IntPtr, SessionAdvanced> mapTableHwndToSessions;
        private static Dictionary<NicknameAndRoom, SessionAdvanced> mapTableNamesAndNicknameToSessions;
        /// <summary>
        /// Sessions per captured connection; this dictionary also serves as the lock in
        /// GetPokerMasterSession, so those lookups never wait on lockObject.
        /// </summary>
        private static Dictionary<SourceDestination, SessionAdvanced> _mapSourceDestinationToSessions;

        /// <summary>
        /// Fixed at type initialisation from the process's current directory, so a later change of
        /// directory does not move the logs.
        /// </summary>
        public static string LogsDirectory;

        private static object lockObject;

        static LogSessions()
        {
            // Every area session shares SiAuto.Si, so the connections set in Enable apply to all
            // of them; SideSoftwareMessages appears in the log as "Messages".
            Main = new SessionAdvanced(SiAuto.Si, "Main");
            Network = new SessionAdvanced(SiAuto.Si, "Network");
            Import = new SessionAdvanced(SiAuto.Si, "Import");
            AutoImport = new SessionAdvanced(SiAuto.Si, "AutoImport");
            Database = new SessionAdvanced(SiAuto.Si, "Database");
            UserActions = new SessionAdvanced(SiAuto.Si, "UserActions");
            Hud = new SessionAdvanced(SiAuto.Si, "Hud");
            Config = new SessionAdvanced(SiAuto.Si, "Config");
            Replayer = new SessionAdvanced(SiAuto.Si, "Replayer");
            RangeResearch = new SessionAdvanced(SiAuto.Si, "RangeResearch");
            Notes = new SessionAdvanced(SiAuto.Si, "Notes");
            Editor = new SessionAdvanced(SiAuto.Si, "Editor");
            FilterEditor = new SessionAdvanced(SiAuto.Si, "FilterEditor");
            SideSoftwareMessages = new SessionAdvanced(SiAuto.Si, "Messages");
            TrafficSniffer = new SessionAdvanced(SiAuto.Si, "TrafficSniffer");
            PokerMaster = new SessionAdvanced(SiAuto.Si, "PokerMaster");
            Live = new SessionAdvanced(SiAuto.Si, "Live");

            mapTableNamesToSessions = new Dictionary<string, SessionAdvanced>();
            mapTableHwndToSessions = new Dictionary<IntPtr, SessionAdvanced>();
            mapTableNamesAndNicknameToSessions = new Dictionary<NicknameAndRoom, SessionAdvanced>();
            _mapSourceDestinationToSessions = new Dictionary<SourceDestination, SessionAdvanced>();

            LogsDirectory = Environment.CurrentDirectory + "\\logs";
            lockObject = new object();
        }

        public static void Enable()
        {
            SiAuto.Si.AppName = "CalsaLia";

            DirectoryHelper.CreateIfNotExists(LogsDirectory);
            var logFile = LogsDirectory + "\\logs.sil";
            // Output goes both to a named pipe and to logs.sil, which is capped at 1000 MB (the
            // {1} argument) and rotated weekly.
            SiAuto.Si.Connections = String.Format("pipe(), file(filename=\"{0}\", maxsize=\"{1}MB\", rotate=weekly)", logFile, 1000);

            SiAuto.Si.Enabled = true;
            SiAuto.Main.ClearAll();
            
            // Applying the current config before subscribing sets the active flags at once; the
            // subscription then reapplies them each time the ConfigLogging singleton changes.
            OnLoggingConfigChanged(ConfigLogging.I);
            global::Common.Workflow.EventAggregator.GetEvent<global::Common.CompositeEvents.SingletonChanged<ConfigLogging>>().Subscribe(OnLoggingConfigChanged);
        }

        private static void OnLoggingConfigChanged(ConfigLogging newConfig)
        {
            // The whole config is logged as JSON on each change, so the log records which flags
            // were in force from that point on.
            Main.LogString("ConfigLogging", JsonHelper.Serialize(newConfig));

            // Flags are read from ConfigLogging.I. The one HUD flag drives the Hud session and
            // every session in the three table maps; sessions in _mapSourceDestinationToSessions
            // are not touched here.
            Hud.Active = ConfigLogging.I.EnableHudLogging;
            mapTableNamesToSessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            mapTableHwndToSessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            mapTableNamesAndNicknameToSessions.Values.ForEach(x => x.Active = ConfigLogging.I.EnableHudLogging);
            AutoImport.Active = ConfigLogging.I.EnableAutoImportLogging;
            Database.Active = ConfigLogging.I.EnableDatabaseLogging;
            PokerMaster.Active = ConfigLogging.I.IsPokerMasterLoggingEnabled;
        }

        public static void OnStart()
        {
            // Startup diagnostics, all on Main: system info, executable version, thread cultures,
            // and default and configured language.
            Main.LogSystem();

            var defaultLanguage = LanguageHelper.GetDefaultLanguage();
            
            // The relative path resolves against the current directory; GetVersionInfo throws
            // FileNotFoundException when CalsaLia.exe is not there.
            Main.LogString("Version", FileVersionInfo.GetVersionInfo("CalsaLia.exe").FileVersion);
            Main.LogObject("CurrentCulture", Thread.CurrentThread.CurrentCulture.ToString());
            Main.LogObject("CurrentUICulture", Thread.CurrentThread.CurrentUICulture.ToString());

            Main.LogString("Default language", defaultLanguage.ToString());
            Main.LogString("Current Language", ConfigLanguage.I.Language.ToString());
        }

        /// <summary>
        /// <para>If session wasn't created - creates new one, active when HUD logging is enabled</para>
        /// </summary>
        public static SessionAdvanced GetSession(NicknameRoom player, string tableName)
        {
            // Pairing player with table gives the same player at two tables, or two players at one
            // table, separate sessions.
            NicknameAndRoom key;
            key.Room = player;
            key.TableName = tableName;

            SessionAdvanced result;
            // This lookup and the insert below run under lockObject, like the other
            // table lookups.
            lock (lockObject)
            {
                if (mapTableNamesAndNicknameToSessions.TryGetValue(key, out result))
                    return result;

                // The display name joins nickname and table with a comma, e.g. "Hero,Table 1".
                // Active is taken from the HUD flag at creation and afterwards follows
                // OnLoggingConfigChanged.
                result = new SessionAdvanced(SiAuto.Si, player.Nickname+","+tableName)
                {
                    Active = ConfigLogging.I.EnableHudLogging
                };
                mapTableNamesAndNicknameToSessions.Add(key, result);
                return result;
            }
        }

        public static SessionAdvanced GetPokerMasterSession(PacketReceivedEventArgs e)
        {
            var packetsProcessedLock = _mapSourceDestinationToSessions;

            var lockTaken = false;

            try
            {
                // Monitor.Enter with lockTaken plus the finally block is the expanded form of a
                // lock statement: Exit runs only if the lock was actually acquired.
                Monitor.Enter(packetsProcessedLock, ref lockTaken);

                // The key holds both addresses and both ports of the packet.
                var source = new SourceDestination(e.IPSource, e.Source.Port, e.IPDestination, e.Destination.Port);

                SessionAdvanced result;
                if (_mapSourceDestinationToSessions.TryGetValue(source, out result))
                    return result;

                _mapSourceDestinationToSessions.Add(source, result = new SessionAdvanced(SiAuto.Si, string.Format("PM {0}:{1}->{2}", source.IPSource, source.PortSource, source.PortDestination)));
                return result;
            }
            finally
            {
                if(lockTaken)
                    Monitor.Exit(packetsProcessedLock);
            }
        }

        /// <summary>
        /// <para>If session wasn't created - creates new one, active when HUD logging is enabled</para>
        /// </summary>
        /// <param name="tableHwnd">should be unique for table, i.e. window handler</param>
        public static SessionAdvanced GetTableSession(IntPtr tableHwnd)
        {
            var lockObj = lockObject;
            var lockTaken = false;

            try
            {
                Monitor.Enter(lockObj, ref lockTaken);

                SessionAdvanced result;
                if (mapTableHwndToSessions.TryGetValue(tableHwnd, out result))
                    return result;

                // The session name is the handle's decimal value, e.g. a handle of 132456 gives
                // "132456".
                result = new SessionAdvanced(SiAuto.Si, tableHwnd.ToString()) { Active = ConfigLogging.I.EnableHudLogging };
                mapTableHwndToSessions.Add(tableHwnd, result);
                return result;
            }
            finally
            {
                if(lockTaken)
                    Monitor.Exit(lockObj);
            }
        }

        /// <summary>
        /// <para>If session wasn't created - creates new one, active when HUD logging is enabled</para>
        /// </summary>
        /// <param name="tableName">should be unique for table i.e. window handler</param>
        public static SessionAdvanced GetSession(string tableName)
        {
            var lockObj = lockObject;
            var lockTaken = false;

            try
            {
                Monitor.Enter(lockObj, ref lockTaken);

                SessionAdvanced result;
                // Dictionary keys cannot be null, so a null name is swapped for a placeholder, and
                // every caller passing null shares that one session.
                tableName = tableName ?? "Null TableNameMask";
                // Lookup and insert both run inside the lock, so two threads asking for the same
                // name still end up with a single session.
                if (!mapTableNamesToSessions.TryGetValue(tableName, out result))
                    mapTableNamesToSessions.Add(tableName, result = new SessionAdvanced(SiAuto.Si, tableName) { Active = ConfigLogging.I.EnableHudLogging });
                return result;
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(lockObj);
            }
        }

        public static void RemoveSession(Session ses)
        {
            var lockObj = lockObject;
            var lockTaken = false;

            try
            {
                Monitor.Enter(lockObj, ref lockTaken);
                // Searches by value, not by key. The name map is tried first, and the nickname map
                // only when the first call reports nothing removed. The cast throws
                // InvalidCastException for a Session that is not a SessionAdvanced.
                if (mapTableNamesToSessions.RemoveFirstValue((SessionAdvanced)ses))
                    return;
                mapTableNamesAndNicknameToSessions.RemoveFirstValue((SessionAdvanced)ses);
            }
            finally
            {
                if(lockTaken)
                    Monitor.Exit(lockObj);
            }
        }

        /// <summary>
        /// Composite key for GetSession(NicknameRoom, string); as a struct with no overrides it
        /// compares both fields through ValueType's default equality.
        /// </summary>
        private struct NicknameAndRoom
        {
            public NicknameRoom Room;
            public string TableName;
        }
    }
}
