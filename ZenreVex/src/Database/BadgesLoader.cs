/*
 * Builds the badge id list for one player and game type from nothing. It evaluates every badge
 * that has an expression value against the player's full game type data from PsdCache, and
 * BadgesCache passes it to its base as the loader.
 */
using System.Linq;

namespace ZenreVex.Database
{
	public class BadgesLoader : global::Common.IItemLoader<Poker.PlayerGameTypeId, System.Collections.Generic.List<int>>
	{
		static BadgesLoader()
		{
			PsdCache = global::Common.Workflow.Get<PsdCache>();
			BadgeRepository = global::Common.Workflow.Get<Common.Repository<Model.Badge>>();
		}

		#region Methods
		#region Public

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public System.Collections.Generic.List<int> LoadItem(Poker.PlayerGameTypeId player)
		{
			var gameTypeData = PsdCache.GetPsd(player.Player)?.GetGameTypeDataFull(player.GameTypeId);

			var loaded = new System.Collections.Generic.List<int>();

			// A player with no stats gets an empty list, not null.
			if (gameTypeData != null)
			{
				var badges = BadgeRepository.ListObjects.Where(x => x.StatisticalExpression?.Value != null);

				foreach (var badge in badges)
				{
					// An expression that throws just leaves its badge out, so the remaining badges
					// are still evaluated.
					try
					{
						var evaluated = ExpressionHelper.Evaluate(badge.StatisticalExpression, gameTypeData);

						if (evaluated is bool && (bool)evaluated)
						{
							loaded.Add(badge.Id);
						}
					}
					catch (System.Exception) { }
				}
			}

			return loaded;
		}
		#endregion Public
		#endregion Methods

		#region Fields
		#region Static

		static PsdCache PsdCache;
		static Common.Repository<Model.Badge> BadgeRepository;
		#endregion Static
		#endregion Fields
	}
}
