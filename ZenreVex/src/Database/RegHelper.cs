/*
 * Decides whether a player counts as a regular for a game type and remembers the answer per player
 * and game type. The checks run in order: the cached answer, the hero name, the player's color
 * marker, and then the player's base stats judged by the game type's fish/reg rule. All cache
 * access goes through one lock object. A change to the game type configuration clears the whole
 * cache, and RemoveFromCache drops a single player.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	public class RegHelper : IRegHelper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RegHelper(PlayersBaseStatsRepository playersBaseStatsRepository)
		{
			PlayersBaseStatsRepository = playersBaseStatsRepository;
			_cache = new System.Collections.Generic.Dictionary<(Poker.NicknameRoom, Model.GameTypeOption), bool>();
			_lockObject = new object();

			global::Common.Workflow.EventAggregator.GetEvent<global::Common.CompositeEvents.SingletonChanged<Model.ConfigGameTypes>>().Subscribe(OnConfigGameTypeChanged);
		}

		#region Methods
		#region Public

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsReg(string nickname, Poker.Rooms room, Model.GameTypeOption gameTypeOption)
		{
			lock (_lockObject)
			{
				var playerId = (nickname.ToNicknameRoom(room), gameTypeOption);
			
				// The answer depends on the game type's rule, so it is cached per game type.
				if (_cache.TryGetValue(playerId, out bool isReg))
				{
					return isReg;
				}
				else if (Config.ConfigRooms.I.GetHeroname(room) == nickname || Config.ConfigHeronames.I.GetHeroname(room) == nickname)
				{
					return true;
				}
				else
				{
					// A color marker set for the player takes precedence over the stats rule.
					var color = ColorMarkersProvider.GetMarkerSetByUser(nickname.ToNicknameRoom(room));
					if (color != null)
					{
						isReg = color.IsReg;
					}
					else
					{
						// Blocks until the player stats have loaded; the lock is held during the
						// wait, so other IsReg and cache calls wait as well.
						PlayersBaseStatsRepository.WaitLoadingPlayers();

						var item = PlayersBaseStatsRepository.Get(nickname, room);

						if (item != null)
						{
							isReg = gameTypeOption.FishRegOption.IsReg(item);
						}
						else
						{
							// A player with no stats is cached as not a regular.
							isReg = false;
						}
					}

					_cache.Add(playerId, isReg);

					return isReg;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RemoveFromCache(Poker.NicknameRoom player)
		{
			lock (_lockObject) 
			{
				// The key pairs the player with each game type option, so this removes the
				// player's answers for every game type.
				_cache.RemoveAll(x => x.Key.Item1.Equals(player));
			}
		}
		#endregion Public
		#endregion Methods

		#region Properties
		#region Private

		/// <summary>
		/// Resolved on first use and then kept.
		/// </summary>
		IColorMarkersProvider ColorMarkersProvider
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => colorMarkersProvider ?? (colorMarkersProvider = global::Common.Workflow.Get<IColorMarkersProvider>());
		}
		#endregion Private
		#endregion Properties

		#region Fields
		#region Private
		IColorMarkersProvider colorMarkersProvider;
		PlayersBaseStatsRepository PlayersBaseStatsRepository;
		#endregion Private

		#region Public
		public System.Collections.Generic.Dictionary<(Poker.NicknameRoom, Model.GameTypeOption), bool> _cache;
		public object _lockObject;
		#endregion Public
		#endregion Fields

		#region Events
		#region Handlers
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)
		]
		void OnConfigGameTypeChanged(Model.ConfigGameTypes x)
		{
			lock (_lockObject)
			{
				// The configured game types carry the fish/reg rules, so every cached answer is
				// dropped.
				_cache.Clear();
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnColorMarkerUpdated(Model.PlayerColorMarker playerColorMarker)
		{
			RemoveFromCache(playerColorMarker.Player);
		}
		#endregion Handlers
		#endregion Events
	}
}
