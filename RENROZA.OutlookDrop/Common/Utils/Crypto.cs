/*
 * Encrypts and decrypts strings with Rijndael, using a key derived from a shared secret and a
 * fixed salt. The random IV travels inside the Base64 output. EncryptStringAES writes a 4-byte IV
 * length, then the IV, then the ciphertext, and DecryptStringAES reads them back in that order
 * through ReadByteArray. Decryption works only with the same secret.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace RENROZA.OutlookDrop.Common.Utils
{
    public class Crypto
    {

        /// <summary>
        /// Fixed bytes set in the constructor; using the same salt on both sides lets decryption
        /// derive the same key.
        /// </summary>
        internal byte[] salt;

        internal string secretKey;

        /// <summary>
        /// The secret is only stored here; a null or empty secret throws later, on each encrypt or
        /// decrypt call.
        /// </summary>
        public Crypto(string sharedSecretKey)
        {
            salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            secretKey = sharedSecretKey;
        }

        #region METHODS

        public string EncryptStringAES(string unencryptedText)
        {
            if (string.IsNullOrEmpty(unencryptedText))
            {
                throw new ArgumentNullException("EncryptStringAES: The string null or empty!");
            }
            if (string.IsNullOrEmpty(secretKey))
            {
                throw new ArgumentNullException("localSharedKey is null");
            }
           
            string encryptedStr = null;
            RijndaelManaged cSPEncrypt = null;
            
            try
            {
                Rfc2898DeriveBytes k1 = new Rfc2898DeriveBytes(secretKey, salt);

                cSPEncrypt = new RijndaelManaged();

                // KeySize is in bits, so the default 256 gives 256 / 8 = 32 key bytes from the
                // derived stream.
                cSPEncrypt.Key = k1.GetBytes(cSPEncrypt.KeySize / 8);

                // No IV is set, so RijndaelManaged supplies a random one; it differs per call and
                // must be stored with the output.
                ICryptoTransform encryptor = cSPEncrypt.CreateEncryptor(cSPEncrypt.Key, cSPEncrypt.IV);

                using (MemoryStream memStreamEncrypt = new MemoryStream())
                {
                    // The length prefix holds 16 for the default block size, followed by the IV
                    // bytes.
                    memStreamEncrypt.Write(BitConverter.GetBytes(cSPEncrypt.IV.Length), 0, 4);
                    memStreamEncrypt.Write(cSPEncrypt.IV, 0, cSPEncrypt.IV.Length);

                    using (CryptoStream cSEncrypt = new CryptoStream(memStreamEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sWEncrypt = new StreamWriter(cSEncrypt))
                        {
                            sWEncrypt.Write(unencryptedText);
                        }
                    }
                    // ToArray runs after the writer and CryptoStream are disposed, because the
                    // final padded block is flushed only then; a closed MemoryStream still allows
                    // ToArray.
                    encryptedStr = Convert.ToBase64String(memStreamEncrypt.ToArray());
                }
            }
            finally
            {
                if (cSPEncrypt != null)
                {
                    cSPEncrypt.Clear();
                }
            }
            return encryptedStr;
        }

        public string DecryptStringAES(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                throw new ArgumentNullException("DecryptStringAES: the string is null or empty");
            }
            if (string.IsNullOrEmpty(secretKey))
            {
                throw new ArgumentNullException("localSharedKey is null");
            }
            
            RijndaelManaged cSPDecrypt = null;
            string decryptedStr = null;

            try
            {
                Rfc2898DeriveBytes k2 = new Rfc2898DeriveBytes(secretKey, salt);

                using (MemoryStream memStreamDecrypt = new MemoryStream(Convert.FromBase64String(encryptedText)))
                {
                    cSPDecrypt = new RijndaelManaged();

                    // The same secret and salt give the same key bytes as in EncryptStringAES; a
                    // different secret usually fails as a padding error while reading.
                    cSPDecrypt.Key = k2.GetBytes(cSPDecrypt.KeySize / 8);

                    // Consumes the length prefix and the IV, leaving the stream at the ciphertext
                    // the CryptoStream below reads.
                    cSPDecrypt.IV = ReadByteArray(memStreamDecrypt);

                    ICryptoTransform decryptor = cSPDecrypt.CreateDecryptor(cSPDecrypt.Key, cSPDecrypt.IV);

                    using (CryptoStream cSDecrypt = new CryptoStream(memStreamDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader sReader = new StreamReader(cSDecrypt))
                        {
                            decryptedStr = sReader.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                if (cSPDecrypt != null)
                {
                    cSPDecrypt.Clear();
                }
            }
            return decryptedStr;
        }

        /// <summary>
        /// Reads a 4-byte length, then that many bytes; for example, a prefix of 16 returns the
        /// next 16 bytes. A short read of either part throws.
        /// </summary>
        private byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[4];

            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];

            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }
            return buffer;
        }

     #endregion
    }
}
