/*
 * Converts between bytes and lowercase hex text and wraps DES string encryption and decryption
 * over in-memory crypto streams. GetKeyname ties these together: it turns a hex release key into
 * bytes, decrypts it using one byte array as both key and IV, and pulls a name out of the
 * plaintext. Every failure inside GetKeyname becomes an empty string.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace MiscLib
{
	public class EncryptString
    {
        public static String GetKeyname(String releaseKey, byte[] key)
        {
        	try
            {
				byte[] encryptedReleaseKey = EncryptString.HexToByteArray(releaseKey);

                String decryptedString = DecryptStringFromBytes(encryptedReleaseKey, key, key);
                String[] parts = decryptedString.Split(new char[] { '|' });
                {
                    // Only plaintext of exactly three fields whose last is "valid" is accepted;
                    // for "a|Office|valid" the result is "Office".
                    if (parts.Length == 3 && parts[2] == "valid")// Verify it's the kind of ReleaseKey we expect, and then return the keyname
                    {
                        return parts[1];
                    }
                }
			}
			catch {} // Either releaseKey is invalid, or not correct for this key information, or both
            return "";
        }
		public static String ByteArrayToHex(byte[] bytes)
		{
			// Two lowercase digits per byte, so { 0x0A, 0xFF } becomes "0aff"; the capacity is
			// preset to that exact length.
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
				sb.AppendFormat("{0:x2}", b);
			return sb.ToString();
		}
		public static byte[] HexToByteArray(String s) 
		{
			s = s.Trim();
			// Odd-length input drops its last character: "abc" yields the single byte 0xab.
			int nBytes = s.Length / 2;
			byte[] bytes = new byte[nBytes];
			for (int i = 0; i < nBytes; i ++) 
			{
				try	
				{
					bytes[i] = Convert.ToByte(s.Substring(i*2, 2), 16); 
				} 
				catch	
				{
					// A pair that is not valid hex becomes 0 instead of failing, so "zz01" gives {
					// 0x00, 0x01 }.
					bytes[i] = 0;
				}
			}
			return bytes;
		}

        public static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // An empty string is rejected with the same exception type as null.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            byte[] encrypted;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = Key;
            des.IV = IV;
            // Create a encrytor to perform the stream transform.
            ICryptoTransform encryptor = des.CreateEncryptor();

            // Create the streams used for encryption.
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // Read only after the writer's using block ends: disposing it closes the
                    // CryptoStream, which writes the final padded block into msEncrypt.
                    encrypted = msEncrypt.ToArray();
                }
            }
            return encrypted;
        }

        public static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            string plaintext = null;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = Key;
            des.IV = IV;
            ICryptoTransform decryptor = des.CreateDecryptor();
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // With a wrong key or damaged input the padding check on the final block
                        // can throw here, which GetKeyname catches.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
            return plaintext;
        }
    }
}
