/*
 * Routes hand data from several sources to one per-table manager, keyed by the table's window
 * handle. The sources are dynamic message sequences, a party-specific hand path, live hands and
 * auto-imported hands. A single lock guards the table map, the set of game numbers already handled
 * and the party and Pacific bookkeeping. A new-hand event is published only when a game number is
 * not yet in that set. Most per-table work is queued onto background tasks, so the lock covers
 * only the bookkeeping. Moves of HUD elements are written into the shared delta config and saved
 * straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Database;
using ZenreVex.Common;
using ZenreVex.Hud.Entities;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud;

public class HudManager
{
	/// <summary>
	/// Keyed by table window handle; inside this class it is only read or changed while syncRoot is
	/// held.
	/// </summary>
	public Dictionary<nint, TableHudManager> TableHudManagers;

	/// <summary>
	/// Needed to findtable in e.g. party, because ofc their observed messages can't have hwnds/names.
	/// </summary>
	private readonly IFindTable findTable;

	/// <summary>
	/// Set once any dynamic message from Pacific side software arrives and not cleared here; after
	/// that, auto-imported Pacific hands skip the first branch of HandleHandAutoImported.
	/// </summary>
	private bool pacificDynamicMessagesSeen;

	/// <summary>
	/// Index of the last accepted party message; OnPartyPokerDynamicHandReceived drops anything
	/// lower.
	/// </summary>
	private int lastPartyMessageIndex;

	/// <summary>
	/// Single lock for TableHudManagers, processingHands and the two fields above.
	/// </summary>
	private readonly object syncRoot;

	private IRegHelper regHelper;

	private TablesPsdCache tablesPsdCache;

	/// <summary>
	/// I.e. hands being processed
	/// </summary>
	private readonly HashSet<long> processingHands;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public HudManager(IFindTable findTable)
	{
		this.findTable = findTable;
		syncRoot = new object();
		processingHands = new HashSet<long>();
		TableHudManagers = new Dictionary<nint, TableHudManager>();
		regHelper = Get<IRegHelper>();
		tablesPsdCache = Get<TablesPsdCache>();
		// Subscribed for the object's lifetime, so auto-import and HUD move events reach this
		// manager as soon as it is constructed.
		EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandleHandAutoImported);
		EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(OnStatPageItemMoved);
		EventAggregator.GetEvent<HudMenuMoved>().Subscribe(OnHudMenuMoved);
		EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(OnShowdownSeatViewMoved);
		EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(OnShowdownBoardViewMoved);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnDynamicMessagesReceived(DynamicMessagesSequence msg)
	{
		LogSessions.Hud.EnterMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");
		try
		{
			// Both checks throw inside the try, so the catch below logs them instead of passing
			// them to the caller.
			if (msg == null)
			{
				throw new ArgumentNullException("msg");
			}
			if (msg.TableHwnd == IntPtr.Zero)
			{
				throw new ArgumentException("msg.TableHwnd can't be zero");
			}
			lock (syncRoot)
			{
				LogSessions.Hud.LogMessage($"Entered lock HM.OnDynMsgRec #{msg.IndexOverall}");
				TableHudManager tableHudManager = GetOrCreateTableHudManager(msg.TableHwnd, msg.Room);
				if (msg.SideSoftware.IsPacific())
				{
					pacificDynamicMessagesSeen = true;
				}
				// The first path to see a game number publishes the new-hand event; later messages
				// for the same hand only reach the table manager.
				if (!processingHands.Contains(msg.GameNumber))
				{
					processingHands.Add(msg.GameNumber);
					EventAggregator.GetEvent<DynamicNewHandReceived>().Publish(new DynamicHandData(msg.GameNumber, msg.Room, msg.TableHwnd, msg.SideSoftware));
				}
				tableHudManager.Log.LogMessage($"Starting task in  HM.OnDynMsgRec #{msg.IndexOverall}");
				// The task is queued while the lock is held but runs after it is released, so
				// HandleDynamicMsg does not hold syncRoot.
				Task.Factory.StartNew(delegate
				{
					tableHudManager.Log.EnterThread($"{msg.SideSoftware.ToAbbr()}: {msg.IndexString}");
					tableHudManager.HandleDynamicMsg(msg);
					tableHudManager.Log.LeaveThread($"{msg.SideSoftware.ToAbbr()}: {msg.IndexString}");
				});
			}
		}
		catch (Exception exception)
		{
			LogSessions.Hud.LogException($"in {"HudManager"}.OnDynamicMessagesReceived, {msg}\n\n{msg?.FirstMessage?.OriginalMessage}", exception);
		}
		LogSessions.Hud.LeaveMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnPartyPokerDynamicHandReceived(Hand hand, int msgIndex)
	{
		LogSessions.Hud.EnterMethod($"OnPPDynHandRec #{msgIndex}");
		try
		{
			lock (syncRoot)
			{
				LogSessions.Hud.LogMessage($"Entered lock in OnPPDynHandRec  #{msgIndex}");
				// Example: after index 7 was accepted, index 5 returns here while 7 or 8 passes.
				// Equal indexes are not dropped.
				if (msgIndex < lastPartyMessageIndex)
				{
					LogSessions.Hud.LeaveMethod("OnPPDynHandRec");
					return;
				}
				TableHudManager tableHudManager = GetOrCreateTableHudManager(hand.TableHwnd, hand.Room);
				if (!processingHands.Contains(hand.GameNumber))
				{
					EventAggregator.GetEvent<DynamicNewHandReceived>().Publish(new DynamicHandData(hand.GameNumber, hand.Room, hand.TableHwnd, SideSoftware.PartyCaption));
					processingHands.Add(hand.GameNumber);
				}
				tableHudManager.Log.LogMessage($"Starting task in OnPPDynHandRec msg#{hand.DynamicMessage?.IndexOverall}");
				Task.Factory.StartNew(delegate
				{
					tableHudManager.HandleDynamicHand(hand);
				});
				// Recorded only after the task is queued, so an index is stored only for a message
				// that was passed on.
				lastPartyMessageIndex = msgIndex;
			}
		}
		finally
		{
			LogSessions.Hud.LeaveMethod("OnPPDynHandRec");
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnLiveHandReceived(Hand hand)
	{
		// Validation happens before logging and outside any try, so these exceptions go straight
		// to the caller.
		if (hand == null)
		{
			throw new ArgumentNullException("hand");
		}
		if (hand.TableHwnd == IntPtr.Zero)
		{
			throw new InvalidOperationException("TableHwnd should be known until HUD initiation.");
		}
		LogSessions.Hud.EnterMethod("OnLiveHandReceived");
		try
		{
			lock (syncRoot)
			{
				LogSessions.Hud.LogMessage("Entered lock in OnLiveHandReceived");
				TableHudManager tableHudManager = GetOrCreateTableHudManager(hand.TableHwnd, hand.Room);
				if (!processingHands.Contains(hand.GameNumber))
				{
					EventAggregator.GetEvent<DynamicNewHandReceived>().Publish(new DynamicHandData(hand.GameNumber, hand.Room, hand.TableHwnd, hand.SideSoftware));
					processingHands.Add(hand.GameNumber);
				}
				// Unlike the other paths, the table manager handles the hand synchronously while
				// the lock is held.
				tableHudManager.HandleDynamicHand(hand);
			}
		}
		finally
		{
			LogSessions.Hud.LeaveMethod("OnLiveHandReceived");
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void HandleHandAutoImported(Hand hand)
	{
		// Auto-imported hands are ignored entirely unless the auto-import worker is running.
		if (!AutoImportWorker.IsStarted)
		{
			return;
		}
		LogSessions.Hud.EnterMethod("HM.OnHandAI");
		try
		{
			lock (syncRoot)
			{
				LogSessions.Hud.LogMessage($"Enter lock in HM.OnHandAI #{hand.GameNumber}");
				// Only hands not yet handled, with a hero, not zoom, and not Pacific once Pacific
				// dynamic messages have been seen, start HUD work here.
				if (!processingHands.Contains(hand.GameNumber) && hand.HasHero && !hand.IsZoom && (hand.Room != Rooms.Pacific || !pacificDynamicMessagesSeen))
				{
					// A handle already on the hand wins; otherwise the table is looked up from the
					// hand itself.
					nint tableHwnd = ((hand.TableHwnd == IntPtr.Zero) ? findTable.FindTable(hand) : hand.TableHwnd);
					if (tableHwnd != IntPtr.Zero)
					{
						hand.TableHwnd = tableHwnd;
						TableHudManager tableHudManager = GetOrCreateTableHudManager(tableHwnd, hand.Room);
						tableHudManager.Log.LogMessage($"Starting task in OnHandAI hand#{hand.GameNumber}");
						Task.Factory.StartNew(delegate
						{
							tableHudManager.OnHandAutoImported(hand);
						});
					}
					else
					{
						LogSessions.Hud.LogErrorUnqiue($"Can't find descriptor for table \"{hand.TableName}\"", null, Level.Warning);
					}
					// Added even when no table was found, so a later import of the same game falls
					// to the showdown branch instead of retrying.
					processingHands.Add(hand.GameNumber);
				}
				else if (!hand.IsZoom && hand.Players.Any((PlayerInHand x) => !x.IsHero && x.IsCardsKnown) && hand.HasHero)
				{
					// This branch also covers zoom-free Pacific hands excluded above. It needs an
					// opponent with known cards and only updates an existing table manager, never
					// creating one.
					LogSessions.Hud.LogMessage($"Showing known pocket cards in HUD for processed hand #{hand.GameNumber} on table {hand.TableName}");
					nint num = ((hand.TableHwnd == IntPtr.Zero) ? findTable.FindTable(hand) : hand.TableHwnd);
					if (num != IntPtr.Zero)
					{
						hand.TableHwnd = num;
						TableHudManager tableHudManager = TableHudManagers.GetValue(num);
						if (tableHudManager != null)
						{
							// FromHand may return null, in which case nothing is dispatched.
							ShowdownHudInfo info = ShowdownHudInfo.FromHand(hand);
							if (info != null)
							{
								DispatcherHelper.InvokeIfNotSTA(delegate
								{
									tableHudManager.HandleNewShowdownInfo(info);
								}, DispatcherPriority.Normal);
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			LogSessions.Hud.LogExceptionUnique("in HudManager." + "OnHandAutoImported", ex, null, Level.Warning);
		}
		LogSessions.Hud.LeaveMethod("HM.OnHandAI");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private TableHudManager GetOrCreateTableHudManager(nint tableHwnd, Rooms room)
	{
		// Callers already hold syncRoot; Monitor locks are reentrant, so taking it again here is
		// allowed.
		lock (syncRoot)
		{
			if (!TableHudManagers.TryGetValue(tableHwnd, out var value))
			{
				TableHudManagers.Add(tableHwnd, value = new TableHudManager(tableHwnd, room, false));
			}
			return value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnTableClosed(nint tableHwnd)
	{
		LogSessions.Hud.EnterMethod("HudManager.OnTableClosed");
		lock (syncRoot)
		{
			TableHudManager tableHudManager = TableHudManagers.GetValue(tableHwnd);
			if (tableHudManager != null)
			{
				// Disposal runs in the background, but the entry is removed at once, so a new
				// message for the same handle creates a fresh manager.
				Task.Run(delegate
				{
					tableHudManager.Dispose();
				});
				TableHudManagers.Remove(tableHwnd);
			}
			// The cache is told about the close whether or not a manager existed for the handle.
			tablesPsdCache.HandleTableClosed(tableHwnd);
		}
		LogSessions.Hud.LeaveMethod("HudManager.OnTableClosed");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnStatPageItemMoved(StatPageItemMovedInHudEventArgs a)
	{
		// Every move handler shifts the stored offset by the event's delta and saves the config
		// immediately, once per move.
		ConfigHudDeltas.I.ShiftDelta(a.StatPageItemViewLogical.HudDeltaParams, a.Delta);
		ConfigHudDeltas.I.Save();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnHudMenuMoved(HudMenuMovedEventArgs a)
	{
		ConfigHudDeltas.I.ShiftDelta(a.HudMenuLogical.HudDeltaParams, a.Delta);
		ConfigHudDeltas.I.Save();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnShowdownSeatViewMoved(ShowdownSeatViewMovedEventArgs a)
	{
		ConfigHudDeltas.I.ShiftDelta(a.ViewLogical.HudDeltaParams, a.Delta);
		ConfigHudDeltas.I.Save();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnShowdownBoardViewMoved(ShowdownBoardViewMovedEventArgs a)
	{
		ConfigHudDeltas.I.ShiftDelta(a.ViewLogical.HudDeltaParams, a.Delta);
		ConfigHudDeltas.I.Save();
	}
}
