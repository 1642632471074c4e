/*
 * Keeps, for each player and game type, the ids of the badges whose statistical expression
 * currently evaluates to true. A BadgesLoader builds an entry from scratch; after that, PsdChanged
 * events patch only the badges whose filters changed, and an activated or deactivated event is
 * published for each id added or removed. Creating, saving or deleting any badge clears the whole
 * cache, because the expressions behind every list have changed. The repository and both outgoing
 * events are resolved once per type in the static constructor and shared by all instances.
 */
using System.Linq;

namespace ZenreVex.Database
{
	public class BadgesCache : global::Common.KeyValueCache<Poker.PlayerGameTypeId, System.Collections.Generic.List<int>>
	{
		static BadgesCache()
		{
			BadgeRepository = global::Common.Workflow.Get<Common.Repository<Model.Badge>>();

			BadgeActivated = global::Common.Workflow.EventAggregator.GetEvent<PlayerBadgeActivated>();
			BadgeDeactivated = global::Common.Workflow.EventAggregator.GetEvent<PlayerBadgeDeactivated>();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BadgesCache() : base(new BadgesLoader())
		{
			var eventAggregator = global::Common.Workflow.EventAggregator;
			// Badge definitions decide every cached list, so the create, save and delete handlers
			// drop all entries instead of patching them.
			eventAggregator.GetEvent<Common.MultiEntityCreated<Model.Badge>>().Subscribe(OnBadgeAdded);
			eventAggregator.GetEvent<Common.MultiEntitySaved<Model.Badge>>().Subscribe(OnBadgeUpdated);
			eventAggregator.GetEvent<Common.MultiEntityDeleted<Model.Badge>>().Subscribe(OnBadgeDeleted);
			eventAggregator.GetEvent<DataView.PsdChanged>().Subscribe(OnPsdChanged);
		}

		#region Methods
		#region Public

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsBadgeActive(int badgeId, Poker.NicknameRoom player, int gameTypeId)
		{
			// GetItem can give null; the null-conditional and the == true turn that into false, so
			// a missing entry reads as an inactive badge.
			return GetItem(
				new Poker.PlayerGameTypeId
				{
					Player = player,
					GameTypeId = gameTypeId
				}
)?.Contains(badgeId) == true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OnPsdChanged(DataView.PsdChangedEventArgs e)
		{
			UpdateActiveBadges(e.Player, e.ChangedFiltersIds, e.GameTypeOption, e.Psd.GetGameTypeDataFull(e.GameTypeOption.Id));
		}

		/// <summary>Обновить бэджи игрока, исходя из последнего обновления фильтров игрока</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UpdateActiveBadges(Poker.NicknameRoom player, System.Collections.Generic.List<int> changedFiltersIds, Model.GameTypeOption gameTypeOption, DataModel.GameTypeStatData gameTypeStatData)
		{
			if (gameTypeStatData == null)
			{
				return false;
			}

			bool hasChanges = false;

			// Holding the CachedItems lock stops two updates from changing the same lists at once
			// while ids are added and removed in place.
			lock (CachedItems)
			{
				// Only entries already cached for this player and game type are patched; an
				// uncached entry is left for the loader to build later.
				foreach (var kv in CachedItems.Where(kv =>
				{
					var key = kv.Key;
					return key.Player.Equals(player) && kv.Key.GameTypeId == gameTypeOption.Id;
				}))
				{
					// Only badges whose expression reads at least one changed filter are
					// re-evaluated: with filters {3, 7} and changed {7} the badge is checked, and
					// with filters {3} and changed {5} it is skipped.
					foreach (Model.Badge badge in BadgeRepository.ListObjects.Where(x => x.StatisticalExpression != null && x.StatisticalExpression.FiltersIds.Any(changedFiltersIds.Contains)))
					{
						var result = ExpressionHelper.TryEvaluate(badge.StatisticalExpression, gameTypeStatData);

						// Anything other than a boxed true, including false, null or a non-bool
						// result, counts as not met and removes the badge if it was active.
						if (result is bool && (bool)result)
						{
							if (!kv.Value.Contains(badge.Id))
							{
								hasChanges = true;
								kv.Value.Add(badge.Id);

								BadgeActivated.Publish(new PlayersBadgeEventArgs(player, badge.Id, gameTypeOption));
							}
						}
						else
						{
							if (kv.Value.Contains(badge.Id))
							{
								hasChanges = true;
								kv.Value.Remove(badge.Id);

								BadgeDeactivated.Publish(new PlayersBadgeEventArgs(player, badge.Id, gameTypeOption));
							}
						}
					}
				}

				return hasChanges;
			}
		}
		#endregion Public
		#endregion Methods

		#region Fields
		#region Static

		static Common.Repository<Model.Badge> BadgeRepository;

		static PlayerBadgeActivated BadgeActivated;
		static PlayerBadgeDeactivated BadgeDeactivated;
		#endregion Static
		#endregion Fields

		#region Events
		#region Handlers

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnBadgeAdded(Model.Badge x)
		{
			Clear();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnBadgeUpdated(Model.Badge x)
		{
			Clear();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnBadgeDeleted(Model.Badge x)
		{
			Clear();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnPsdLoaded(object x)
		{
			Clear();
		}
		#endregion Handlers
		#endregion Events
	}
}
