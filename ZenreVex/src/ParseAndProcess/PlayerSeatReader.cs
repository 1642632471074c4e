/*
 * Parses one seat line of a hand history into a PlayerParsedData, reading the seat number, then
 * the nickname, then the stack size only when the caller asks for it.
 */
using System;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public class PlayerSeatReader : IPlayerSeatReader
    {
        /// <example>
        /// struct to parse:
        /// Seat 1: ShortNick (125 in chips)
        /// Seat 5: PlayerNick (1500 in chips)
        /// Seat 15: PlayerWithLongNick (27 in chips)
        /// </example>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize)
        {
            PlayerParsedData psr = new PlayerParsedData
            {
                SeatNmb = reader.Skip("Seat ".Length).ReadInt().Value,
                Nickname = reader.Skip(": ".Length).ReadUntil(reader.Stroke.LastIndexOf('(')).TrimEnd()
            };

            if (readStacksize)
            {
                // Skips one character, the '(', before reading the number, e.g. 1500 from "(1500
                // in chips)".
                psr.Stacksize = reader.Skip(1).ReadDouble();
            }

            return psr;
        }
    }
}
