/*
 * Turns a raw table message into a dynamic Hand, or returns null. OnReceived holds a lock for the
 * whole parse, reads a hex window handle from the HANDLE= line, and strips the next line plus
 * optional SITOUT and #Game lines before parsing the rest. The result is kept only when some
 * player posted the big blind first and some player posted the small blind first. Seats flagged as
 * sitting out are then marked or dropped. Game numbers are remembered in an expiring set so that
 * the first message of each game is flagged as the startup hand. Any exception is logged and
 * yields null.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using System.Globalization;
using System.Linq;

namespace ZenreVex.Hud
{
    public class DynamicHandHelperPartyCaption : IDynamicHandHelper
    {
        private readonly IHeronameProvider heronameProvider;
        /// <summary>
        /// Once a game number expires, a repeat of it counts as a new startup hand again.
        /// </summary>
        private ExpirableHashSet<long> seenGameNumbers;
        private IRegHelper regHelper;

        /// <summary>
        /// A game number counts as seen for an hour, far longer than a hand lasts.
        /// </summary>
        public DynamicHandHelperPartyCaption(IHeronameProvider heronameProvider, IRegHelper regHelper)
        {
            this.heronameProvider = heronameProvider;
            this.regHelper = regHelper;
            seenGameNumbers = new ExpirableHashSet<long>(System.TimeSpan.FromHours(1));
        }

        public Hand OnReceived(string msg)
        {
            lock (locker)
            {
                try
                {
                    LogSessions.Hud.LogString("PP Dynamic", msg);

                    if (msg.Contains("Dealt to "))
                    {
                        // The handle is hex text; a missing or malformed value throws, and the
                        // catch below turns that into a null result.
                        var tableHwnd = new System.IntPtr(long.Parse(msg.BetweenFirstAndNext("HANDLE=", "\r\n"), NumberStyles.HexNumber));
                        // The prefixes are stripped strictly in this order, so SITOUT is
                        // recognised only straight after this line, and #Game only after SITOUT or
                        // in its place.
                        msg = msg.FromFirstToEnd("\r\n"); //skip second line

                        string sittingOutInfo = null;
                        if (msg.StartsWith("SITOUT"))
                        {
                            sittingOutInfo = msg.BetweenFirstAndNext("SITOUT=", "\r\n");
                            msg = msg.FromFirstToEnd("\r\n"); //skip sitting out line
                        }

                        if (msg.StartsWith("#Game"))
                            msg = msg.FromFirstToEnd("\r\n"); //skip "#Game No. 2191606" line

                        var handHistoryLocal = Hand.FromPartyPokerDynamicHhOrCatch(msg, regHelper, tableHwnd);
                        if (handHistoryLocal != null && handHistoryLocal.Players.Any(x => x.PostedBigBlindFirst) && handHistoryLocal.Players.Any(x => x.PostedSmallBlindFirst))
                        {
                            handHistoryLocal.IsDynamic = true;
                            handHistoryLocal.TableHwnd = tableHwnd;
                            // A hand with no actions on any street yet is reported as being in its
                            // initial state.
                            handHistoryLocal.IsInInitialState = !handHistoryLocal.GetAllActions().Any();

                            if (handHistoryLocal.Heroname == null)
                                handHistoryLocal.Heroname = heronameProvider.GetHeroname();
                            if (sittingOutInfo != null)
                            {
                                // The SITOUT value is a hex mask read per seat index: index i is
                                // tested with GetBits(1, i) and refers to seat i + 1, so index 0
                                // is seat 1.
                                var sittedOutFlags = int.Parse(sittingOutInfo, NumberStyles.HexNumber);
                                for (int i = 0; i < handHistoryLocal.TableSize; i++)
                                {
                                    if (sittedOutFlags.GetBits(1, i) > 0)
                                    {
                                        // In tournaments a flagged player stays in the hand and is
                                        // only marked; in other games a flagged player is removed
                                        // unless they already acted on some street.
                                        if (handHistoryLocal.IsTourney)
                                        {
                                            var player = handHistoryLocal.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
                                            if (player != null)
                                                player.IsSittingOut = true;
                                        }
                                        else
                                        {
                                            var player2 = handHistoryLocal.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
                                            if (player2 != null && !handHistoryLocal.StreetDatas.Any(x => x.Actions.Any(y => y.Nickname == player2.Nickname)))
                                                handHistoryLocal.Players.Remove(player2);
                                        }
                                    }
                                }
                            }
                            handHistoryLocal.SideSoftware = SideSoftware.PartyCaption;
                            // Only the first message for a game number within the expiry window
                            // gets IsStartupDynamicHand; later messages for the same game leave it
                            // unset.
                            if (!seenGameNumbers.Contains(handHistoryLocal.GameNumber))
                            {
                                handHistoryLocal.IsStartupDynamicHand = true;
                                seenGameNumbers.AddExpirable(handHistoryLocal.GameNumber);
                            }
                            return handHistoryLocal;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // The failing message is logged with the exception, and control falls through
                    // to return null.
                    LogSessions.Hud.LogExceptionUnique("in HandBuilderPartyCaption.OnmsgReceived\n" + msg, ex, level: Level.Error);
                }
                return null;
            }
        }
        /// <summary>
        /// Serialises OnReceived calls so the check-then-add on seenGameNumbers cannot interleave
        /// between threads.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Not locked and not wrapped in a catch: an exception from GetStrokes, or an empty result,
        /// reaches the caller.
        /// </summary>
        public string GetHandDynamicId(string msg) =>
            msg.GetStrokes()[0];
    }
}
