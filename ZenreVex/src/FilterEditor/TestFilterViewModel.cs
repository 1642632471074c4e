using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Runs a filter against the stored hands, the last stored first, as statistics building
	/// checks it (FilterCheckProxy), and lists the hands where a player hit it. Each search goes on
	/// where the last one stopped.
	/// </summary>
	public class TestFilterViewModel : ObservableObject
	{
		/// <summary>
		/// Hands a search looks for before it stops.
		/// </summary>
		private const int HitsPerSearch = 50;

		private const int IdsPerQuery = 500;

		private readonly FilterCheckProxy filterCheck;
		private int lastHandId = int.MaxValue;
		private int checkedHandsCount;
		private bool isSearching;
		private bool hasMoreHands = true;
		private string message;

		public TestFilterViewModel(Filter filter)
		{
			Filter = filter ?? throw new ArgumentNullException(nameof(filter));
			FindMoreHandsCommand = new RelayCommand(async () => await FindMoreHandsAsync(), () => !IsSearching && HasMoreHands);
			try
			{
				filterCheck = new FilterCheckProxyConverter().Convert(filter);
			}
			catch (NotSupportedException ex)
			{
				// A filter setting conditions hands are not checked for finds nothing.
				Message = ex.Message;
				HasMoreHands = false;
			}
		}

		public Filter Filter { get; }

		public ObservableCollection<HandHitedTest> Hands { get; } = new ObservableCollection<HandHitedTest>();

		public ICommand FindMoreHandsCommand { get; }

		public int CheckedHandsCount
		{
			get { return checkedHandsCount; }
			private set
			{
				checkedHandsCount = value;
				RaisePropertyChanged(nameof(CheckedHandsCount));
			}
		}

		public bool IsSearching
		{
			get { return isSearching; }
			private set
			{
				isSearching = value;
				RaisePropertyChanged(nameof(IsSearching));
			}
		}

		/// <summary>
		/// False once every stored hand has been checked.
		/// </summary>
		public bool HasMoreHands
		{
			get { return hasMoreHands; }
			private set
			{
				hasMoreHands = value;
				RaisePropertyChanged(nameof(HasMoreHands));
			}
		}

		/// <summary>
		/// Why the search stopped short; null when nothing went wrong.
		/// </summary>
		public string Message
		{
			get { return message; }
			private set
			{
				message = value;
				RaisePropertyChanged(nameof(Message));
			}
		}

		/// <summary>
		/// Checks the stored hands after those already checked, off the calling thread, until
		/// HitsPerSearch more hit or none is left; the hits are added on the calling thread.
		/// </summary>
		public async Task FindMoreHandsAsync()
		{
			if (IsSearching || !HasMoreHands)
				return;

			IsSearching = true;
			try
			{
				var search = await Task.Run(() => FindHands(lastHandId));
				lastHandId = search.LastHandId;
				CheckedHandsCount += search.Checked;
				search.Hits.ForEach(Hands.Add);
				HasMoreHands = search.HasMore;
			}
			catch (Exception ex)
			{
				LogSessions.FilterEditor?.LogException("in TestFilterViewModel.FindMoreHandsAsync", ex);
				Message = ex.Message;
			}
			finally
			{
				IsSearching = false;
			}
		}

		private (List<HandHitedTest> Hits, int Checked, int LastHandId, bool HasMore) FindHands(int belowHandId)
		{
			var hits = new List<HandHitedTest>();
			int checkedCount = 0;
			while (true)
			{
				List<int> ids = "SELECT hand_id FROM hands WHERE hand_id < :lastId ORDER BY hand_id DESC LIMIT :count".ExecuteQuery(
					dr => dr.GetInt32(0),
					new NpgsqlParameter("lastId", NpgsqlDbType.Integer) { Value = belowHandId },
					new NpgsqlParameter("count", NpgsqlDbType.Integer) { Value = IdsPerQuery });
				if (ids.Count == 0)
					return (hits, checkedCount, belowHandId, false);

				// Hands that cannot be parsed are passed over with their ids.
				foreach (Hand hand in ids.ToHandsFromDatabase(true, true))
				{
					checkedCount++;
					PlayerInHand player = hand.Players.FirstOrDefault(x => filterCheck.Check(hand, x)?.HitCaseOpp.Case == true);
					if (player != null)
						hits.Add(new HandHitedTest(hand, player.Nickname));
					if (hits.Count == HitsPerSearch)
						return (hits, checkedCount, hand.IdInDatabase, true);
				}

				belowHandId = ids.Last();
			}
		}
	}
}
