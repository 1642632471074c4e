/*
 * Checks three model pieces without a database: ExpressionBuilder writing a stat's formula and
 * filter list, ReportHandData keeping each of its fields independent when the others change, and
 * DisplayOptions deciding which streets to show on and whether the options are still the default.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class StatsTests
    {
        [Fact]
        public void ExpressionBuilderWritesTheFormulaOfAStat()
        {
            var vpip = new Filter { Id = 11, Name = "VPIP" };
            var limp = new Filter { Id = 12, Name = "Limp" };

            // CasesDividedByOpps adds up the cases and the opportunities of both filters and
            // divides one sum by the other.
            var stat = new ExpressionBuilder(new ExpressionStat()).Name("VPIP or limp").CasesDividedByOpps(vpip, limp).BuildStat();

            Assert.Equal("VPIP or limp", stat.Name);
            // The expected text includes the builder's double space before 100, and Trim removes
            // only the outer spaces.
            Assert.Equal("(Cases(11) + Cases(12)) / (Opps(11) + Opps(12)) *  100", stat.Expression.Value.Trim());
            // Every occurrence of an id is listed, first in the cases and then in the
            // opportunities, so each id appears twice.
            Assert.Equal(new[] { 11, 12, 11, 12 }, stat.Expression.FiltersIds);
            Assert.NotEqual(0, stat.Id);
        }

        [Fact]
        public void ReportHandDataKeepsRoomAndStraddleApart()
        {
            var data = new ReportHandData { Room = Rooms.Winamax };
            // Setting the straddle flag must not change the room set just before it.
            data.HasStraddle = true;
            Assert.Equal(Rooms.Winamax, data.Room);

            data.Room = Rooms.PokerStars;
            data.HasStraddle = false;
            Assert.Equal(Rooms.PokerStars, data.Room);
            Assert.False(data.HasStraddle);

            // A table size of 10 and a position are kept without changing the room.
            data.TableSize = 10;
            data.Position = Positions.CO;
            Assert.Equal(10, data.TableSize);
            Assert.Equal(Positions.CO, data.Position);
            Assert.Equal(Rooms.PokerStars, data.Room);
        }

        [Fact]
        public void DisplayOptionsShowOnTheChosenStreets()
        {
            var options = new DisplayOptions();
            // New options are the default ones and show on the river.
            Assert.True(options.IsDefault());
            Assert.True(options.ToShowOnStreet(Streets.River));
            Assert.False(options.CanMissOnStartButHitOnAction());

            options.ShowOnRiver = false;
            Assert.False(options.ToShowOnStreet(Streets.River));
            Assert.True(options.ToShowOnStreet(Streets.Turn));
            Assert.False(options.IsDefault());

            options.ShowOnRiver = true;
            // One filter to hit is enough to stop the options from being the default.
            options.FiltersToHit.Add(5);
            Assert.True(options.CanMissOnStartButHitOnAction());
            Assert.False(options.IsDefault());
        }
    }
}
