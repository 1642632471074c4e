/*
 * Represents one dated point on a cumulative winnings graph: hands, money won overall, at showdown
 * and without showdown, all-in EV, the same figures in big blinds, average table count and time
 * played. Subtracting one point from another yields a WinGraphVector holding their differences and
 * the elapsed Period. Add folds a vector or another point into a point in place, and
 * FromWinGraphVector and ToVector move values between the two types. The fields are protobuf
 * members so that points can be stored.
 */
using System;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class WinGraphPoint
    {
        [ProtoMember(1)]
        public DateTime Date;
        [ProtoMember(2)]
        public Int32 HandsCount;
        [ProtoMember(3)]
        public Double AmountWon;
        [ProtoMember(4)]
        public Double AmountWonAtSD;
        [ProtoMember(5)]
        public Double AmountWonWithoutSD;
        [ProtoMember(6)]
        public Double AllinEV;

        [ProtoMember(7)]
        public Double AmountWonInBB;
        [ProtoMember(8)]
        public Double AmountWonAtSDInBB;
        [ProtoMember(9)]
        public Double AmountWonWithoutSDInBB;
        [ProtoMember(10)]
        public Double AllinEVInBB;
        [ProtoMember(11)]
        public Double AverageTablesCount;

        [ProtoMember(12)]
        public TimeSpan TimePlayed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphPoint FromWinGraphVector(WinGraphVector vector, DateTime date)
        {
            return new WinGraphPoint
            {
                Date = date,
                HandsCount = vector.HandsCount,
                AmountWon = vector.AmountWon,
                AmountWonAtSD = vector.AmountWonAtSD,
                AmountWonWithoutSD = vector.AmountWonWithoutSD,
                AllinEV = vector.AllinEV,
                TimePlayed = vector.TimePlayed
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator -(WinGraphPoint point1, WinGraphPoint point2)
        {
            var result = new WinGraphVector();
            result.Period = point1.Date - point2.Date;
            result.HandsCount = point1.HandsCount - point2.HandsCount;
            result.AmountWon = point1.AmountWon - point2.AmountWon;
            result.AmountWonAtSD = point1.AmountWonAtSD - point2.AmountWonAtSD;
            result.AmountWonWithoutSD = point1.AmountWonWithoutSD - point2.AmountWonWithoutSD;
            result.AllinEV = point1.AllinEV - point2.AllinEV;
            result.AmountWonInBB = point1.AmountWonInBB - point2.AmountWonInBB;
            result.AmountWonAtSDInBB = point1.AmountWonAtSDInBB - point2.AmountWonAtSDInBB;
            result.AmountWonWithoutSDInBB = point1.AmountWonWithoutSDInBB - point2.AmountWonWithoutSDInBB;
            result.AllinEVInBB = point1.AllinEVInBB - point2.AllinEVInBB;
            result.TimePlayed = point1.TimePlayed - point2.TimePlayed;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinGraphPoint Add(WinGraphVector vector)
        {
            // Mutates this point and returns it for chaining. Date is left as it is, and only
            // hands, the money totals, all-in EV and time played are added.
            this.HandsCount += vector.HandsCount;
            this.AmountWon += vector.AmountWon;
            this.AllinEV += vector.AllinEV;

            this.AmountWonAtSD += vector.AmountWonAtSD;
            this.AmountWonWithoutSD += vector.AmountWonWithoutSD;
            this.TimePlayed += vector.TimePlayed;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinGraphPoint Add(WinGraphPoint point)
        {
            // Unlike the vector overload, this one also sums the big-blind fields; Date and
            // AverageTablesCount are left unchanged.
            this.HandsCount += point.HandsCount;
            this.AmountWon += point.AmountWon;
            this.AllinEV += point.AllinEV;
            this.AmountWonAtSD += point.AmountWonAtSD;
            this.AmountWonWithoutSD += point.AmountWonWithoutSD;
            this.AllinEVInBB += point.AllinEVInBB;

            this.AmountWonInBB += point.AmountWonInBB;
            this.AmountWonWithoutSDInBB += point.AmountWonWithoutSDInBB;
            this.AmountWonAtSDInBB += point.AmountWonAtSDInBB;
            this.TimePlayed += point.TimePlayed;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinGraphVector ToVector()
        {
            // Copies every value field except Date and AverageTablesCount; Period is not set here,
            // since a single point covers no span.
            WinGraphVector result = default(WinGraphVector);
            result.AmountWon = this.AmountWon;
            result.AllinEV = this.AllinEV;
            result.AmountWonAtSD = this.AmountWonAtSD;
            result.AmountWonWithoutSD = this.AmountWonWithoutSD;
            result.AllinEVInBB = this.AllinEVInBB;
            result.AmountWonInBB = this.AmountWonInBB;
            result.AmountWonWithoutSDInBB = this.AmountWonWithoutSDInBB;
            result.AmountWonAtSDInBB = this.AmountWonAtSDInBB;
            result.TimePlayed = this.TimePlayed;
            result.HandsCount = this.HandsCount;
            return result;
        }
    }
}
