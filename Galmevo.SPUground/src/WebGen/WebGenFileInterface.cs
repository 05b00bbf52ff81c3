/*
 * Reads and writes a zip container holding one entry named by innerFileName. That entry holds the
 * serialized WirelessDto as JSON text, either plain or replaced by WebGenCrypto's Base64
 * ciphertext. Readers copy the entry into memory, treat it as encrypted when its first byte is not
 * '{', and decrypt it if so. They then deserialize it, return the raw JSON or cut out the pattern
 * object. ReadStream also recomputes a CRC over that pattern text and compares it with the dto's
 * Fingerprint. Writers truncate the target stream and write a fresh archive, so output written
 * with encrypt true or false reads back through the same detection.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Classes;

namespace Galmevo.SPUground.WebGen
{
    public static class WebGenFileInterface
    {
        private static readonly string innerFileName = "blast";
        public static string outerExtension = ".lgf";

        public static WirelessDto ReadFile(string outerFile, out bool encrypted, out bool goodFingerprint)
        {
            // FileShare.ReadWrite lets the file be read while another process holds it open for
            // writing.
            using (var stream = new FileStream(outerFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return ReadStream(stream, out encrypted, out goodFingerprint);
            }
        }

        public static WirelessDto ReadStream(Stream stream, out bool encrypted, out bool goodFingerprint)
        {
            // leaveOpen is true, so disposing the archive does not close the caller's stream.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                // The entry name must match exactly; if no entry matches, the method returns null
                // and reports both flags as false.
                var entry = archive.Entries.FirstOrDefault(x => x.FullName == innerFileName);

                if (entry != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        entry.Open().CopyTo(ms);
                        // GetBuffer exposes the underlying array, so index 0 is the first copied
                        // byte. An empty entry leaves that array empty, and this indexing throws.
                        // Base64 text never contains '{', so ciphertext written by WriteStream is
                        // always detected. Plain text that starts with any other byte, such as a
                        // byte order mark, would be sent to decryption.
                        encrypted = ms.GetBuffer()[0] != '{';
                        // CopyTo leaves the position at the end, so the stream must be rewound
                        // before it is decrypted or read.
                        ms.Position = 0;

                        // Decrypt reads and disposes ms, then returns a new stream holding the
                        // JSON text.
                        var stream2 = encrypted ? WebGenCrypto.Decrypt(ms) : ms;                        
                        stream2.Position = 0;                        

                        using (var sr = new StreamReader(stream2))
                        {
                            var fullJson = sr.ReadToEnd();

                            // Write full json
                            {
                                // Only when a debugger is attached and that folder exists, the
                                // decrypted JSON is dumped to a fixed file for inspection.
                                if (System.Diagnostics.Debugger.IsAttached && Directory.Exists(@"c:\projects"))
                                {
                                    File.WriteAllText(@"c:\projects\fullJson.json", fullJson);
                                }
                            }

                            // The CRC covers the exact pattern text as it appears in the file,
                            // including its whitespace, so reformatting the JSON changes the
                            // result.
                            var patternString = GetPatternString(fullJson);
                            var calculateCrc32Ccitt = WebGenCrc32.calculateCrc32Ccitt(patternString);

                            var wirelessDto = JsonConvert.DeserializeObject<WirelessDto>(fullJson);

                            // Comparing as hex numbers ignores letter case and leading zeros, so
                            // "0A1B" and "a1b" both parse to 2587. If either side can't be parsed
                            // as a hexadecimal int, for example a null Fingerprint, the two
                            // strings are compared exactly instead.
                            if(int.TryParse(calculateCrc32Ccitt, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var numCalc) && int.TryParse(wirelessDto.Fingerprint, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var numFile))
                            {
                                goodFingerprint = numCalc == numFile;
                            }
                            else
                            {
                                goodFingerprint = calculateCrc32Ccitt == wirelessDto.Fingerprint;
                            }
                            
                            return wirelessDto;
                        }
                    }
                }
            }

            encrypted = false;
            goodFingerprint = false;

            return null;
        }

        /// <summary>
        /// Uses the same entry lookup and encryption detection as ReadStream, but returns the
        /// decrypted JSON text without deserializing it or checking the fingerprint. Returns null
        /// when the entry is missing.
        /// </summary>
        public static string ReadFullJson(string outerFile)
        {
            using (var stream = new FileStream(outerFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
                {
                    var entry = archive.Entries.FirstOrDefault(x => x.FullName == innerFileName);

                    if (entry != null)
                    {
                        using (var ms = new MemoryStream())
                        {
                            entry.Open().CopyTo(ms);
                            var encrypted = ms.GetBuffer()[0] != '{';
                            ms.Position = 0;
                            
                            var stream2 = encrypted ? WebGenCrypto.Decrypt(ms) : ms;
                            stream2.Position = 0;

                            using (var sr = new StreamReader(stream2))
                            {
                                return sr.ReadToEnd();
                            }
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>Extract the pattern json string from the input file </summary>
        public static string ReadPatternString(string filename)
        {
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return ReadPatternString(stream);
            }
        }

        // Reads the pattern json string from the zip stream
        static string ReadPatternString(Stream stream)
        {
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                var entry = archive.Entries.FirstOrDefault(x => x.FullName == innerFileName);

                if (entry != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        entry.Open().CopyTo(ms);
                        var encrypted = ms.GetBuffer()[0] != '{';
                        ms.Position = 0;

                        var stream2 = encrypted ? WebGenCrypto.Decrypt(ms) : ms;
                        stream2.Position = 0;

                        using (var sr = new StreamReader(stream2))
                        {
                            var s = sr.ReadToEnd();
                            return GetPatternString(s);
                        }
                    }
                }
            }

            return null;
        }

        static string GetPatternString(string s)
        {
            // Takes the first occurrence of "pattern" anywhere in the text, then the first '{'
            // after it. If either is missing, the index becomes -1 and the next lookup or indexing
            // throws.
            var start = s.IndexOf("pattern");
            start = s.IndexOf('{', start);
            var end = -1;

            var count = 0;
            var patternStart = -1;
            
            // Counts brace depth from that '{' until it returns to zero, recording the last '}'
            // seen as the end; braces inside string values are counted too. For {"a":{"b":1}} the
            // depth goes 1, 2, 1, 0 and the whole object is returned.
            do
            {
                if (s[start] == '{')
                {
                    if (patternStart == -1)
                    {
                        patternStart = start;
                    }

                    count++;
                }
                else if (s[start] == '}')
                {
                    count--;
                    end = start;
                }

                start++;

            } while (count != 0 && start < s.Length);

            // Returns null whenever the scan has reached s.Length, which includes the case where
            // the closing brace is the last character. The pattern object must therefore be
            // followed by at least one more character, such as an enclosing object's '}'.
            if (start >= s.Length)
            {
                return null;
            }

            return s.Substring(patternStart, end - patternStart + 1);
        }
        
        public static void WriteFile(string outerFile, WirelessDto wirelessDto, bool encrypt)
        {
            // FileMode.Create replaces any existing file at that path.
            using (var stream = new FileStream(outerFile, FileMode.Create))
            {
                WriteStream(stream, wirelessDto, encrypt);
            }
        }

        public static void WriteStream(Stream stream, WirelessDto wirelessDto, bool encrypt)
        {
            // JsonConvertEx produces the text that the readers later parse back with JsonConvert.
            WriteStream(stream, JsonConvertEx.SerializeObject(wirelessDto), encrypt);
        }

        static void WriteStream(Stream stream, string wirelessDtoJson, bool encrypt)
        {
            // Clearing the stream first stops bytes from a longer earlier archive trailing after
            // the new one. It requires a seekable, writable stream.
            stream.SetLength(0); // Overwrite existing file
            stream.Position = 0;

            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                // The single entry is named innerFileName, the name every reader looks up.
                var readmeEntry = archive.CreateEntry(innerFileName);

                // A default StreamWriter writes UTF-8 without a byte order mark, so plain JSON
                // starts with its own first character, which the readers test for '{'. Disposing
                // the writer closes the entry before the archive is completed on its own disposal.
                using (var sw = new StreamWriter(readmeEntry.Open()))
                {
                    if (encrypt)
                    {
                        sw.Write(WebGenCrypto.Encrypt(wirelessDtoJson));
                    }
                    else
                    {
                        sw.Write(wirelessDtoJson);
                    }
                }
            }
        }


    }
}
