/*
 * Static helpers for lowercase hex MD5 digests of files or UTF-8 text, letter-rotation transforms,
 * and Rijndael CBC decryption with a 256-bit block, where the key and IV are given as text.
 */
namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;

  static public class Crypto
  {
    //Получение MD5-хэша для файла
    static public string MD5forFile(string filename)
    {
      using (var md5 = MD5.Create())
      {
        // The 16-byte digest becomes 32 hex characters once the dashes that BitConverter inserts
        // are removed.
        using (var stream = File.OpenRead(filename))
          return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
      }
    }
    //Получение MD5-хэша для строки
    static public string MD5forString(string toEncode)
    {
      byte[] toEncodeArray = new UTF8Encoding().GetBytes(toEncode);
      return BitConverter.ToString(((HashAlgorithm)System.Security.Cryptography.CryptoConfig.CreateFromName("MD5")).ComputeHash(toEncodeArray)).Replace("-", "").ToLower();
    }
    //Получение Rot13
    static public string Rot13(string toEncrypt)
    {
      // Letters move 13 places within their case and wrap around: 'n' (110) plus 13 passes 122, so
      // it becomes 97, 'a'. Other characters pass through unchanged.
      return new String(toEncrypt.ToCharArray().Select(s => (char)((s >= 'a' && s <= 'z') ? ((s + 13 > 122) ? s - 13 : s + 13) : (s >= 'A' && s <= 'Z') ? ((s + 13 > 90) ? s - 13 : s + 13) : s)).ToArray());
    }
    //Получение Rot47 для всех символов
    static public string Rot47AllChars(string toEncrypt)
    {
      return new String(toEncrypt.ToCharArray().Select(s => (char)((s >= 32 && s <= 125) ? ((s + 47 > 125) ? s - 47 : s + 47) : s)).ToArray());
    }
    //Дешифрование
    static public string DecryptRJ256(byte[] cypher, string key, string iv)
    {
      string secretKey = "";
      byte[] secretkey;
      byte[] secretiv;

      UTF8Encoding Encod = new UTF8Encoding();
      // The key and IV are the raw UTF-8 bytes of the strings, with no derivation, so a 256-bit
      // block needs iv to encode to exactly 32 bytes.
      secretkey = Encod.GetBytes(key);
      secretiv = Encod.GetBytes(iv);

      using (RijndaelManaged RMCrypto = new RijndaelManaged())
      {
        try
        {
          RMCrypto.Padding = PaddingMode.PKCS7;
          RMCrypto.Mode = CipherMode.CBC;
          RMCrypto.KeySize = 256;
          RMCrypto.BlockSize = 256;
          RMCrypto.Key = secretkey;
          RMCrypto.IV = secretiv;
          using (CryptoStream cs = new CryptoStream(new MemoryStream(cypher), RMCrypto.CreateDecryptor(secretkey, secretiv), CryptoStreamMode.Read))
          {
            using (StreamReader sr = new StreamReader(cs))
            {
              // Only the first line of the plaintext is returned; an empty plaintext gives null.
              secretKey = sr.ReadLine();
            }
          }

          return secretKey;
        }
        finally
        {
          // Runs even when decryption throws, for example when a wrong key breaks the PKCS7
          // padding.
          RMCrypto.Clear();
        }
      }
    }
    static private byte[] Base64Decode(string str)
    {
      byte[] Key = null;

      Key = Convert.FromBase64String(str);

      return Key;
    }
    static public string DecryptRJ256Base64(string cypher, string key, string iv)
    {
      // Invalid Base64 throws FormatException before decryption starts.
      return DecryptRJ256(Base64Decode(cypher), key, iv);
    }
  }
}
