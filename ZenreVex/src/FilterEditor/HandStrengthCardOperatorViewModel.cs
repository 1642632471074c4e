/*
 * Exposes the hand-strength operator choice of a filter card to data binding. SetModel copies the
 * model's Operator into SelectedOperator, and GetModel writes it back into whichever model it is
 * given. AvailableOperators offers every HandStrengthOperators value as a choice. Each setter
 * raises a change notification by property name so bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor {
    public class HandStrengthCardOperatorViewModel : ViewModelBase<HandStrengthCardOperator>, ISelectable {
        private readonly UndoRedoManager undoRedo;
        private HandStrengthOperators _selectedOperator;
        private List<HandStrengthOperators> _availableOperators;
        private Boolean _isSelected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandStrengthCardOperatorViewModel(HandStrengthCardOperator model, UndoRedoManager undoRedo, object parent) : base(model, true, parent) {
            this.undoRedo = undoRedo;
            // Enum.GetValues returns all defined values sorted by their underlying numeric value,
            // so the list follows that order rather than necessarily the declaration order; the
            // list is built once per instance.
            AvailableOperators = new List<HandStrengthOperators>((HandStrengthOperators[])Enum.GetValues(typeof(HandStrengthOperators)));
        }

        #region Getter & Setter

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(HandStrengthCardOperator model) {
            SelectedOperator = model.Operator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HandStrengthCardOperator GetModel(HandStrengthCardOperator model) {
            // Only Operator is written, and the same instance that was passed in is changed and
            // returned, so the caller sees the update on its own object.
            model.Operator = SelectedOperator;
            return model;
        }

        public HandStrengthOperators SelectedOperator {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _selectedOperator;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _selectedOperator = value;
                // The notification fires on every assignment, even when the value is unchanged,
                // and the string must match the property name exactly for bindings to pick it up.
                RaisePropertyChanged("SelectedOperator");
            }
        }

        public List<HandStrengthOperators> AvailableOperators {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _availableOperators;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _availableOperators = value;
                RaisePropertyChanged("AvailableOperators");
            }
        }

        public Boolean IsSelected {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        #endregion
    }
}
