/*
 * Unit checks for three helpers from Common: DateRange bounds and overlap, the XML round trip of
 * SerializableDictionary, and NullableContainer equality. Each test builds its own values and
 * shares no state with the others.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Common;
using Xunit;

namespace CalsaLia.Tests
{
    public class CommonTests
    {
        [Fact]
        public void DateRangeContainsAndIntersects()
        {
            // This range runs from midnight on 1 March to midnight on 2 March. Both end points
            // count as inside, and one second past the end does not.
            var day = new DateRange(new DateTime(2026, 3, 1), new DateTime(2026, 3, 2));

            Assert.True(day.Contains(new DateTime(2026, 3, 1)));
            Assert.True(day.Contains(new DateTime(2026, 3, 2)));
            Assert.False(day.Contains(new DateTime(2026, 3, 2, 0, 0, 1)));
            Assert.Equal(TimeSpan.FromDays(1), day.TimeSpan);

            // The overlap cases are an enclosing span, a span inside the day, one that only
            // touches the end at 2 March 00:00 (still counted), and one that starts a day after
            // the end.
            Assert.True(day.Intersects(new DateTime(2026, 2, 1), new DateTime(2026, 4, 1)));
            Assert.True(day.Intersects(new DateTime(2026, 3, 1, 12, 0, 0), new DateTime(2026, 3, 1, 13, 0, 0)));
            Assert.True(day.Intersects(new DateTime(2026, 3, 2), new DateTime(2026, 3, 5)));
            Assert.False(day.Intersects(new DateTime(2026, 3, 3), new DateTime(2026, 3, 5)));
        }

        /// <summary>
        /// Writes to an in-memory string and reads the text back, so the caller sees only what
        /// survives the XML form.
        /// </summary>
        static SerializableDictionary<string, int> RoundTrip(SerializableDictionary<string, int> dictionary)
        {
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            var writer = new StringWriter();
            serializer.Serialize(writer, dictionary);
            return (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var dictionary = new SerializableDictionary<string, int> { { "vpip", 23 }, { "pfr", 18 } };

            var read = RoundTrip(dictionary);

            Assert.Equal(2, read.Count);
            Assert.Equal(23, read["vpip"]);
            Assert.Equal(18, read["pfr"]);
            // An empty dictionary must also read back, with no entries.
            Assert.Empty(RoundTrip(new SerializableDictionary<string, int>()));
        }

        [Fact]
        public void NullableContainerComparesWrappedValues()
        {
            var empty = new NullableContainer(null);
            var text = "Hero";

            // Two null containers compare equal, and so does the same string instance wrapped
            // twice.
            Assert.True(empty.IsNull);
            Assert.True(empty.Equals(new NullableContainer(null)));
            Assert.True(new NullableContainer(text).Equals(new NullableContainer(text)));
            Assert.False(empty.Equals(new NullableContainer(text)));
        }
    }
}
