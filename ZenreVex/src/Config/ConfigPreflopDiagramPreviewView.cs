/*
 * Draws a fixed-size preview of the preflop diagram from built-in sample counts, so settings
 * changes can be seen without real data. The constructor fills two 13x13 count tables. Once a
 * non-null DataContext arrives, Update draws the preview and handlers are attached to the view
 * model, to its call and raise color range lists, and to each item in them. Every one of those
 * handlers calls Update again. Update clears the children and rebuilds them from the tables and a
 * fresh model snapshot. All instances share one static brush cache.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.Config
{
    public class ConfigPreflopDiagramPreviewView : SimpleGrid
    {
        /// <summary>
        /// Shared by every instance: created once in the static constructor and handed to each
        /// renderer that Update builds.
        /// </summary>
        public static BrushCache PreflopDiagramBrushCache;
        /// <summary>
        /// Render records for the non-empty cells, cleared and refilled on each Update.
        /// </summary>
        private readonly List<PreflopDiagramCellRenderData> Cells;
        public static readonly DependencyProperty IsDoubleDiagramProperty;
        public static readonly DependencyProperty IsRaiseDiagramProperty;
        /// <summary>
        /// Sets the control's width and height, the cell edge (Edge / 13) and the key for both
        /// brush lookups.
        /// </summary>
        private readonly PreflopDiagramSize DiagramSize = PreflopDiagramSize.Size200x200;
        /// <summary>
        /// Per-cell sample counts indexed [row][column], filled only by the constructor; a cell
        /// that is zero in both tables is not drawn.
        /// </summary>
        private int[][] FoldPercents;
        private int[][] OppoFoldPercents;

        /// <summary>
        /// Valid only after DataContextChanged has delivered a non-null context, which is the only
        /// path that leads to Update.
        /// </summary>
        private ConfigPreflopDiagramViewModel ViewModel => DataContext.Cast<ConfigPreflopDiagramViewModel>();

        public bool IsDoubleDiagram
        {
            get { return (bool) GetValue(IsDoubleDiagramProperty); }
            set { SetValue(IsDoubleDiagramProperty, value); }
        }

        public bool IsRaiseDiagram
        {
            get { return (bool) GetValue(IsRaiseDiagramProperty); }
            set { SetValue(IsRaiseDiagramProperty, value); }
        }

        /// <summary>
        /// The preview draws sample counts, not a player's hands: row and column 0 are aces, 12
        /// are deuces, so raise counts fall from 14 on AA to 0 past the strongest hands and call
        /// counts peak at 8 in the middle of the chart.
        /// </summary>
        public ConfigPreflopDiagramPreviewView()
        {
            Cells = new List<PreflopDiagramCellRenderData>();
            FoldPercents = new int[13][];
            OppoFoldPercents = new int[13][];

            for (int i = 0; i < 13; i++)
            {
                FoldPercents[i] = new int[13];
                OppoFoldPercents[i] = new int[13];

                for (int j = 0; j < 13; j++)
                {
                    // For example, [0][0] = 14, [3][4] = 7, and any cell with i + j >= 14 is 0.
                    FoldPercents[i][j] = Math.Max(0, 14 - i - j);
                    // Nonzero only where i + j is between 5 and 19: [6][6] = 8, [0][5] = 1, [0][0]
                    // = max(0, -4) = 0.
                    OppoFoldPercents[i][j] = Math.Max(0, 8 - Math.Abs(i + j - 12));
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Subscribed here, so nothing is drawn before a DataContext is set.
            DataContextChanged += ConfigPreflopDiagramView_DataContextChanged;

            Width = DiagramSize.Edge;
            Height = DiagramSize.Edge;

            Background = PreflopDiagramBrushProvider.GetBackgroundBrush(DiagramSize.Id);
        }

        private void ConfigPreflopDiagramView_DataContextChanged(object s,
            DependencyPropertyChangedEventArgs e)
        {
            // A cleared context is ignored, so no drawing and no subscriptions happen without a
            // view model.
            if (e.NewValue == null)
                return;

            Update();

            ViewModel.PropertyChanged += viewModel_PropertyChanged;

            // Union drops duplicates, so an item that is in both lists gets only one set of
            // handlers here.
            ViewModel.CallColorRanges.Items.Union(ViewModel.RaiseColorRanges.Items)
                .ForEach(subscribeColorItem);

            // Items added to either list later are subscribed in the CollectionChanged handlers.
            ViewModel.CallColorRanges.Items.CollectionChanged += callColorRanges_CollectionChanged;
            ViewModel.RaiseColorRanges.Items.CollectionChanged += raiseColorRanges_CollectionChanged;
        }

        private void subscribeColorItem(ColorRangeViewModel item)
        {
            item.PropertyChanged += colorItem_PropertyChanged;
            item.Range.PropertyChanged += colorItemRange_PropertyChanged;
            item.ColorPicker.SelectedColorChanged += colorPicker_SelectedColorChanged;
        }

        private void Update()
        {
            // The current settings are turned into a model once per Update, and every cell record
            // receives that same snapshot.
            var raiseModel = ViewModel.GetModel();

            // Both collections are cleared so that repeated Updates replace the drawing instead of
            // stacking on it.
            Children.Clear();
            Cells.Clear();

            int oppoFoldCount = 0;
            int foldCount = 0;

            double oppoFoldSum = 0;
            double foldSum = 0;

            for (int a = 0; a < 13; a++)
                for (int b = 0; b < 13; b++)
                {
                    int foldPercent = FoldPercents[a][b];
                    int oppoFoldPercent = OppoFoldPercents[a][b];

                    // Zero cells stay out of the average. With the constructor's tables, 103 cells
                    // count toward foldCount and 139 toward oppoFoldCount, so neither divisor is
                    // zero.
                    if (foldPercent > 0)
                    {
                        // Weight lookup uses 13 * a + b, the same index as the cIndex built
                        // below as i * 13 + j.
                        foldSum += (double)foldPercent / PreflopDiagramHelper.GetCellWeight(13 * a + b);
                        foldCount++;
                    }

                    if (oppoFoldPercent > 0)
                    {
                        oppoFoldSum += (double)oppoFoldPercent / PreflopDiagramHelper.GetCellWeight(13 * a + b);
                        oppoFoldCount++;
                    }
                }

            double averageOppoFold = oppoFoldSum / oppoFoldCount;
            double averageFold = foldSum / foldCount;

            for (byte i = 0; i < 13; i++)
                for (byte j = 0; j < 13; j++)
                {
                    int foldN = FoldPercents[i][j];
                    int oppoFoldN = OppoFoldPercents[i][j];

                    // A count of n becomes the index list 0..n-1; for example, 3 gives [0, 1, 2].
                    var indexesFold = new List<int>();
                    var indexesOppoFold = new List<int>();

                    for (int n1 = 0; n1 < foldN; n1++)
                        indexesFold.Add(n1);

                    for (int n1 = 0; n1 < oppoFoldN; n1++)
                        indexesOppoFold.Add(n1);

                    // The lists are built first, but a cell whose counts are both zero gets no
                    // render record.
                    if (foldN <= 0 && oppoFoldN <= 0)
                        continue;

                    // The largest value is 12 * 13 + 12 = 168, so the index fits in a byte.
                    byte cIndex = (byte)((i * 13) + j);

                    // IsRaiseDiagram and IsDoubleDiagram are read only here. They register no
                    // change callback, so a new value is drawn at the next Update.
                    Cells.Add(new PreflopDiagramCellRenderData(
                        cIndex, indexesFold, indexesOppoFold,
                        averageOppoFold, averageFold, IsRaiseDiagram, default(NicknameRoom), IsDoubleDiagram,
                        DiagramSize, raiseModel));
                }

            // Dividing by 13d keeps any fractional cell edge.
            Children.Add(new PreflopDiagramDataRendered(Cells, DiagramSize.Edge / 13d,
                PreflopDiagramBrushCache, DiagramSize));

            // Added last so that it draws over the cells; IsHitTestVisible = false lets the mouse
            // pass through to them.
            Children.Add(new Rectangle
            {
                Fill = PreflopDiagramBrushProvider.GetForegroundBrush(DiagramSize.Id),
                IsHitTestVisible = false
            });
        }

        static ConfigPreflopDiagramPreviewView()
        {
            // Both flags default to true.
            IsDoubleDiagramProperty = DependencyProperty.Register(
               nameof(IsDoubleDiagram),
               typeof(bool),
               typeof(ConfigPreflopDiagramPreviewView),
               new PropertyMetadata(true));

            IsRaiseDiagramProperty = DependencyProperty.Register(
               nameof(IsRaiseDiagram),
               typeof(bool),
               typeof(ConfigPreflopDiagramPreviewView),
               new PropertyMetadata(true));

            PreflopDiagramBrushCache = new BrushCache();
        }

        /// <summary>
        /// Any property change on the view model rebuilds the whole preview, whatever the property
        /// was.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        private void callColorRanges_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            Update();

            // NewItems is null for removals and resets, so only added items get new handlers,
            // after the redraw.
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    subscribeColorItem(item.Cast<ColorRangeViewModel>());
                }
            }
        }

        private void raiseColorRanges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();

            if (e.NewItems != null)
                foreach (object item in e.NewItems)
                    subscribeColorItem(item.Cast<ColorRangeViewModel>());
        }

        /// <summary>
        /// Changes to a color item, to its range, or to its picker's selected color each trigger a
        /// full redraw.
        /// </summary>
        private void colorItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        private void colorItemRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        private void colorPicker_SelectedColorChanged(string color)
        {
            Update();
        }
    }
}
