using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// Builds a filter fluently. A new filter is written as a sentence of preflop actions, e.g.
	/// Create().VillainRaises.FirstNonFoldAction.FromBTN.PlayerFolds.FromBB: each action property
	/// appends an action to the first preflop action row, and each condition property
	/// (FirstNonFoldAction, From...) applies to the action appended last. A cloned filter (see
	/// Filter.Clone) can be renamed and reshaped before Build.
	/// </summary>
	public class StatBuilder
	{
		/// <summary>
		/// Action parameters that only the first raise or first non-fold action of a street can
		/// carry; they move to whichever action becomes first when the builder inserts one.
		/// </summary>
		private static readonly ActionParameters[] FirstActionParameters =
		{
			ActionParameters.IsFirstNonFoldActionOnStreet,
			ActionParameters.IsFirstRaiseOnStreet
		};

		/// <summary>
		/// Changed in place by every step. Build returns this same instance, so a cloned filter
		/// that was passed in gets reshaped directly.
		/// </summary>
		private readonly Filter _filter;

		public StatBuilder(Filter filter)
		{
			_filter = filter ?? throw new ArgumentNullException(nameof(filter));
		}

		/// <summary>
		/// Starts an empty filter with a single preflop action row.
		/// </summary>
		protected StatBuilder() : this(new Filter())
		{
		}

		public static StatBuilder Create()
		{
			return new StatBuilder();
		}

		public StatBuilder VillainRaises
		{
			get { return AddAction(ActionTypes.Raise, false); }
		}

		public StatBuilder PlayerFolds
		{
			get { return AddAction(ActionTypes.Fold, true); }
		}

		public StatBuilder PlayerCalls
		{
			get { return AddAction(ActionTypes.Call, true); }
		}

		public StatBuilder PlayerRaises
		{
			get { return AddAction(ActionTypes.Raise, true); }
		}

		/// <summary>
		/// The last action must be the first non-fold action on its street.
		/// </summary>
		public StatBuilder FirstNonFoldAction
		{
			get
			{
				// Assigning rather than adding means repeating the condition is harmless.
				LastAction.Pars[ActionParameters.IsFirstNonFoldActionOnStreet] = 1;
				return this;
			}
		}

		public StatBuilder FromBTN
		{
			get { return From(Positions.BTN); }
		}

		public StatBuilder FromSB
		{
			get { return From(Positions.SB); }
		}

		public StatBuilder FromBB
		{
			get { return From(Positions.BB); }
		}

		/// <summary>
		/// Renames the filter and sets whether the editor hides it.
		/// </summary>
		public StatBuilder To(string name, bool isHiddenInEditor)
		{
			_filter.Name = name;
			_filter.IsHiddenInEditor = isHiddenInEditor;
			return this;
		}

		public StatBuilder Change(Action<Filter> change)
		{
			change(_filter);
			return this;
		}

		/// <summary>
		/// Turns the player's first-in raise into a 3-bet: in every preflop row whose first player
		/// action is a raise, a villain raise is inserted before it and takes over the raise's
		/// first-action conditions. "Raised 1st" in the name becomes "Did 3Bet". Throws when no row
		/// has such a raise.
		/// </summary>
		public StatBuilder Raised1stTo3Bet()
		{
			int changedRows = 0;
			foreach (ActionRow row in PreflopRows)
			{
				// Only the first player action of each row is examined, and later player actions
				// in the row are left alone.
				int playerIndex = row.Actions.FindIndex(x => x.IsPlayersAction);
				if (playerIndex < 0 || row.Actions[playerIndex].Type != ActionTypes.Raise)
					continue;

				ActionInFilter villainRaise = new ActionInFilter(ActionTypes.Raise, false);
				// The first-action conditions move to the inserted raise because the player's
				// raise no longer comes first.
				MoveFirstActionParameters(row.Actions[playerIndex], villainRaise);
				// The player's raise shifts one place later, so [player raise] becomes [villain
				// raise, player raise].
				row.Actions.Insert(playerIndex, villainRaise);
				changedRows++;
			}

			if (changedRows == 0)
				throw new InvalidOperationException($"Filter {_filter.Name} has no player's first-in raise to turn into a 3bet");

			// The ?. keeps a null name null instead of throwing.
			_filter.Name = _filter.Name?.Replace("Raised 1st", "Did 3Bet");
			return this;
		}

		/// <summary>
		/// Turns the player's call of a raise into a call of a 3-bet: in every preflop row where the
		/// player's first action is a call after a villain raise, a player raise from the calling
		/// player's positions is inserted before that villain raise and takes over its first-action
		/// conditions. "Called Raise" in the name becomes "Called 3Bet". Throws when no row has
		/// such a call.
		/// </summary>
		public StatBuilder CallRaiseToCall3Bet()
		{
			int changedRows = 0;
			foreach (ActionRow row in PreflopRows)
			{
				int playerIndex = row.Actions.FindIndex(x => x.IsPlayersAction);
				if (playerIndex < 0 || row.Actions[playerIndex].Type != ActionTypes.Call)
					continue;

				// Searches backward from playerIndex, so this finds the villain raise nearest
				// before the call. The call itself is a player action and never matches.
				int villainRaiseIndex = row.Actions.FindLastIndex(playerIndex, x => !x.IsPlayersAction && x.Type == ActionTypes.Raise);
				if (villainRaiseIndex < 0)
					continue;

				ActionInFilter playerRaise = new ActionInFilter(ActionTypes.Raise, true)
				{
					Positions = row.Actions[playerIndex].Positions
				};
				MoveFirstActionParameters(row.Actions[villainRaiseIndex], playerRaise);
				// [villain raise, player call] becomes [player raise, villain raise, player call].
				row.Actions.Insert(villainRaiseIndex, playerRaise);
				changedRows++;
			}

			if (changedRows == 0)
				throw new InvalidOperationException($"Filter {_filter.Name} has no player's call of a raise to turn into a call of a 3bet");

			_filter.Name = _filter.Name?.Replace("Called Raise", "Called 3Bet");
			return this;
		}

		/// <summary>
		/// Gives the filter a new unique id when it has none and adds it to the loaded
		/// Repository&lt;Filter&gt;, when one is registered and does not hold it yet, so it can be
		/// found by id and name afterwards.
		/// </summary>
		public Filter Build()
		{
			// Zero means no id yet. An existing id is kept, so building twice keeps the same id.
			if (_filter.Id == 0)
				_filter.Id = IdHelper.GenerateUniqueId();

			Repository<Filter> repository = Workflow.Get<Repository<Filter>>();
			// The id lookup keeps a repeated Build from adding the filter twice. Without a
			// registered repository, the filter is still returned.
			if (repository != null && repository.GetById(_filter.Id) == null)
				repository.AddObject(_filter);

			return _filter;
		}

		private IEnumerable<ActionRow> PreflopRows
		{
			// Enumerated lazily over the live lists. The callers insert into each row's Actions,
			// never into ActionRows, so enumeration stays valid.
			get { return _filter.Streets.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.ActionRows); }
		}

		/// <summary>
		/// The first preflop action row, created with its street when the filter has none.
		/// </summary>
		private ActionRow Row
		{
			get
			{
				StreetFilterOptions preflop = _filter.Streets.FirstOrDefault(x => x.Street == Streets.Preflop);
				if (preflop == null)
				{
					preflop = new StreetFilterOptions { Street = Streets.Preflop };
					// Inserted at index 0 so preflop stays the first street. Reading Row therefore
					// creates the street even when the caller only wanted to look at the row.
					_filter.Streets.Insert(0, preflop);
				}

				if (preflop.ActionRows.Count == 0)
					preflop.ActionRows.Add(new ActionRow());

				return preflop.ActionRows[0];
			}
		}

		/// <summary>
		/// Throws when no action was appended yet, since a condition needs an action to apply to.
		/// </summary>
		private ActionInFilter LastAction
		{
			get
			{
				// Only the first preflop row counts, so actions in other rows are never treated as
				// the last action.
				ActionInFilter action = Row.Actions.LastOrDefault();
				if (action == null)
					throw new InvalidOperationException("Add an action before setting its conditions");
				return action;
			}
		}

		private StatBuilder AddAction(ActionTypes type, bool isPlayersAction)
		{
			Row.Actions.Add(new ActionInFilter(type, isPlayersAction));
			return this;
		}

		private StatBuilder From(Positions positions)
		{
			LastAction.Positions = positions;
			return this;
		}

		private static void MoveFirstActionParameters(ActionInFilter from, ActionInFilter to)
		{
			foreach (ActionParameters parameter in FirstActionParameters)
			{
				double value;
				// Parameters absent on the source are skipped, so the target keeps any value it
				// already had for them.
				if (!from.Pars.TryGetValue(parameter, out value))
					continue;

				from.Pars.Remove(parameter);
				// Overwrites any value the target already had, so exactly one action carries each
				// condition.
				to.Pars[parameter] = value;
			}
		}
	}
}
