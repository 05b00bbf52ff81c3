/*
 * Encrypts and decrypts text with Rijndael in CBC mode with PKCS7 padding, using one fixed key and
 * IV shared by every call, and passes ciphertext around as Base64 text. The string methods do the
 * cipher work. The stream overloads read their whole input as text, run the matching string method
 * and return a new memory stream at position 0 holding the result. Passing Encrypt output to
 * Decrypt gives back the original string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Galmevo.SPUground.WebGen
{
    public class WebGenCrypto
    {
        // ReSharper disable once InconsistentNaming
        private static string keyString = "KEY_PLACEHOLDER_32_CHARACTERS___";
        // ReSharper disable once InconsistentNaming
        private static string ivString = "IV_PLACEHOLDER16";

        // ReSharper disable once InconsistentNaming
        private static int blockSize = 128;
        // ReSharper disable once InconsistentNaming
        private static int keySize = 256;

        // ReSharper disable once InconsistentNaming
        private static readonly byte[] Key = Encoding.ASCII.GetBytes(keyString);
        // ReSharper disable once InconsistentNaming
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes(ivString);

        /// <summary>
        /// Reads the entire input as text and disposes that stream, then returns a new stream
        /// holding the Base64 ciphertext.
        /// </summary>
        public static Stream Encrypt(Stream plainStream)
        {
            var input = Encrypt(StreamToString(plainStream));

            return StringToStream(input);
        }

        /// <summary>Encrypts string containing plain text using key and iv strings and returns the result for passing to the other machine</summary>
        public static string Encrypt(string plainString)
        {
            using (var rijndaelManaged = new RijndaelManaged {Key = Key, IV = Iv, Mode = CipherMode.CBC})
            {
                rijndaelManaged.BlockSize = blockSize;
                rijndaelManaged.KeySize = keySize;
                rijndaelManaged.Padding = PaddingMode.PKCS7;

                using (var memoryStream = new MemoryStream())
                {
                    // The encryptor is built from the static Key and Iv passed in directly, so the
                    // transform uses them whatever the instance's own Key and IV properties hold
                    // after the size settings.
                    using (var cryptoStream = new CryptoStream(memoryStream, rijndaelManaged.CreateEncryptor(Key, Iv), CryptoStreamMode.Write))
                    {
                        // UTF-8 here matches the UTF-8 default of the StreamReader in Decrypt, so
                        // non-ASCII text survives the round trip.
                        var toEncrypt = Encoding.UTF8.GetBytes(plainString);

                        cryptoStream.Write(toEncrypt, 0, toEncrypt.Length);
                        // Writes the final padded block before ToArray; without it the last block
                        // would be missing. PKCS7 always adds 1 to 16 bytes, so 20 bytes of UTF-8
                        // become 32 bytes (44 Base64 characters), and an empty string still gives
                        // 16 bytes (24 characters).
                        cryptoStream.FlushFinalBlock();

                        return Convert.ToBase64String(memoryStream.ToArray());
                    }
                }
            }
        }

        public static Stream Decrypt(Stream encryptedStream)
        {
            var input = Decrypt(StreamToString(encryptedStream));

            return StringToStream(input);
        }
        /// <summary>Decrypts string containing base64 encrypted text received from the other machine using key and iv strings</summary>
        public static string Decrypt(string encryptedString)
        {
            using (var rijndaelManaged = new RijndaelManaged{Key = Key, IV = Iv, Mode = CipherMode.CBC})
            {
                rijndaelManaged.BlockSize = blockSize;
                rijndaelManaged.KeySize = keySize;
                rijndaelManaged.Padding = PaddingMode.PKCS7;

                // FromBase64String throws FormatException on text that is not Base64, and a wrong
                // key or damaged data normally fails padding removal with a
                // CryptographicException.
                using (var memoryStream = new MemoryStream(Convert.FromBase64String(encryptedString)))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, rijndaelManaged.CreateDecryptor(Key, Iv), CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }

        private static Stream StringToStream(string inputString)
        {
            var theResult = new MemoryStream();

            // The writer is flushed but not disposed, because disposing it would also close
            // theResult before the caller reads it.
            var writer = new StreamWriter(theResult);
            writer.Write(inputString);
            writer.Flush();
            theResult.Position = 0; // It needs to be read

            return theResult;
        }

        private static string StreamToString(Stream stream)
        {
            // Disposing the reader also disposes the stream passed in, so callers can't reuse that
            // stream afterwards.
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
