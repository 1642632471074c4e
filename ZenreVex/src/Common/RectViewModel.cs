/*
 * Exposes a WPF Rect as four notifying properties so views can bind to each coordinate and edit
 * it. SetModel splits the Rect into X, Y, Width and Height, and GetModel builds a new Rect from
 * them.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public class RectViewModel:ViewModelBase<Rect>
    {
        #region Fields

        private double _x;
        private double _y;
        private double _width;
        private double _height;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RectViewModel(Rect model) : base(model)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(Rect model)
        {
            // Each assignment raises its own change notification, so one SetModel call produces
            // four notifications in this order.
            X = model.X;
            Y = model.Y;
            Width = model.Width;
            Height = model.Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Rect GetModel(Rect model)
        {
            // The passed model is not read; the result comes only from the current properties. The
            // Rect constructor throws ArgumentException for a negative width or height, so such
            // values set through the properties surface here.
            return new Rect(X, Y, Width, Height);
        }

        #region Properties

        public double X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _x; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _x = value;
                RaisePropertyChanged(nameof(X));
            }
        }

        public double Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _y; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _y = value;
                RaisePropertyChanged(nameof(Y));
            }
        }

        public double Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _width; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        public double Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _height; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        public Point Center
        {
            // Midpoint of the rectangle; for example, X 10, Width 20, Y 0 and Height 8 give (20,
            // 4). It is recomputed on each read and is not announced when X, Y, Width or Height
            // change.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Point(X + Width / 2, Y + Height / 2); }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Formats the Rect returned by the base class's parameterless GetModel.
            return GetModel().ToString();
        }
    }
}
