/*
 * Serializes objects to and from XML, as strings or files, with one cached serializer per type and
 * shared writer settings. Writing uses the object's runtime type, while reading uses the type
 * asked for, so a string or file reads back only as the type it was written as or a type that
 * serializer accepts.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// XML serialization of the application's objects (UTF-8, indented).
    /// </summary>
    public static class SerializationManager
    {
        /// <summary>
        /// Building an XmlSerializer is costly, so each type's serializer is built once and reused.
        /// Under contention GetOrAdd may build two, but only one is kept.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        /// <summary>
        /// The encoding writes no byte order mark, so saved strings do not start with one.
        /// </summary>
        private static readonly XmlWriterSettings writerSettings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };

        public static XmlSerializer GetSerializer(Type type)
        {
            return serializers.GetOrAdd(type, t => new XmlSerializer(t));
        }

        public static string SaveObjectToString(object value)
        {
            using (var stream = new MemoryStream())
            {
                // The writer must be disposed before ToArray so its buffered output is flushed
                // into the stream.
                using (var writer = XmlWriter.Create(stream, writerSettings))
                {
                    GetSerializer(value.GetType()).Serialize(writer, value);
                }

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T LoadObjectFromString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)GetSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void SaveObjectToFile(object value, string fileName)
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            using (var writer = XmlWriter.Create(fileName, writerSettings))
            {
                GetSerializer(value.GetType()).Serialize(writer, value);
            }
        }

        public static T LoadObjectFromFile<T>(string fileName)
        {
            // A raw stream lets the reader take the encoding from the XML declaration.
            using (var stream = File.OpenRead(fileName))
            {
                return (T)GetSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Sets each public property to the value its DefaultValue attribute gives. The serializer
        /// leaves out values equal to their default, so a loaded object must start from them.
        /// </summary>
        public static void SetDefaultValues(object value)
        {
            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                var attribute = property.GetCustomAttribute<DefaultValueAttribute>();
                // Read-only properties are skipped even when they carry a default.
                if (attribute != null && property.CanWrite)
                {
                    property.SetValue(value, attribute.Value);
                }
            }
        }
    }
}
