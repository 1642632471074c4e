/*
 * Draws bet or pot chips as piles of chip images laid side by side. It takes a list of heaps, such
 * as ChipHelper.GetChipHeaps gives, and a chip width. Setting either property rebuilds every pile
 * from scratch. Only assigning a different value triggers that rebuild, so a heaps list changed in
 * place is not redrawn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>
    /// Heaps of chips side by side, each heap a pile of chip images growing upwards, ChipWidth
    /// wide.
    /// </summary>
    public class ChipsView : StackPanel
    {
        public static readonly DependencyProperty ChipWidthProperty = DependencyProperty.Register(
            nameof(ChipWidth), typeof(double), typeof(ChipsView), new PropertyMetadata(20d, (d, e) => ((ChipsView)d).Build()));

        public static readonly DependencyProperty ChipsProperty = DependencyProperty.Register(
            nameof(Chips), typeof(List<List<ReplayerChip>>), typeof(ChipsView), new PropertyMetadata(null, (d, e) => ((ChipsView)d).Build()));

        public ChipsView()
        {
            Orientation = Orientation.Horizontal;
        }

        public double ChipWidth
        {
            get { return (double)GetValue(ChipWidthProperty); }
            set { SetValue(ChipWidthProperty, value); }
        }

        public List<List<ReplayerChip>> Chips
        {
            get { return (List<List<ReplayerChip>>)GetValue(ChipsProperty); }
            set { SetValue(ChipsProperty, value); }
        }

        private void Build()
        {
            // Old piles are dropped first so that a rebuild never stacks new piles next to stale
            // ones.
            Children.Clear();
            if (Chips == null || ChipWidth <= 0)
                return;

            // Each chip lies a tenth of its width above the one below it.
            double step = ChipWidth / 10;
            foreach (List<ReplayerChip> heap in Chips)
            {
                // Fits the pile's height to its top chip; e.g. ChipWidth 20 gives a step of 2, so
                // 10 chips need 20 + 2 * 9 = 38. Bottom alignment lines up piles of different
                // heights along their bases.
                var pile = new Canvas { Width = ChipWidth, Height = ChipWidth + step * (heap.Count - 1), VerticalAlignment = VerticalAlignment.Bottom };
                for (int i = 0; i < heap.Count; i++)
                {
                    var image = new Image { Width = ChipWidth, Height = ChipWidth, Source = new BitmapImage(new Uri(heap[i].FileName)) };
                    // The first chip sits at the bottom and each later one is drawn over it, one
                    // step higher.
                    Canvas.SetBottom(image, i * step);
                    pile.Children.Add(image);
                }

                Children.Add(pile);
            }
        }
    }
}
