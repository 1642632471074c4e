/*
 * A forward-moving cursor over one line of text (Stroke) that pulls out numbers, decimals, dates,
 * cards, nicknames and currency symbols, and writes some of them into a HandParseResult. The
 * shared state is Index. Most readers start at Index and leave it just past what they consumed, so
 * the order of calls in a chain is the order in which fields are expected in the line. The On and
 * Contains methods run a callback with Index moved temporarily and then restore it. The methods
 * that fill HandParseResult need a non-null result passed to the constructor.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.ParseAndProcess.Parsers;

public class StringReader
{
    /// <summary>
    /// The line being scanned; it is never modified, and every search and substring is taken from
    /// it.
    /// </summary>
    public readonly string Stroke;
    /// <summary>
    /// Target for the Read* setters further down; it may be null when the reader is used only for
    /// plain parsing, and then those setters must not be called.
    /// </summary>
    public readonly HandParseResult HandParseResult;
    /// <summary>
    /// The cursor position, which callers may set directly. Skip, SkipTo and MoveBack do not clamp
    /// it, so it can leave the string, and the Has* guards must be checked before reading Current
    /// or its neighbours.
    /// </summary>
    public int Index;

    public StringReader(string stroke, HandParseResult handParseResult = null)
    {
        Stroke = stroke;
        HandParseResult = handParseResult;
    }


    #region Properties

    /// <summary>
    /// Throws when Index is at or past the end, so callers check HasCurrent first.
    /// </summary>
    public char Current { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke[Index]; }

    public bool HasCurrent { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke.Length > Index; }

    /// <summary>
    /// NextChar, NextNext and NextNextNext look one, two and three characters ahead without moving
    /// Index; pair each one with its Has* guard.
    /// </summary>
    public char NextChar { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke[Index + 1]; }

    public bool HasNext { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke.Length > Index + 1; }

    public bool HasNextNext { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke.Length > Index + 2; }

    public char NextNext { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke[Index + 2]; }

    public bool HasNextNextNext { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke.Length > Index + 3; }

    public char NextNextNext { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke[Index + 3]; }

    public bool HasPrevious { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Index > 0; }

    public char Previous { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Stroke[Index - 1]; }

    #endregion

    #region Events

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader On(char c, Action<StringReader> action)
    {
        // The search starts at Index, so a character behind the cursor is never found.
        var value = Stroke.IndexOf(c, Index);
        if (value != -1)
        {
            // Index is saved and restored around the callback, so the callback can read from just
            // after the match while the outer chain continues from where it was.
            var tmp = Index;
            Index = value + 1;
            action(this);
            Index = tmp;
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Contains(string substring, Action<StringReader> action)
    {
        // Same as On(string, action), but reports whether the substring was found, so the caller
        // can branch on it.
        var value = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);
        if (value != -1)
        {
            var tmp = Index;
            Index = value + substring.Length;
            action(this);
            Index = tmp;
            return true;
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader On(string substring, Action<StringReader> action)
    {
        var value = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);
        if (value != -1)
        {
            var tmp = Index;
            Index = value + substring.Length;
            action(this);
            Index = tmp;
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader On(string substring, Action<StringReader> action, int maxLength)
    {
        // The search only looks at maxLength characters starting at Index, so a match beyond that
        // window is ignored.
        var value = Stroke.IndexOf(substring, Index, maxLength, StringComparison.Ordinal);
        if (value != -1)
        {
            var tmp = Index;
            Index = value + substring.Length;
            action(this);
            Index = tmp;
        }

        return this;
    }

    #endregion

    #region Manipulators

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReturnOnStart()
    {
        Index = 0;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader Skip(int count)
    {
        Index += count;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipTo(int index)
    {
        Index = index;

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipToEnd()
    {
        Index = Stroke.Length;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader MoveBack(int count)
    {
        Index -= count;

        return this;
    }

    /// <summary>
    ///     returns to index AFTER <see cref="c" /> char
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader MoveBackUntil(char c)
    {
        if (Index > 0)
        {
            // LastIndexOf searches backwards and includes the start position. If the cursor
            // already sits on c, Index moves one step forward past it. With "ab:cd" and Index 4,
            // the colon at 2 is found and Index becomes 3. The Math.Min keeps the start inside the
            // string when Index equals its length.
            var prevIndex = Stroke.LastIndexOf(c, Math.Min(Index, Stroke.Length - 1));
            // With no earlier c, the cursor falls back to the start of the line.
            Index = prevIndex == -1 ? 0 : prevIndex + 1;
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipAfter(char c)
    {
        if (HasCurrent)
        {
            var newIndex = Stroke.IndexOf(c, Index);
            // When c is missing, the cursor jumps to the end, so later reads return null or
            // nothing.
            Index = newIndex == -1 ? Stroke.Length : newIndex + 1;
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipAfter(string s)
    {
        // At or past the end this does nothing, so Index is never pulled back from beyond the
        // string.
        if (!HasCurrent) return this;
        var value = Stroke.IndexOf(s, Index, StringComparison.Ordinal);
        if (value != -1)
            Index = value + s.Length;
        else
            Index = Stroke.Length;

        return this;
    }

    /// <summary>
    ///     skips until start index of digit
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipUntilDigit()
    {
        // Stops on the first digit, or leaves Index at the end when none remains, because ReadNext
        // returns false once it reaches the end.
        while (HasCurrent)
        {
            if (Current.IsDigit())
                break;
            if (ReadNext() == false) break;
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipUntiNonZeroDigit()
    {
        if (HasCurrent)
        {
            // Advances until IsNonZeroDigit holds for Current, or stops at the end of the line.
            while (!Current.IsNonZeroDigit())
            {
                if (ReadNext() == false) break;
            }
        }

        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader SkipSpaces()
    {
        while (true)
        {
            if (HasCurrent)
            {
                // Moves past consecutive spaces only; the outer loop runs a single time.
                for (var i = Index; i < Stroke.Length; i++)
                {
                    if (Current != ' ') break;
                    ReadNext();
                }
            }

            break;
        }

        return this;
    }

    #endregion


    #region Read Int

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadInt(Action<int> onReaded)
    {
        // Assumes a digit follows the cursor, because the nullable result is unwrapped directly.
        onReaded(ReadInt()!.Value);
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadLong(Action<long> onReaded)
    {
        onReaded(ReadLong()!.Value);
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadInt(out int? res)
    {
        res = ReadInt();
        return this;
    }

    /// <summary>
    ///     read after podstroka from Index (Index will be moved)
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int? ReadInt()
    {
        // Digits are searched from Index onward, so any label text before the number is skipped.
        // Index ends just past the number.
        return SkipUntilDigit().ReadIntFromCurrent();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public long? ReadLong()
    {
        return SkipUntilDigit().ReadLongFromCurrent();
    }

    /// <summary>
    ///     Reads integer from Index
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int? ReadIntFromCurrent(bool skipZeros = true)
    {
        var val = ReadLongFromCurrent(skipZeros);
        if (val == null)
            return null;
        return (int)val;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public long? ReadLongFromCurrent(bool skipZeros = true)
    {
        long? readed = null;
        // Reads a run of digits. A ',' or '.' is accepted only as a grouping mark followed by
        // exactly three digits. "1,234.5" gives 1234, with Index left on the '.', because only one
        // digit follows it. By the same rule "1.234" reads as 1234.
        while (HasCurrent && Current.IsDigitPointOrComma())
        {
            if (Current == ',' || Current == '.')
            {
                if (HasNext && NextChar.IsDigit() && HasNextNext && NextNext.IsDigit() && HasNextNextNext &&
                    NextNextNext.IsDigit())
                {
                    // This steps over the separator so the digit after it is added on the next
                    // line.
                    ReadNext();
                }
                else
                {
                    break;
                }
            }

            readed = (readed ?? 0) * 10 + (long)char.GetNumericValue(Current);
            ReadNext();
            // A value of 0 means only zeros have been read so far. With skipZeros, leading zeros
            // are absorbed, so "007" gives 7. Without it, reading stops after a single '0', so
            // "05" gives 0 and leaves Index on the '5'. ReadDoubleFromCurrent relies on this to
            // count a leading zero in a fraction.
            if (readed == 0)
            {
                if (skipZeros && HasCurrent && Current.IsDigit())
                    continue;
                break;
            }
        }

        return readed;
    }

    #endregion

    #region Read String

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadUntil(char endChar, out string res)
    {
        res = ReadUntil(endChar);
        return this;
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadUntil(char endChar, Action<string> onReaded)
    {
        onReaded(ReadUntil(endChar));
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadUntil(string stroke)
    {
        // Stops as soon as the text at the cursor starts with stroke, using Next as the test.
        return ReadUntil(x => x.Next(stroke));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadUntil(char endChar)
    {
        if (!HasCurrent)
            return null;

        // When the cursor already sits on endChar, null is returned and Index does not move.
        if (endChar == Current)
            return null;

        var strokeEndIndex = Stroke.IndexOf(endChar, Index);
        if (strokeEndIndex == -1)
        {
            // When endChar never appears, the rest of the line is consumed and null is returned,
            // not the remaining text.
            Index = Stroke.Length;
            return null;
        }


        var ss = Stroke.Substring(Index, strokeEndIndex - Index);
        // Index is left on endChar, not past it; for "abc:d" from 0 with ':', the result is "abc"
        // and Index is 3.
        Index += ss.Length;
        return ss;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadWord()
    {
        if (!HasCurrent)
            return null;

        while (HasCurrent)
        {
            // A space at the cursor gives null without moving; otherwise the word runs to the next
            // space or the end, and Index is left on that space.
            if (Current == ' ')
                return null;
            break;
        }

        var strokeEndIndex = Stroke.IndexOf(' ', Index);
        var word = Stroke.Substring(Index, strokeEndIndex != -1 ? strokeEndIndex - Index : Stroke.Length - Index);
        Index += word.Length;
        return word;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadToEnd()
    {
        // Index is not moved.
        return Stroke.Substring(Index, Stroke.Length - Index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadUntil(Func<StringReader, bool> toBreak, Action<string> onReaded)
    {
        onReaded(ReadUntil(toBreak));
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadUntil(Func<StringReader, bool> toBreak)
    {
        if (!HasCurrent)
            return null;
        // If the break condition already holds at the start, null is returned and nothing is
        // consumed.
        if (toBreak(this))
            return null;

        var sb = new StringBuilder();
        do
        {
            sb.Append(Current);
            // Reaching the end before toBreak fires makes the whole read return null, with Index
            // left at the end.
            if (ReadNext() == false)
                return null;
        } while (!toBreak(this));

        return sb.ToString();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadUntil(int index, Action<string> onReaded)
    {
        onReaded(ReadUntil(index));
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadUntil(int index)
    {
        // Returns null when fewer than two characters remain or when the target is not ahead of
        // the cursor; otherwise Index ends exactly at the given index.
        if (!HasNext || index <= Index)
            return null;
        var str = Stroke.Substring(Index, index - Index);
        Index = index;
        return str;
    }

    #endregion

    #region ReadDouble

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadDouble(Action<double> onReaded)
    {
        onReaded(ReadDouble());
        return this;
    }

    /// <summary>
    ///     read after podstroka from Index (Index will be moved)
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double ReadDouble()
    {
        return SkipUntilDigit().ReadDoubleFromCurrent();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double ReadDoubleFromCurrent(bool skipOne)
    {
        // Steps over one character, such as a currency sign, before reading.
        if (skipOne) Index++;
        return ReadDoubleFromCurrent();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double ReadDoubleFromCurrent()
    {
        if (HasCurrent == false) return 0;

        // The integer part is read with leading zeros skipped; it is unwrapped, so a digit must be
        // at the cursor.
        double dd = ReadIntFromCurrent(true)!.Value;
        var skipedZero = 0;

        // A separator only starts a fraction when a digit follows it; otherwise the integer alone
        // is the result.
        if (!HasCurrent || !Current.IsPointOrComma() || !HasNext)
            return dd;

        if (!NextChar.IsDigit())
            return dd;

        // The fraction is read with skipZeros false, so a leading zero ends the first read with d
        // = 0. That zero is then counted in skipedZero and the remaining digits are read.
        var d = Skip(1).ReadIntFromCurrent(false)!.Value;
        if (d == 0)
        {
            skipedZero++;
            d = ReadIntFromCurrent(false) ?? 0;
        }

        if (d == 0)
            return dd;

        // The divisor is 10 to the power (digit count of d + skipped zeros). For "12.05": dd = 12,
        // then d = 0, skipedZero = 1, and d = 5, so floor(log10 5 + 1 + 1) = 2 and the result is
        // 12 + 5/100 = 12.05. For "12.5": 12 + 5/10.
        return dd + d / Math.Pow(10, Math.Floor(Math.Log10(d) + 1 + skipedZero));
    }

    #endregion

    #region Next

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ContainsNext(string s, int maxCharsToCheck)
    {
        // The match has to lie within maxCharsToCheck characters from Index.
        return Stroke.IndexOf(s, Index, maxCharsToCheck, StringComparison.Ordinal) != -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ContainsNext(string s)
    {
        return Stroke.IndexOf(s, Index, StringComparison.Ordinal) != -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ContainsNext(char c)
    {
        return Stroke.IndexOf(c, Index) != -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Next(string s)
    {
        // This is an ordinal prefix test at the cursor that does not move Index; it is false when
        // fewer characters remain than s has.
        if (s.Length + Index > Stroke.Length)
            return false;
        for (var i = 0; i < s.Length; i++)
        {
            if (Stroke[Index + i] != s[i])
                return false;
        }

        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Next(char c)
    {
        return HasCurrent && Current == c;
    }

    #endregion

    #region ReadNext

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string ReadNext(int count)
    {
        if (!HasCurrent)
            return null;
        // The count is clamped to the characters left, so near the end a shorter string is
        // returned.
        var res = Stroke.Substring(Index, Math.Min(Stroke.Length - Index, count));
        Index += res.Length;
        return res;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ReadNext()
    {
        // Returns false both when already at the end (no move) and when this step lands on the
        // end. Loops can use it as a stop signal, but Index may then equal Stroke.Length.
        if (Stroke.Length <= Index) return false;
        Index++;
        return Stroke.Length != Index;
    }

    #endregion

    #region ReadDateTime

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadDateTime(string format, Action<DateTime?> onReaded)
    {
        onReaded(ReadDateTime(format));
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DateTime? ReadDateTime(string format = "yyyy/MM/dd H:mm:ss")
    {
        // For formats of up to 19 characters, the text up to the first ':' is read, then six more
        // characters for the ":mm:ss" tail. This lets a one- or two-digit hour fit the default
        // format. Longer formats read exactly format.Length characters.
        var str = format.Length <= 19
            ? SkipSpaces().ReadUntil(':') + ReadNext(6)
            : SkipSpaces().ReadNext(format.Length);

        if (DateTime.TryParseExact(str, format, CultureInfo.InvariantCulture, DateTimeStyles.None,
            out var voteStartDateTime))
        {
            return voteStartDateTime;
        }

        // On failure, one more character is appended and the parse is tried again; this extra
        // character is consumed even if the second try also fails.
        if (DateTime.TryParseExact(str + ReadNext(1), format, CultureInfo.InvariantCulture, DateTimeStyles.None,
            out voteStartDateTime))
        {
            return voteStartDateTime;
        }

        // Index is not restored when null is returned, so the consumed text stays consumed.
        return null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DateTime? ReadDateTime(params string[] formats)
    {
        var index = Index;
        foreach (var s in formats)
        {
            // The cursor is reset to the same start before each format, so each attempt sees the
            // same text. After all attempts fail, Index is left wherever the last one stopped.
            SkipTo(index);
            var dateTime = ReadDateTime(s);
            if (dateTime != null)
                return dateTime;
        }

        return null;
    }

    #endregion

    #region Player

    /// <summary>
    ///     skips index to player.nickname.Length and returns player if have, else return null
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PlayerParsedData ReadPlayer(StrokesReader strokesReader)
    {
        return ReadPlayer(strokesReader.PlayersSorted);
    }

    /// <summary>
    ///     skips index to player.nickname.Length and returns player if have, else return null
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PlayerParsedData ReadPlayer(List<PlayerParsedData> playersSorted)
    {
        foreach (var player in playersSorted)
        {
            // The first entry whose nickname matches at the cursor wins. When one nickname is a
            // prefix of another, the order of the list decides which player is taken.
            if (Next(player.Nickname))
            {
                Skip(player.Nickname.Length);
                return player;
            }
        }

        return null;
    }

    #endregion

    #region Cards

    public Card ReadCard()
    {
        // Two characters must remain; on success the cursor moves past both, and on failure it
        // does not move.
        if (!HasCurrent || !HasNext)
            return null;

        if (Card.TryParse(Current, NextChar, out var card))
        {
            Index += 2;
            return card;
        }

        return null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Card ReadCardTenAsDigit()
    {
        // When a ten is written as "10", the rank is taken as 'T' and the suit from the third
        // character. Index moves by 3, so the cursor lands past the suit character.
        if (Current == '1')
        {
            // This branch does not check the guards, so "10" plus the suit character must be
            // present or NextNext throws.
            if (Card.TryParse('T', NextNext, out var card))
            {
                Index += 3; // ten
                return card;
            }

            return null;
        }

        if (Card.TryParse(Current, NextChar, out Card card2))
        {
            Index += 2;
            return card2;
        }

        return null;
    }

    #endregion

    #region HandParseResult parameters

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadGameNumber()
    {
        // Requires HandParseResult to be set and a number to follow the cursor, because the value
        // is unwrapped.
        HandParseResult.GameNumber = ReadLong()!.Value;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadDatePlayed(string format = "yyyy/MM/dd H:mm:ss")
    {
        HandParseResult.DatePlayed = ReadDateTime(format);
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadButtonSeatNumber()
    {
        HandParseResult.ButtonSeatNmb = ReadInt();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableNameUntil(char c)
    {
        // ReadUntil returns null when c is missing or already at the cursor, so this call needs c
        // to lie ahead of the cursor.
        HandParseResult.TableName = ReadUntil(c).TrimEnd();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableNameUntil(int index)
    {
        HandParseResult.TableName = ReadUntil(index).TrimEnd();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableNameAfter(char c)
    {
        // ReadUntil stops on c without including it, so c is appended back. Index still rests on
        // c, and if the read returns null the name becomes just c.
        HandParseResult.TableName = ReadUntil(c) + c;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableSize()
    {
        HandParseResult.TableSize = ReadInt();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableSizeAfter(char c)
    {
        // Moves past the next c, then reads the first number after it.
        HandParseResult.TableSize = SkipAfter(c).ReadInt();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableNumber()
    {
        HandParseResult.TableNumber = ReadInt();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTableNumberCurrent()
    {
        HandParseResult.TableNumber = ReadIntFromCurrent();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadRakeAfter(char c)
    {
        // The rake is the first number found after c, read as a decimal.
        HandParseResult.Rake = SkipAfter(c).ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadRakeAfter(string s)
    {
        HandParseResult.Rake = SkipAfter(s).ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadBuyin()
    {
        // Needs TournamentInfo to be set on HandParseResult as well.
        HandParseResult.TournamentInfo.BuyIn = ReadDouble();
        return this;
    }

    public override string ToString()
    {
        // Shows the cursor as a '*' inserted at Index, for example "ab*cd" with Index 2.
        return Stroke.Insert(Index, "*");
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTournamentId()
    {
        HandParseResult.TournamentInfo.TournamentId = ReadLong()!.Value;
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTournamentRake()
    {
        HandParseResult.TournamentInfo.Rake = ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadTournamentCurrency()
    {
        // The currency sign must be exactly at the cursor; no spaces are skipped first.
        HandParseResult.TournamentInfo.Currency = ReadCurrencyFromStart();
        return this;
    }

    #endregion


    #region Ante and blinds

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadAnte()
    {
        HandParseResult.Ante = ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadSBAmount()
    {
        HandParseResult.SBAmount = ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadBBAmount()
    {
        HandParseResult.BBAmount = ReadDouble();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public StringReader ReadCurrency()
    {
        HandParseResult.Currency = ReadCurrencyFromStart();
        return this;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Currencies? ReadCurrencyFromStart()
    {
        // Only the character at the cursor is checked, and the cursor moves past it only when a
        // known sign is found. Any other character gives null and leaves Index where it was.
        if (Current == '$')
        {
            ReadNext();
            return Currencies.Dollar;
        }

        if (Current == '€')
        {
            ReadNext();
            return Currencies.Euro;
        }

        if (Current == '£')
        {
            ReadNext();
            return Currencies.Pound;
        }

        if (Current == '¥')
        {
            ReadNext();
            return Currencies.Yuan;
        }

        return null;
    }

    #endregion

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PlayerParsedData ReadHeroPlayer(List<PlayerParsedData> playersSorted)
    {
        // Assumes the hero's nickname is at the cursor, because the result is used without a null
        // check. The player is flagged as hero and its nickname is also stored on HandParseResult.
        var player = ReadPlayer(playersSorted);
        player.IsHero = true;
        HandParseResult.HeroName = player.Nickname;
        return player;
    }
}
