/*
 * Binds a list of GameTypeOption models to view models. Each item is wrapped with this list as its
 * parent, and new items come from ConfigGameTypes.I.NewGameTypeOptionUniqueId.
 */
using Common;
using Common.Helpers;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Config
{
	public class GameTypesListViewModel : ListViewModel<GameTypeOption, GameTypeOptionViewModel>
	{
		public GameTypesListViewModel(System.Collections.Generic.List<GameTypeOption> model, UndoRedoManager undoRedoManager = null) : base(model, undoRedoManager)
		{
		}

		public override GameTypeOptionViewModel CreateViewModelInstance(GameTypeOption model)
		{
		    return new GameTypeOptionViewModel(model, true, this);
		}

		public override GameTypeOption CreateNewItemModel()
		{
			return ConfigGameTypes.I.NewGameTypeOptionUniqueId();
		}
	}
}
