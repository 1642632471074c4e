/*
 * Builds one ActionInFilter fluently. Every property getter and method writes into the single
 * filter held in the field and returns the builder, so calls chain like Player.Raise.With(par,
 * value).PlayerId(id).Build(). Later settings overwrite earlier ones, and nothing is validated.
 */
using Common;
using ZenreVex.Poker;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
	public class ActionInFilterBuilder
	{
		private ActionInFilter action = new ActionInFilter();
		/// <summary>
		/// Reading this getter has a side effect: merely touching Villain or Player sets who acts,
		/// and whichever is read last wins.
		/// </summary>
		public ActionInFilterBuilder Villain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.IsPlayersAction = false;
				return this;
			}
		}
		public ActionInFilterBuilder Player
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.IsPlayersAction = true;
				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilterBuilder With(ActionParameters par, double value)
		{
			action.Pars.AddOrSet(par, value);
			return this;
		}

		public ActionInFilterBuilder Raise
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.Type = ActionTypes.Raise;
				return this;
			}
		}

		public ActionInFilterBuilder Call
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.Type = ActionTypes.Call;
				return this;
			}
		}

		public ActionInFilterBuilder Fold
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.Type = ActionTypes.Fold;
				return this;
			}
		}

		public ActionInFilterBuilder Bet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.Type = ActionTypes.Bet;
				return this;
			}
		}

		public ActionInFilterBuilder Check
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				action.Type = ActionTypes.Check;
				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilterBuilder PlayerId(int id)
		{
			action.PlayerId = id;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter Build()
		{
			// Returns the same instance the builder keeps changing, so calls made on the builder
			// after Build still change the returned filter.
			return action;
		}
	}
}
