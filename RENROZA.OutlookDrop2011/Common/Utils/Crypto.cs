using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace RENROZA.OutlookDrop.Common.Utils
{
    // this class is used for encryption and decryption of strings 
    //
    public class Crypto
    {
        // We just need a salt. The salt does not need to be secret.
        // We can store it right here. Another class, or resource, that uses 
        // this EncryptionHelper class, should have the same exact salt to 
        // ensure that the encrypted string created with one instance is 
        // takens byt the other instance.
        //
        internal byte[] salt; 

        // Pass Phrases can be any size. SO WE HASH the 
        // so we store the key in this variable.
        //
        internal string sharedSecret = null;

        // used to create salt and Passphrase
        //
        public Crypto(string sharedSecretKey)
        {
            // Salt and shared secret must match across every instance that decrypts this output.
            salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
            this.sharedSecret = sharedSecretKey;
        }

        /// <summary>
        /// Output layout is Base64 of a 4-byte IV length, the IV, then the ciphertext;
        /// DecryptStringAES reads it back in that order.
        /// </summary>
        public string EncryptStringAES(string unencryptedText)
        {

            // Empty input throws rather than producing an empty ciphertext.
            if (string.IsNullOrEmpty(unencryptedText))
                throw new ArgumentNullException("unencryptedText");
            if (string.IsNullOrEmpty(this.sharedSecret))
                throw new ArgumentNullException("mPassPhrase");

            string encryptedText = null;

            // Length prefix is a 4-byte Int32 from BitConverter, in the machine's byte order.
            int valueLength = 4;
            RijndaelManaged RijndaelCipher = null;
            try
            {
                // Key derivation uses the Rfc2898DeriveBytes default iteration count, so both
                // sides must use the same constructor to get equal keys.
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(this.sharedSecret, this.salt);

                // Create a RijndaelManaged object
                RijndaelCipher = new RijndaelManaged();

                // KeySize defaults to 256 bits, giving 32 derived key bytes.
                RijndaelCipher.Key = deriveBytes.GetBytes(RijndaelCipher.KeySize / 8);

                // The IV is generated randomly per call, so the same text encrypts differently
                // each time and the IV must travel with the data.
                ICryptoTransform Encrypt = RijndaelCipher.CreateEncryptor(RijndaelCipher.Key, RijndaelCipher.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    // Prefix the data with the length of the IV,
                    // followed by the IV itself.
                    //
                    msEncrypt.Write(BitConverter.GetBytes(RijndaelCipher.IV.Length), 0, valueLength);
                    msEncrypt.Write(RijndaelCipher.IV, 0, RijndaelCipher.IV.Length);

                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, Encrypt, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {

                            //Write all data to the stream.
                            swEncrypt.Write(unencryptedText);
                        }
                    }

                    // Read only after the CryptoStream is disposed, since disposal writes the
                    // final padded block.
                    encryptedText = Convert.ToBase64String(msEncrypt.ToArray());

                } // end using

            } // end try
            finally
            {
                // Clear the RijndaelManaged object.
                if (RijndaelCipher != null)
                    RijndaelCipher.Clear();
            } // end finally

            return encryptedText;
        }

        /// <summary>
        /// Decrypts a base64 encoded string that was produced by EncryptStringAES.
        /// </summary>
        /// <param name="encryptedText">The string that you want to decrypt</param>
        /// <returns>A string that contains the decrypted data</returns>
        public string DecryptStringAES(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
                throw new ArgumentNullException("encryptedText");
            if (string.IsNullOrEmpty(this.sharedSecret))
                throw new ArgumentNullException("mPassPhrase");

            // Declare the RijndaelManaged object
            // used to decrypt the data.
            RijndaelManaged RijndaelCipher = null;
            string unencryptedText = null;

            try
            {
                // A new derivation object each call so GetBytes starts from the beginning and
                // yields the same key as encryption.
                Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(this.sharedSecret, this.salt);

                // Convert the encrypted string from base64 to bytes
                byte[] encryptedData = Convert.FromBase64String(encryptedText);

                // new stream to read cipher text
                //
                using (MemoryStream msDecrypt = new MemoryStream(encryptedData))
                {
                    // Create a RijndaelManaged object
                    // with the specified key and IV.
                    RijndaelCipher = new RijndaelManaged();
                    // Key is set before the IV is read so the derived bytes match those used by
                    // EncryptStringAES.
                    RijndaelCipher.Key = deriveBytes.GetBytes(RijndaelCipher.KeySize / 8);

                    // Get bytes from cipher text
                    //
                    RijndaelCipher.IV = ReadByteArray(msDecrypt);

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform Decrypt = RijndaelCipher.CreateDecryptor(RijndaelCipher.Key, RijndaelCipher.IV);

                    // Create the streams used for decryption.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, Decrypt, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            unencryptedText = srDecrypt.ReadToEnd();
                        }
                    }

                } // end using

            } // end try
            finally
            {
                // Clear the RijndaelManaged object
                if (RijndaelCipher != null)
                    RijndaelCipher.Clear();
            } // end finally

            return unencryptedText;
        }

        /// <summary>
        /// Reads a 4-byte Int32 length prefix and then exactly that many bytes; a short read of
        /// either throws.
        /// </summary>
        private byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[4];
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            // Example: for a 16-byte IV the prefix is 10 00 00 00 on little-endian machines,
            // giving a 16-byte buffer.
            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }

            return buffer;
        }
    }
}
