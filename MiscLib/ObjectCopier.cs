using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace MiscLib {

    /// <summary>
    /// Provides a method for performing a deep copy of an object.
    /// Binary Serialization is used to perform the copy.
    /// </summary>
    public static class ObjectCopier {

        /// <summary>
        /// Perform a deep Copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="source">The object instance to copy.</param>
        /// <returns>The copied object.</returns>
        public static T Clone<T>(this T source) {
            if(!typeof(T).IsSerializable) {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if(object.ReferenceEquals(source, null)) {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using(stream) {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        public static void SaveToFile<T>(this T source, string filePath) {
            if(!typeof(T).IsSerializable) {
                throw new ArgumentException("The type must be serializable.", "source");
            }
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using(StreamWriter sw = new StreamWriter(filePath)) {
                ser.Serialize(sw, source);
            }
        }

        public static T LoadFromFile<T>(this T source, string filePath) {
            if(!typeof(T).IsSerializable) {
                throw new ArgumentException("The type must be serializable.", "source");
            }
            XmlSerializer ser = new XmlSerializer(typeof(T));

            try {
                var fs = new FileStream(filePath, FileMode.Open);
                try {
                    source = (T)ser.Deserialize(fs);
                } catch {
                }
                fs.Close();
            } catch {
            }
            return source;
        }
    }
}
