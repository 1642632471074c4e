/*
 * Loads all marker files on the first lookup into a dictionary keyed by player, then answers each
 * lookup from it. Loading and lookups run under a lock on the instance, so concurrent first calls
 * load once. Files added after that first load are not read.
 */
using System.Collections.Generic;
using System.IO;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The colour markers set on players, read from the players' colour marker files when first
    /// asked for.
    /// </summary>
    public class ColorMarkersProvider : IColorMarkersProvider
    {
        private Dictionary<NicknameRoom, ColorMarker> markers;

        public ColorMarker GetMarkerSetByUser(NicknameRoom player)
        {
            lock (this)
            {
                if (markers == null)
                {
                    markers = new Dictionary<NicknameRoom, ColorMarker>();
                    var directory = PathsProvider.GetAbsoluteDir<PlayerColorMarker>();
                    // With no directory the dictionary stays empty and every lookup returns null;
                    // when two files name the same player, the file read last wins.
                    if (Directory.Exists(directory))
                    {
                        foreach (var file in Directory.GetFiles(directory, "*" + PathsProvider.GetExtension<PlayerColorMarker>()))
                        {
                            var marker = new SaveLoadObjectJson().LoadObject<PlayerColorMarker>(file);
                            markers[marker.Player] = marker.ColorMarker;
                        }
                    }
                }

                return markers.TryGetValue(player, out var colorMarker) ? colorMarker : null;
            }
        }
    }
}
