/*
 * A SortedDictionary that implements IXmlSerializable, writing each pair as an item element with
 * key and value children. Each key and value is written with an XmlSerializer for its own type, so
 * each child holds that type's root element. XmlSerializer writes and consumes the outer
 * "dictionary" element around what WriteXml writes, while ReadXml itself steps over it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace obmeno.Util
{
    /// <summary>
    ///  A Dictionary that is serializable.
    /// </summary>
    /// <example>the following class demonstrates how to serialize a Dictionary
    /// Public Class MyClass
    /// Public MyDictionary As New 
    /// SerializableDictionary (Of String ,String )
    ///End Class</example>
    ///<typeparam name="TKey"></typeparam>
    ///<typeparam name="TValue"></typeparam>
    [System.Xml.Serialization.XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue>
        : SortedDictionary<TKey, TValue>, IXmlSerializable
    {

        /// <summary>
        /// Counts positions in sorted key order with a linear scan; returns -1 when the key is
        /// absent.
        /// </summary>
        public int IndexOf(TKey clKey)
        {
            int retIdx = -1;

            foreach (var key in Keys)
            {
                ++retIdx;
                if (key.Equals(clKey)) return retIdx;
            }

            return -1;
        }


        #region IXmlSerializable Members
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty wrapper such as <dictionary/> has no end tag, so the read past it is all
            // that is needed.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Entries are added to the existing contents without clearing them, so a key already
            // present makes Add throw.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace so the loop condition sees the next item or the wrapper's end
                // tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag, leaving the reader positioned after this dictionary.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // Keys come out in sorted order, so the written XML is ordered by key.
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
        #endregion
    }
}
