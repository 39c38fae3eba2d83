/*
 * Stores an object as DES-encrypted XML in a file and restores it, running XmlSerializer through a
 * CryptoStream over a FileStream. Load needs the same encryptionKey string that Save was given.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace CefSharp.Wpf.Example.Models
{
    public static class FileXMLEncrypted
    {
        public static void Save(object obj, string filename, string encryptionKey)
        {
            // DES gets the fixed ASCII string as its key and encryptionKey as its IV; each must
            // encode to 8 ASCII bytes, or CreateEncryptor throws.
            ICryptoTransform desencrypt = new DESCryptoServiceProvider().CreateEncryptor(Encoding.ASCII.GetBytes("CHANGEME"), Encoding.ASCII.GetBytes(encryptionKey));
            // FileMode.Create overwrites an existing file from the start.
            using(FileStream fs = File.Open(filename, FileMode.Create))
            {
                // The final padded block is written when this CryptoStream is disposed, which
                // happens here while the FileStream is still open.
                using(CryptoStream encryptStream = new CryptoStream(fs, desencrypt, CryptoStreamMode.Write))
                {
                    XmlSerializer xs = new XmlSerializer(obj.GetType());
                    xs.Serialize(encryptStream, obj);
                }
            }
        }

        public static T Load<T>(string filename, string encryptionKey)
        {
            // Built from the same key and IV as in Save, so the bytes decrypt back to the XML.
            ICryptoTransform desdecrypt = new DESCryptoServiceProvider().CreateDecryptor(Encoding.ASCII.GetBytes("CHANGEME"), Encoding.ASCII.GetBytes(encryptionKey));
            using(FileStream fs = File.Open(filename, FileMode.Open))
            {
                using(CryptoStream decryptionStream = new CryptoStream(fs, desdecrypt, CryptoStreamMode.Read))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    return (T)xs.Deserialize(decryptionStream);
                }
            }
        }
    }
}
