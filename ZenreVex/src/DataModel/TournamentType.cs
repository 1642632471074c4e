/*
 * Value type that describes a tournament kind by room, format flags, table size, buy-in, rake and
 * currency. It is built from a TournamentInfo, rendered as a display label and ordered for
 * sorting. FromTournamentInfo stores the buy-in net of rake, and ToString shows that net amount
 * next to the rake. CompareTo compares the game flags first, then table size, the money fields,
 * currency, room and name, so kinds with the same flags group together when sorted.
 */
namespace ZenreVex.DataModel
{
    using System;
    using Common;
    using global::Common;
    using DataView;
    using Poker;

    public struct TournamentType : IComparable<TournamentType>, IHasCurrency
    {
        public Rooms Room;

        public bool IsMTT;

        public int TableSize;

        public double? BuyIn;

        public double? Rake;

        private Currencies currency;

        public bool HasBounty;

        public bool IsDoubleOrNothing;

        public bool IsOmaha;

        public bool IsLimit;

        public string UniqueTournamentName;

        public Currencies Currency
        {
            get
            {
                return this.currency;
            }

            set
            {
                this.currency = value;
            }
        }

        /// <summary>
        /// Set whenever the room is PartyPoker and the table has three seats; no other field is
        /// checked.
        /// </summary>
        public bool IsSpinNGo => this.Room == Rooms.PartyPoker && this.TableSize == 3;

        public static TournamentType FromTournamentInfo(TournamentInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // BuyIn is stored net of rake, e.g. 11 with rake 1 gives 10, so the label reads 10+1;
            // a missing IsMtt counts as not MTT.
            return new TournamentType
            {
                Room = info.Room,
                IsMTT = info.IsMtt ?? false,
                BuyIn = info.BuyIn - info.Rake,
                Rake = info.Rake,
                Currency = info.Currency,
                IsDoubleOrNothing = info.IsDoubleOrNothing,
                HasBounty = info.HasBounty,
                IsLimit = info.IsLimit,
                IsOmaha = info.IsOmaha,
                TableSize = info.TableSize,
                UniqueTournamentName = info.UniqueTournamentName
            };
        }

        public override string ToString()
        {
            string name;

            if (!this.BuyIn.HasValue)
            {
                // Without a buy-in, the label starts with the unknown-buy-in text and the rake is
                // not shown.
                name = Properties.Poker.UnknownBuyin;
            }
            else if (this.Currency == Currencies.Points)
            {
                // For points, the abbreviation follows the amount and the rake is never shown.
                name = this.BuyIn.Value.Rounded(2) + this.Currency.ToAbbreviation();
            }
            else
            {
                // For money, the abbreviation comes before the amount and the rake is appended
                // after a plus sign; a zero or null rake is left out, because a null Rake makes
                // the > 0 test false.
                name = this.Currency.ToAbbreviation() + this.BuyIn.Value.Rounded(2);

                if (this.Rake > 0)
                {
                    name += "+" + this.Currency.ToAbbreviation() + this.Rake.Value.Rounded(2);
                }
            }

            // A unique name replaces the MTT/STT tag, and it also suppresses the double-or-nothing
            // and knockout suffixes below.
            if (!string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                name += " " + this.UniqueTournamentName;
            }
            else
            {
                name += " " + (this.IsMTT ? "MTT" : "STT");
            }

            if (this.IsOmaha)
            {
                name += " Omaha";
            }

            if (this.IsLimit)
            {
                name += " LIM";
            }

            if (this.IsDoubleOrNothing && string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                // The suffix is added only for one room; for any other room, appending null adds
                // nothing.
                name += this.Room == Rooms.PokerStars ? " Fifty50" : null;
            }

            if (this.HasBounty && string.IsNullOrWhiteSpace(this.UniqueTournamentName))
            {
                name += " Knockout";
            }

            // A table size of 2 reads HU; any other value reads as the size followed by max, e.g.
            // 6max.
            if (this.TableSize == 2)
            {
                name += ", HU";
            }
            else
            {
                name += $", {this.TableSize}max";
            }

            return name;
        }

        /// <summary>
        /// Each boolean key puts false before true, so for example non-Omaha comes before Omaha;
        /// the numeric keys after them compare in ascending order.
        /// </summary>
        public int CompareTo(TournamentType other)
        {
            if (IsOmaha != other.IsOmaha)
            {
                return IsOmaha.CompareTo(other.IsOmaha);
            }

            if (IsLimit != other.IsLimit)
            {
                return IsLimit.CompareTo(other.IsLimit);
            }

            if (IsMTT != other.IsMTT)
            {
                return IsMTT.CompareTo(other.IsMTT);
            }

            if (IsDoubleOrNothing != other.IsDoubleOrNothing)
            {
                return IsDoubleOrNothing.CompareTo(other.IsDoubleOrNothing);
            }

            if (IsSpinNGo != other.IsSpinNGo)
            {
                return IsSpinNGo.CompareTo(other.IsSpinNGo);
            }

            if (HasBounty != other.HasBounty)
            {
                return HasBounty.CompareTo(other.HasBounty);
            }

            if (TableSize != other.TableSize)
            {
                return TableSize.CompareTo(other.TableSize);
            }

            if (BuyIn != other.BuyIn)
            {
                if (BuyIn == null)
                {
                    return -1;
                }

                // When only other.BuyIn is null it boxes to null, and a double compared with null
                // returns 1, so a null buy-in sorts first whichever side it is on; Rake below
                // follows the same pattern.
                return BuyIn.Value.CompareTo(other.BuyIn);
            }

            if (Rake != other.Rake)
            {
                if (Rake == null)
                {
                    return -1;
                }

                return Rake.Value.CompareTo(other.Rake);
            }

            if (Currency != other.Currency)
            {
                return Currency.CompareTo(other.Currency);
            }

            if (Room != other.Room)
            {
                return Room.CompareTo(other.Room);
            }

            if (!string.Equals(UniqueTournamentName, other.UniqueTournamentName, StringComparison.Ordinal))
            {
                return string.CompareOrdinal(UniqueTournamentName, other.UniqueTournamentName);
            }

            // When every listed field is equal, the struct's hash codes decide, and equal hashes
            // compare as 0.
            return GetHashCode().CompareTo(other.GetHashCode());
        }
    }
}
