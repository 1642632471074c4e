/*
 * Appends hands' XML game elements to an archive file. When the file is missing before the first
 * hand, it is first created with an XML declaration and that hand's general section.
 * WriteHandsIntoFile opens one appending writer lazily and copies each hand's game element through
 * WtiteHand. Errors are logged as warnings and not rethrown, and the writer is disposed in every
 * case, so hands written before a failure stay in the file.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Gurock.SmartInspect;
using ZenreVex.ParseAndProcess;

#endregion

namespace ZenreVex.Import
{
    public class IPokerArchiveHelper
    {
        public static void WriteHandsIntoFile(string fileName, IEnumerable<Hand> hands)
        {
            Hand prev = null;

            StreamWriter stWriter = null;
            try
            {
            
            foreach (var hand in hands)
            {
                // The header is written only before the first hand, and an empty sequence creates
                // no file.
                if (prev == null && !File.Exists(fileName))
                {
                    WriteFileHeader(fileName, hand);
                }
                prev = hand;
                if (stWriter == null)
                    stWriter = File.AppendText(fileName);
                WtiteHand(stWriter, hand);

            }

            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique("In WriteHandsIntoFile", ex, "writehands", Level.Warning);
            }
            finally
            {
                stWriter?.Dispose();
            }
        }

        public static void WtiteHand(StreamWriter sw, Hand hand)
        {
            int gameStart;

            gameStart = hand.HHString.IndexOf("<game gamecode=", StringComparison.Ordinal);
            // The search for the closing tag starts at the opening tag, so the slice runs from the
            // first game element through the end of its own closing tag.
            int gameEnd = hand.HHString.IndexOf("</game>", gameStart, StringComparison.Ordinal) + "</game>".Length;

            sw.WriteLine(hand.HHString.Substring(gameStart, gameEnd - gameStart));
        }

        private static void WriteFileHeader(string fileName, Hand hand)
        {
            string initText = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

            var generalStart = hand.HHString.IndexOf("<general>", StringComparison.Ordinal);
            var generalEnd = hand.HHString.IndexOf("</general>", StringComparison.Ordinal) + "</general>".Length;

            initText += "\n" + hand.HHString.Substring(generalStart, generalEnd - generalStart);

            // Replaces any existing content, which this file only reaches when the file did not
            // exist.
            File.WriteAllText(fileName, initText);
        }
    }
}
