/*
 * Gives a generic dictionary an XML form in which each entry is an item element holding a key
 * element and a value element. Keys and values are written and read with an XmlSerializer for
 * their own types. WriteXml emits only the items, and ReadXml expects to be positioned on the
 * wrapping element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Common
{
    [Serializable]
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue>
    : Dictionary<TKey, TValue>, IXmlSerializable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // Recorded before Read, because Read moves past the element and its empty flag is
            // lost.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            // An empty wrapper element such as <dictionary /> has no end tag, so the method
            // returns after consuming it and adds nothing.
            if (wasEmpty)
                return;

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add throws on a duplicate key, so a document that repeats a key fails part way
                // through.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace between items so the loop test sees the next item or the
                // closing tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag, leaving the reader on whatever follows.
            reader.ReadEndElement();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // No wrapper element is written here; the caller writes the element that ReadXml later
            // expects.
            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
