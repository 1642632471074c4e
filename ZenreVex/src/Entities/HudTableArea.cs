/*
 * Holds a table's unscaled screen rectangle with per-axis gaps and scale factors, and works out
 * the scaled rectangle and the inner client areas from them on every read. Nothing is cached, so
 * changing any public field changes every later result. The scaled rectangle stays centred on the
 * unscaled one, and each client area removes one gap from every side.
 */
namespace ZenreVex.Entities
{
    using System.Runtime.CompilerServices;

    using System.Windows;

    public class HudTableArea
    {
        public double PrescaledGapX;

        public double PrescaledGapY;

        public Rect PrescaledArea;

        public double ScaleX;

        public double ScaleY;

        public double ScaledGapX { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.PrescaledGapX * this.ScaleX; } }

        public double ScaledGapY { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.PrescaledGapY * this.ScaleY; } }

        /// <summary>
        /// Same size as PrescaledClientArea, so it throws in the same case.
        /// </summary>
        public Size PrescaledClientAreaSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return new Size(this.PrescaledClientArea.Width, this.PrescaledClientArea.Height); } }

        public Size PrescaledtAreaSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return new Size(this.PrescaledArea.Width, this.PrescaledArea.Height); } }

        /// <summary>
        /// Subtracts scaled gaps from both sides of the scaled Area, e.g. width 100, scale 0.8 and
        /// gap 5 give 80 - 2*4 = 72; Size throws if gaps exceed the width.
        /// </summary>
        public Size ScaledClientArea { [MethodImpl(MethodImplOptions.NoInlining)] get { return new Size(this.Area.Width - (2 * this.ScaledGapX), this.Area.Height - (2 * this.ScaledGapY)); } }

        /// <summary>
        /// If twice a gap is larger than the width or height, the Rect constructor throws because
        /// the size would be negative.
        /// </summary>
        public Rect PrescaledClientArea { [MethodImpl(MethodImplOptions.NoInlining)] get { return new Rect(this.PrescaledArea.Left + this.PrescaledGapX, this.PrescaledArea.Top + this.PrescaledGapY, this.PrescaledArea.Width - (2 * this.PrescaledGapX), this.PrescaledArea.Height - (2 * this.PrescaledGapY)); } }

        public Rect Area
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Moves the origin by half the lost size so the centre stays fixed, e.g. Left 0,
                // Width 100, ScaleX 0.8 gives Left 10, Width 80; a scale above 1 moves Left
                // negative.
                return new Rect(
                    this.PrescaledArea.Left + ((1 - this.ScaleX) * this.PrescaledArea.Width / 2),
                    this.PrescaledArea.Top + ((1 - this.ScaleY) * this.PrescaledArea.Height / 2),
                    this.PrescaledArea.Width * this.ScaleX,
                    this.PrescaledArea.Height * this.ScaleY);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format(" PrescaledArea = {0};ScaledArea={1};", this.PrescaledArea, this.Area);
        }
    }
}
