/*
 * Holds a border description made of an edge width, a brush string and a border kind, which
 * protobuf-net or the binary serializer can persist, and converts it into a WPF Thickness. Each
 * border kind fills all four sides, a single side or none of them with EdgeValue. IsDefault
 * reports whether the settings match the near-empty default.
 */
using Common;
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class BorderOptions : IHasIsDefault
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this member even when it is zero, so a stored zero
        /// edge is kept as an explicit value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double EdgeValue;
        [ProtoMember(2)]
        public string Brush;
        [ProtoMember(3)]
        public BorderTypes BorderType;
        public Thickness BorderThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The four Create flags go in left, top, right, bottom order, as the single-side
                // cases show; for example, BottomOnly with EdgeValue 2 puts the width on the
                // bottom side only.
                switch (BorderType)
                {
                    case BorderTypes.All:
                    case BorderTypes.Outer:
                        return ThicknessHelper.Create(true, true, true, true).Multiply(EdgeValue);
                    case BorderTypes.BottomOnly:
                        return ThicknessHelper.Create(false, false, false, true).Multiply(EdgeValue);
                    case BorderTypes.Inner:
                    // Inner and NoBoder give a zero Thickness, so no outer edge is drawn.
                    case BorderTypes.NoBoder:
                        return default(Thickness);
                    case BorderTypes.LeftOnly:
                        return ThicknessHelper.Create(true, false, false, false).Multiply(EdgeValue);
                    case BorderTypes.RightOnly:
                        return ThicknessHelper.Create(false, false, true, false).Multiply(EdgeValue);
                    case BorderTypes.TopOnly:
                        return ThicknessHelper.Create(false, true, false, false).Multiply(EdgeValue);
                }
                // Reached only for a BorderType value that no case lists, such as an undefined
                // enum number.
                throw new ArgumentOutOfRangeException(nameof(BorderType));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // All three checks must hold: a near-zero width, no usable brush text, and the Outer
            // kind.
            return EdgeValue.IsAlmostZero()
                && string.IsNullOrWhiteSpace(Brush)
                && BorderType == BorderTypes.Outer;
        }
    }
}
