/*
 * Event data naming a packet's source and destination endpoints, with the IP properties reading
 * the addresses out of them.
 */
using System;
using System.Net;

namespace CalsaLia.PokerMasterCore.Services
{
    /// <summary>
    /// A network packet seen between two endpoints.
    /// </summary>
    public class PacketReceivedEventArgs : EventArgs
    {
        public PacketReceivedEventArgs(IPEndPoint source, IPEndPoint destination)
        {
            // A null endpoint throws ArgumentNullException here, and neither property can be set
            // later, so IPSource and IPDestination never read from null.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Destination = destination ?? throw new ArgumentNullException(nameof(destination));
        }

        public IPEndPoint Source { get; }

        public IPEndPoint Destination { get; }

        public IPAddress IPSource => Source.Address;

        public IPAddress IPDestination => Destination.Address;
    }
}
