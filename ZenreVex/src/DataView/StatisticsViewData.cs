/*
 * Holds one player's data for a statistics view and is passed to every child view that
 * StatPageItemViewLogical creates. Clone makes a shallow copy, and WithStatData sets the stat data
 * on it in place.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class StatisticsViewData : ICloneable<StatisticsViewData>
    {
        public PlayerStatisticsData Psd;
        public int HandsCount;
        public GameTypeOption GameTypeOption;
        public GameTypeStatData GameTypeStatData;
        public List<NoteGroup> NoteGroups;
        public Hand CurrentHand;
        public PlayerInHand PlayerInHand;
        public PlayerNotes PlayerNotes;
        public StatData StatData;
        public HashSet<int> FilterIdsWithNotes;
        public PlayerDynamicDisplayData PlayerDynamicDisplayData;
        /// <summary>
        /// Filled in by the first read of IsReg and reused after that.
        /// </summary>
        bool? isReg;

        public NicknameRoom Player => Psd?.Player ?? default;
        public string Nickname => Psd?.Player.Nickname;

        /// <summary>
        /// A non-dynamic current hand with a player in it gives the answer from that player;
        /// otherwise the reg helper is asked by nickname, room and game type.
        /// </summary>
        public bool IsReg => (isReg ??= (CurrentHand != null && !CurrentHand.IsDynamic && PlayerInHand != null)
            ? PlayerInHand?.IsReg
            : Workflow.Get<IRegHelper>().IsReg(Nickname, Player.Room, GameTypeOption)).Value;
        
        /// <summary>
        /// Copies references only, so the new instance shares the same objects; fields not set here
        /// keep their defaults.
        /// </summary>
        public StatisticsViewData Clone()
        {
            return new StatisticsViewData
            {
                Psd = Psd,
                HandsCount = HandsCount,
                GameTypeOption = GameTypeOption,
                GameTypeStatData = GameTypeStatData,
                NoteGroups = NoteGroups,
                CurrentHand = CurrentHand,
                PlayerNotes = PlayerNotes,
                StatData = StatData
            };
        }

        /// <summary>
        /// Changes this instance and returns it, so it is called on a clone to leave the source
        /// unchanged.
        /// </summary>
        public StatisticsViewData WithStatData(StatData statData)
        {
            StatData = statData;
            return this;
        }
    }
}
