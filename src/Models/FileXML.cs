/*
 * Writes an object to a file as XML and reads it back as a given type, closing the stream when
 * each call ends.
 */
using System.IO;
using System.Xml.Serialization;

namespace CefSharp.Wpf.Example.Models
{
    public static class FileXML
    {
        public static void Save(object obj, string filename)
        {
            using(StreamWriter sw = new StreamWriter(filename))
            {
                // Built from the runtime type, so a derived object is written with its own
                // members.
                XmlSerializer xs = new XmlSerializer(obj.GetType());
                xs.Serialize(sw, obj);
            }
        }

        public static T Load<T>(string filename)
        {
            using(StreamReader sr = new StreamReader(filename))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                return (T)xs.Deserialize(sr);
            }
        }
    }
}
