/*
 * Identifies one direction of traffic by both addresses and both ports. Equals and GetHashCode
 * agree, so it works as a dictionary key, and the same pair with source and destination swapped is
 * a different key.
 */
using System;
using System.Net;

namespace CalsaLia.PokerMasterCore.Services
{
    /// <summary>
    /// One direction of a connection: equal when both addresses and both ports are equal, so it
    /// serves as a dictionary key.
    /// </summary>
    public struct SourceDestination : IEquatable<SourceDestination>
    {
        public SourceDestination(IPAddress ipSource, int portSource, IPAddress ipDestination, int portDestination)
        {
            IPSource = ipSource;
            PortSource = portSource;
            IPDestination = ipDestination;
            PortDestination = portDestination;
        }

        public IPAddress IPSource { get; }

        public int PortSource { get; }

        public IPAddress IPDestination { get; }

        public int PortDestination { get; }

        public bool Equals(SourceDestination other)
        {
            // object.Equals counts two null addresses as equal and otherwise calls
            // IPAddress.Equals, so separate IPAddress instances holding the same address match.
            return object.Equals(IPSource, other.IPSource) && PortSource == other.PortSource
                && object.Equals(IPDestination, other.IPDestination) && PortDestination == other.PortDestination;
        }

        public override bool Equals(object obj)
        {
            return obj is SourceDestination other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null address hashes as 0, matching the null case in Equals.
                var hash = IPSource?.GetHashCode() ?? 0;
                // Each step multiplies by 397 and XORs in the next field, so the field order
                // matters; unchecked lets the product wrap around even in a checked build.
                hash = hash * 397 ^ PortSource;
                hash = hash * 397 ^ (IPDestination?.GetHashCode() ?? 0);
                return hash * 397 ^ PortDestination;
            }
        }
    }
}
