namespace ZenreVex.Database
{
    /// <summary>
    /// The tables of the program's database, as SQL. Versions[i] brings a database from schema
    /// version i to i + 1; DatabaseService runs the ones a database has not had yet and records
    /// the version reached in key_values. A change to the schema is a new entry at the end.
    /// </summary>
    public static class DatabaseSchema
    {
        /// <summary>
        /// Named settings of the database itself: the schema version, counters, dates and flags
        /// that DatabaseService reads and writes.
        /// </summary>
        public const string KeyValuesTable = @"
CREATE TABLE IF NOT EXISTS key_values (
    key text PRIMARY KEY,
    value text NOT NULL
);";

        private const string Version1 = @"
-- Imported hand histories, written by COPY (date_played, room_id, game_number, hh, app_user_id).
CREATE TABLE hands (
    hand_id serial PRIMARY KEY,
    date_played timestamp,
    room_id smallint NOT NULL,
    game_number bigint NOT NULL,
    hh text NOT NULL,
    app_user_id integer
);
CREATE INDEX hands_room_id_game_number ON hands (room_id, game_number);

-- Imported tournament summaries, written by COPY (tournament_id, room_id, start_date, summary, app_user_id).
CREATE TABLE tournament_summaries (
    summary_id serial PRIMARY KEY,
    tournament_id bigint NOT NULL,
    room_id smallint NOT NULL,
    start_date timestamp,
    summary text NOT NULL,
    app_user_id integer
);
CREATE INDEX tournament_summaries_room_id_tournament_id ON tournament_summaries (room_id, tournament_id);

-- Winnings of players, protobuf-serialized PlayerWinningsSummary; a player may have several rows.
CREATE TABLE player_pdi (
    pdi_id serial PRIMARY KEY,
    room_id smallint NOT NULL,
    nickname text NOT NULL,
    winnings_summary bytea NOT NULL
);
CREATE INDEX player_pdi_room_id_nickname ON player_pdi (room_id, nickname);

-- Range research reports: protobuf-serialized header and data; large results keep their data in
-- large objects whose ids are in the header, and data is NULL.
CREATE TABLE reports (
    report_id integer PRIMARY KEY,
    header bytea NOT NULL,
    data bytea
);";

        private const string Version2 = @"
-- Hands and summaries whose statistics have been built.
ALTER TABLE hands ADD COLUMN is_built boolean NOT NULL DEFAULT false;
ALTER TABLE tournament_summaries ADD COLUMN is_built boolean NOT NULL DEFAULT false;

-- Files the import is done with, as they were then: a file that grew or changed since is read again.
CREATE TABLE imported_files (
    file_path text PRIMARY KEY,
    file_size bigint NOT NULL,
    last_write_time timestamp NOT NULL
);

-- Base stats of players counted by the light import (PlayersBaseStatsRepository).
CREATE TABLE player_base_stats (
    room_id smallint NOT NULL,
    nickname text NOT NULL,
    vpip_opportunities integer NOT NULL,
    vpip_count integer NOT NULL,
    pfr_count integer NOT NULL,
    limp_opportunities integer NOT NULL,
    limp_count integer NOT NULL,
    PRIMARY KEY (room_id, nickname)
);";

        private const string Version3 = @"
-- Statistics built for players, protobuf-serialized PlayerStatisticsData (PsdCache).
CREATE TABLE player_statistics (
    room_id smallint NOT NULL,
    nickname text NOT NULL,
    data bytea NOT NULL,
    PRIMARY KEY (room_id, nickname)
);

-- What is known about each tournament, protobuf-serialized TournamentInfo (TournamentInfoRepository).
CREATE TABLE tournament_infos (
    room_id smallint NOT NULL,
    tournament_id bigint NOT NULL,
    info bytea NOT NULL,
    PRIMARY KEY (room_id, tournament_id)
);
CREATE INDEX tournament_infos_tournament_id ON tournament_infos (tournament_id);";

        public static readonly string[] Versions = { Version1, Version2, Version3 };
    }
}
