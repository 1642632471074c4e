using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Makes the editor view model of a cell's or a page item's content from its model; more can
    /// be registered (Register). A model is given the view model registered for its own type, or
    /// else for the nearest of its base types.
    /// </summary>
    public static class EditorFactory
    {
        private static readonly Dictionary<Type, Func<object, UndoRedoManager, object, ViewModelBase>> factories =
            new Dictionary<Type, Func<object, UndoRedoManager, object, ViewModelBase>>();

        static EditorFactory()
        {
            Register<TextCellContent>((m, u, p) => new TextCellContentViewModel(m, u, p, true));
            Register<StatCellContent<Filter>>((m, u, p) => new FilterCellContentViewModel(m, u, p));
            Register<StatCellContent<ExpressionStat>>((m, u, p) => new ExpressionStatCellContentViewModel(m, u, p));
            Register<BadgeCellContent>((m, u, p) => new BadgeCellContentViewModel(m, true, p));
            Register<PostflopDiagramCellContent>((m, u, p) => new PostflopDiagramCellContentViewModel(m, p as StatsTableCellViewModel, u, true));
            Register<StacksizeCellContent>((m, u, p) => new StacksizeCellContentViewModel(m, u, p));
            Register<EffStacksizeCellContent>((m, u, p) => new EffStacksizeCellContentViewModel(m, u, p));
            Register<EffStacksizeVsHeroCellContent>((m, u, p) => new EffStacksizeVsHeroCellContentViewModel(m, u, p));
            Register<CashWinRateCellContent>((m, u, p) => new CashWinRateCellContentViewModel(m, u, p));
            Register<NicknameCellContent>((m, u, p) => new NicknameCellContentViewModel(m, u, p));
            Register<HandsCounterCellContent>((m, u, p) => new HandsCounterCellContentViewModel(m, p));
            Register<NotesIconCellContent>((m, u, p) => new NotesIconCellContentViewModel(m, p));
            Register<Popup>((m, u, p) => new PopupViewModel(m, p));
            Register<NotesContainer>((m, u, p) => new NotesContainerViewModel(m, p));
            Register<HandsContainer>((m, u, p) => new HandsContainerViewModel(m, u, p));
            Register<PreflopDiagramOptions>((m, u, p) => new PreflopDiagramViewModel(m, u, p));
        }

        /// <summary>
        /// Registering a model type again replaces its view model.
        /// </summary>
        public static void Register<TModel>(Func<TModel, UndoRedoManager, object, ViewModelBase> factory)
        {
            factories[typeof(TModel)] = (model, undoRedoManager, parent) => factory((TModel)model, undoRedoManager, parent);
        }

        /// <summary>
        /// Throws NotSupportedException for a model no view model is registered for.
        /// </summary>
        public static ViewModelBase GetViewModel<T>(T model, UndoRedoManager undoRedoManager, object parent)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            for (Type type = model.GetType(); type != null; type = type.BaseType)
            {
                Func<object, UndoRedoManager, object, ViewModelBase> factory;
                if (factories.TryGetValue(type, out factory))
                    return factory(model, undoRedoManager, parent);
            }

            throw new NotSupportedException($"The editor has no view model for {model.GetType().Name}");
        }
    }
}
