using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The look of the replayer's table: its images and where things lie on it. Places and sizes
    /// are shares of the table's width and height, e.g. a BoardCardWidth of 0.05 on an 800 pixel
    /// wide table is 40 pixels.
    /// </summary>
    public class ReplayerProfile
    {
        private static readonly List<ReplayerProfile> Profiles = new List<ReplayerProfile> { CreateDefault() };

        /// <summary>
        /// The folder of the profile's images; it names the profile in ConfigReplayer.
        /// </summary>
        public string RootDir { get; set; }

        public string Name { get; set; }

        public string TableImageFileName { get; set; }

        public List<ReplayerChip> Chips { get; set; }

        public int MaxChipHeapsInPot { get; set; }

        public int MaxChipHeapsInBet { get; set; }

        public int MaxChipsInHeap { get; set; }

        public double BoardCardWidth { get; set; }

        public Point BoardTopLeftCorner { get; set; }

        public Point PotTopLeftCorner { get; set; }

        public Point PotChipsStartPoint { get; set; }

        public double ChipWidth { get; set; }

        public double ColorMarkerWidth { get; set; }

        public double SeatWidth { get; set; }

        public double SeatHeight { get; set; }

        public double SeatCardWidth { get; set; }

        /// <summary>
        /// Seats lie on an ellipse around the table's centre, the chips they bet on a smaller one.
        /// </summary>
        public Point TableCenter { get; set; }

        public Size SeatsRadius { get; set; }

        public Size ChipsRadius { get; set; }

        public static List<ReplayerProfile> GetAvailableProfiles()
        {
            return Profiles.ToList();
        }

        /// <summary>
        /// The profile chosen for the room's hands; the first one when none was chosen or it is
        /// gone.
        /// </summary>
        public static ReplayerProfile GetForRoom(Rooms room)
        {
            ConfigReplayer.I.ReplayersForRooms.TryGetValue(room, out string rootDir);
            return Profiles.FirstOrDefault(x => x.RootDir == rootDir) ?? Profiles[0];
        }

        /// <summary>
        /// The centre of the seat at the position, counted clockwise from the bottom centre of
        /// the table.
        /// </summary>
        public Point GetSeatCenter(int position, int tableSize)
        {
            return GetPointOnEllipse(SeatsRadius, position, tableSize);
        }

        /// <summary>
        /// The bottom left corner of the chips bet from the seat at the position.
        /// </summary>
        public Point GetChipsLeftBottomCorner(int position, int tableSize)
        {
            return GetPointOnEllipse(ChipsRadius, position, tableSize);
        }

        private Point GetPointOnEllipse(Size radius, int position, int tableSize)
        {
            double angle = Math.PI / 2 + 2 * Math.PI * position / Math.Max(tableSize, 1);
            return new Point(TableCenter.X + radius.Width * Math.Cos(angle), TableCenter.Y + radius.Height * Math.Sin(angle));
        }

        private static ReplayerProfile CreateDefault()
        {
            const string rootDir = "pack://application:,,,/ZenreVex;component/Replayer/Profiles/Default/";
            var chips = new[] { 0.01, 0.05, 0.25, 1, 5, 25, 100, 500, 1000, 5000, 25000, 100000 };
            return new ReplayerProfile
            {
                RootDir = rootDir,
                Name = "Default",
                TableImageFileName = rootDir + "table.png",
                Chips = chips.Select((x, i) => new ReplayerChip { Value = x, FileName = rootDir + $"chip{i + 1}.png" }).ToList(),
                MaxChipHeapsInPot = 6,
                MaxChipHeapsInBet = 3,
                MaxChipsInHeap = 10,
                BoardCardWidth = 0.05,
                BoardTopLeftCorner = new Point(0.36, 0.38),
                PotTopLeftCorner = new Point(0.45, 0.3),
                PotChipsStartPoint = new Point(0.47, 0.56),
                ChipWidth = 0.025,
                ColorMarkerWidth = 0.015,
                SeatWidth = 0.15,
                SeatHeight = 0.17,
                SeatCardWidth = 0.035,
                TableCenter = new Point(0.5, 0.46),
                SeatsRadius = new Size(0.4, 0.37),
                ChipsRadius = new Size(0.26, 0.2),
            };
        }
    }
}
