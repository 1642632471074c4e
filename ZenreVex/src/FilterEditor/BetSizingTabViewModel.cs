/*
 * Holds the bet-sizing tab of a filter: SetModel wraps the filter's BetSizingOptions in a
 * Config.BetSizingListViewModel, and GetModel replaces the filter's list with the one that view
 * model produces. IsDefault tracks whether the list is empty and is recomputed on every change to
 * its items.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using System.Collections.Specialized;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.FilterEditor
{
    public class BetSizingTabViewModel: ViewModelBase<Filter>, IUndoRedoScope, ISelectable
    {
        /// <summary>
        /// Starts with an empty handler so it can be invoked without subscribers or a null check.
        /// </summary>
        public event Action<BetSizingTabViewModel> Selected = delegate { };

        private UndoRedoManager undoRedoManager;
        public UndoRedoManager UndoRedoManager
        {
            get { return undoRedoManager; }
            set { undoRedoManager = value; }
        }

        public BetSizingTabViewModel(Filter model, UndoRedoManager undoRedoManager) : base(model, false)
        {
            // Assigned before SetModel because SetModel hands UndoRedoManager to the new list view
            // model.
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public override void SetModel(Filter model)
        {
            BetSizingOptions = new Config.BetSizingListViewModel(model.BetSizing.BetSizingOptions, UndoRedoManager);
            // Must follow the BetSizingOptions assignment, since it reads its Items; the
            // subscription below is on the newly created list only.
            ReevaluateIsDefaultState();
            BetSizingOptions.Items.CollectionChanged += Items_CollectionChanged;
        }

        public override Filter GetModel(Filter model)
        {
            List<BetSizingOption> convertedOptions = BetSizingOptions.GetModel();
            model.BetSizing.BetSizingOptions = convertedOptions;

            return model;
        }

        private ListViewModel<BetSizingOption, BetSizingOptionViewModel> betSizingOptions;
        public ListViewModel<BetSizingOption, BetSizingOptionViewModel> BetSizingOptions
        {
            get
            {
                return betSizingOptions;
            }

            set
            {
                betSizingOptions = value;
                RaisePropertyChanged("BetSizingOptions");
            }
        }

        private bool isDefault;
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }

            set
            {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                bool changed = isSelected != value;
                isSelected = value;
                // Fires only on a false-to-true change, before PropertyChanged; deselecting or
                // setting true twice raises nothing.
                if (changed && value)
                    Selected(this);

                RaisePropertyChanged("IsSelected");
            }
        }

        private void ReevaluateIsDefaultState()
        {
            // E.g. removing the last option gives Count 0 and IsDefault true; adding one sets it
            // false. It is written only when the value changes.
            bool newIsDefault = BetSizingOptions.Items.Count == 0;

            if (!IsDefault == newIsDefault)
                IsDefault = newIsDefault;
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ReevaluateIsDefaultState();
        }
    }
}
