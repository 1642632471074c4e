/*
 * View model for a preflop diagram's options: the inherited filter plus a size id and its edge
 * length, with commands that step through PreflopDiagramAllowedSizes. SetModel loads the size
 * before the base loads the filter, and GetModel writes SizeId before the base writes the filter
 * id. Edge is never saved; it is rebuilt from the size table. Every size change path, SetSize and
 * both commands, also records the new id in ConfigPreflopDiagram's LastCreatedDiagramSizeId.
 */
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewModel : FilterContainerViewModel<PreflopDiagramOptions>
    {
        private readonly UndoRedoManager undoRedoManager;
        private int sizeId;
        private double edge;
        private ICommand incrementSizeCommand;
        private ICommand decrementSizeCommand;

        public PreflopDiagramViewModel(PreflopDiagramOptions model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, undoRedoManager, parent)
        {
            this.undoRedoManager = undoRedoManager;
            IncrementSizeCommand = new RelayCommand(IncrementSizeExecute);
            DecrementSizeCommand = new RelayCommand(DecrementSizeExecute);
        }

        public override PreflopDiagramOptions GetModel(PreflopDiagramOptions model)
        {
            model.SizeId = SizeId;
            return base.GetModel(model);
        }

        public override void SetModel(PreflopDiagramOptions model)
        {
            SizeId = model.SizeId;
            Edge = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(model.SizeId).Edge;
            base.SetModel(model);
        }

        public int SizeId
        {
            get { return sizeId; }
            set
            {
                sizeId = value;
                RaisePropertyChanged("SizeId");
            }
        }

        public double Edge
        {
            get { return edge; }
            set
            {
                edge = value;
                RaisePropertyChanged("Edge");
            }
        }

        public ICommand IncrementSizeCommand
        {
            get { return incrementSizeCommand; }
            set { incrementSizeCommand = value; }
        }

        public ICommand DecrementSizeCommand

        {
            get { return decrementSizeCommand; }
            set { decrementSizeCommand = value; }
        }

        public void SetSize(PreflopDiagramSize size)
        {
            SizeId = size.Id;
            Edge = size.Edge;
            ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
        }

        /// <summary>
        /// Takes the first entry in Sizes whose edge exceeds the current one. With sizes in
        /// ascending edge order, for example edges 80, 120 and 160 with a current edge of 120, it
        /// moves to 160. At the largest size nothing matches, so nothing changes.
        /// </summary>
        public void IncrementSizeExecute()
        {
            foreach (var size in PreflopDiagramAllowedSizes.Sizes)
            {
                if (size.Edge <= Edge)
                    continue;
                SizeId = size.Id;
                Edge = size.Edge;
                ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
                break;
            }
        }

        /// <summary>
        /// Scans Sizes from the end for the first edge below the current one, so with ascending
        /// order an edge of 160 steps down to 120. At the smallest size the loop ends with no
        /// change.
        /// </summary>
        public void DecrementSizeExecute()
        {
            for (var i = PreflopDiagramAllowedSizes.Sizes.Count - 1; i >= 0; i--)
            {
                var size = PreflopDiagramAllowedSizes.Sizes[i];
                if (size.Edge < Edge)
                {
                    SizeId = size.Id;
                    Edge = size.Edge;
                    ConfigPreflopDiagram.I.LastCreatedDiagramSizeId = size.Id;
                    return;
                }
            }
        }
    }
}
