using System;
using System.Reflection;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// A closed interval [Left, Right]; Right is positive infinity when there is no upper bound.
    /// Ranges compare by value.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Range : IEquatable<Range>
    {
        /// <summary>
        /// Both bounds are required so that a bound of 0 is written and read back, instead of being
        /// skipped as a default and left at the constructor's value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double Left { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public double Right { get; set; }

        /// <summary>
        /// Zero to 100, the whole span of a percentage. Shared, so compare with it and never change it.
        /// </summary>
        public static readonly Range ZeroTo100Instance = new Range(0, 100);

        /// <summary>
        /// Zero to infinity. Shared, so compare with it and never change it.
        /// </summary>
        public static readonly Range ZeroToInfInstance = new Range(0, double.PositiveInfinity);

        public static Range ZeroTo100 => ZeroTo100Instance;

        public static Range ZeroToInf => ZeroToInfInstance;

        /// <summary>
        /// An empty range: its left bound lies above its right bound, so it contains no value and
        /// intersects no range.
        /// </summary>
        public Range()
        {
            Left = double.PositiveInfinity;
            Right = double.NegativeInfinity;
        }

        public Range(double left, double right)
        {
            Left = left;
            Right = right;
        }

        /// <summary>
        /// Zero to infinity, which restricts nothing for a non-negative value.
        /// </summary>
        public bool IsZeroToInf => Left == 0 && double.IsPositiveInfinity(Right);

        /// <summary>
        /// Two to ten, which covers every table size and players count.
        /// </summary>
        public bool IsFrom2To10 => Left == 2 && Right == 10;

        public bool IsFrom0To100 => Left == 0 && Right == 100;

        /// <summary>
        /// Negative to positive infinity, which restricts nothing.
        /// </summary>
        public bool IsInfToInf => double.IsNegativeInfinity(Left) && double.IsPositiveInfinity(Right);

        public bool Contains(double value)
        {
            return Left <= value && value <= Right;
        }

        /// <summary>
        /// Like Contains(value), with both bounds widened by precision.
        /// </summary>
        public bool Contains(double value, double precision)
        {
            return Left - precision <= value && value <= Right + precision;
        }

        /// <summary>
        /// True when every value of other lies in this range.
        /// </summary>
        public bool Contains(Range other)
        {
            return Left <= other.Left && other.Right <= Right;
        }

        /// <summary>
        /// True when this range covers other, with both bounds of this range widened by precision.
        /// One-sided: [1, 10] overlaps [2, 5], but [2, 5] does not overlap [1, 10].
        /// </summary>
        public bool Overlaps(Range other, double precision)
        {
            return Left - precision <= other.Left && other.Right <= Right + precision;
        }

        public bool Overlaps(Range other)
        {
            return Overlaps(other, 0);
        }

        /// <summary>
        /// True when other covers this range, with both bounds of other widened by precision.
        /// </summary>
        public bool IsOverlappedBy(Range other, double precision)
        {
            return other.Overlaps(this, precision);
        }

        /// <summary>
        /// True when the two ranges share at least one value, allowing a gap of up to precision.
        /// An empty range intersects nothing.
        /// </summary>
        public bool Intersect(Range other, double precision)
        {
            if (Left > Right || other.Left > other.Right)
                return false;

            return Left <= other.Right + precision && other.Left <= Right + precision;
        }

        public Range Clone()
        {
            return new Range(Left, Right);
        }

        /// <summary>
        /// Divides both bounds in place, for example to turn an amount into big blinds, and returns
        /// this range; clone first to keep the original.
        /// </summary>
        public Range Divide(double divisor)
        {
            Left /= divisor;
            Right /= divisor;
            return this;
        }

        /// <summary>
        /// "name: left - right" with the bounds rounded to the given digits and infinity shown as
        /// a symbol, for example "VPIP: 20 - 30".
        /// </summary>
        public string GetDescription(string name, int round)
        {
            return $"{name}: {Left.ToStringOrInfinityChar(round)} - {Right.ToStringOrInfinityChar(round)}";
        }

        public string ToStringRounded()
        {
            return $"{Left.ToStringOrInfinityChar(2)} - {Right.ToStringOrInfinityChar(2)}";
        }

        /// <summary>
        /// GetDescription under the text of the static string property resourceName of the
        /// resource class resourceType; the name itself is used when there is no such property.
        /// </summary>
        public string GetRangeDescription(string resourceName, Type resourceType)
        {
            PropertyInfo property = resourceType.GetProperty(resourceName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            string text = property?.GetValue(null) as string ?? resourceName;
            return GetDescription(text, 2);
        }

        public bool Equals(Range other)
        {
            if (ReferenceEquals(other, null))
                return false;

            return Left.Equals(other.Left) && Right.Equals(other.Right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Range);
        }

        public override int GetHashCode()
        {
            return (Left.GetHashCode() * 397) ^ Right.GetHashCode();
        }
    }
}
