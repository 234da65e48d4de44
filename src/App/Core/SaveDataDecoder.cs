/*
 * Turns a save-data stream into a byte array according to a leading flags byte. Bit 0 means an
 * 8-byte DES IV and an 8-byte key follow, and the rest is decrypted into a shared buffer. Bit 1
 * means the data, decrypted or raw, is inflated with Deflate into a second shared buffer. Both
 * buffers are static and reused across calls, so every call runs under one lock. Each call returns
 * a fresh array copied from them.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace App.Core
{
    /// <summary>
    /// All state is static, so the class is used only through DecryptAndDecompress.
    /// </summary>
    internal class SaveDataDecoder
    {
        /// <summary>
        /// Lock object that serializes every use of the two shared buffers.
        /// </summary>
        private static object syncRoot;
        /// <summary>
        /// Reused output buffer for inflation; it is created on first use and then emptied at the
        /// start of each decompression.
        /// </summary>
        private static MemoryStream inflateBuffer;
        private static MemoryStream decryptBuffer;
        /// <summary>
        /// Int32.MinValue is a sentinel meaning "size the first inflate buffer from the source
        /// length".
        /// </summary>
        private static int inflateCapacity = Int32.MinValue;
        /// <summary>
        /// Int32.MaxValue is a sentinel meaning "size the first decrypt buffer from the input
        /// length".
        /// </summary>
        private static int decryptCapacity = Int32.MaxValue;

        /// <summary>
        /// Leaves both buffers unallocated; each is created lazily inside the lock the first time
        /// its branch runs.
        /// </summary>
        static SaveDataDecoder()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            syncRoot = new object();
        }

        /// <summary>
        /// Decodes the given stream.
        /// If it was encrypted and/or compressed it will be decoded.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>The decoded data, or the original data if not decoded.</returns>
        internal static byte[] DecryptAndDecompress(Stream input)
        {
            // Held for the whole decode, because both the shared buffers and the returned copies
            // must not interleave with another call.
            lock (syncRoot)
            {
                Stream source = input;
                MemoryStream result = null;
                // On an empty stream ReadByte returns -1, which this cast turns into 0xFF, so both
                // flag bits read as set.
                byte flags = (byte)input.ReadByte();
                #region Decrypt encrypted data.
                /*
                 * 1 set Encrypted
                 * 1 clear Not Encrypted
                 */
                if ((flags & 0x1) != 0)
                {
                    // Header layout after the flags byte is 8 IV bytes, then 8 key bytes, then
                    // ciphertext to the end of the stream.
                    DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                    byte[] iv = new byte[8];
                    input.Read(iv, 0, 8);
                    des.IV = iv;
                    byte[] key = new byte[8];
                    input.Read(key, 0, 8);
                    bool keyIsEmpty = true;

                    foreach (byte keyByte in key)
                    {
                        if (keyByte != 0)
                        {
                            keyIsEmpty = false;
                            break;
                        }
                    }

                    // An all-zero key field is replaced by the executing assembly's public key
                    // token.
                    if (keyIsEmpty)
                    {
                        key = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                    }

                    des.Key = key;

                    if (decryptBuffer == null)
                    {
                        // The first buffer gets the whole input length as its capacity. Later
                        // calls reuse it whatever its size.
                        if (decryptCapacity == Int32.MaxValue)
                        {
                            decryptBuffer = new MemoryStream((int)input.Length);
                        }
                        else
                        {
                            decryptBuffer = new MemoryStream(decryptCapacity);
                        }
                    }

                    // Position and length are reset so output from an earlier call cannot leak
                    // into this one.
                    decryptBuffer.Position = 0;
                    decryptBuffer.SetLength(0);
                    ICryptoTransform decryptor = des.CreateDecryptor();
                    int inputBlockSize = decryptor.InputBlockSize;
                    int outputBlockSize = decryptor.OutputBlockSize;
                    byte[] outputBlock = new byte[outputBlockSize];
                    byte[] inputBlock = new byte[inputBlockSize];
                    // Absolute position just past the 17 header bytes. The loop below compares it
                    // against the stream length.
                    int position = (int)input.Position;

                    // The strict < always leaves 1 to 8 bytes for TransformFinalBlock. For
                    // example, with a 41-byte stream and 8-byte blocks, position moves 17 → 25 →
                    // 33, then the final 8 bytes go to the final block.
                    while (position + inputBlockSize < input.Length)
                    {
                        input.Read(inputBlock, 0, inputBlockSize);
                        int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                        decryptBuffer.Write(outputBlock, 0, written);
                        position += inputBlockSize;
                    }

                    input.Read(inputBlock, 0, (int)(input.Length - position));
                    // The final transform handles the last block and removes DES padding, so it
                    // can return fewer bytes than it was given.
                    byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                    decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                    // Rewinding makes the decompression step read the plaintext from its start
                    // rather than from its end.
                    source = decryptBuffer;
                    source.Position = 0;
                    result = decryptBuffer;
                }
                #endregion
                #region Decompress compressed data.
                /* 
                 * 2 > 0 deflate
                 * 2 = 0 None
                 */
                if ((flags & 0x2) != 0)
                {
                    // Any failure while inflating is swallowed. Result then keeps its earlier
                    // value: the decrypted buffer if decryption ran, otherwise null.
                    try
                    {
                        if (inflateBuffer == null)
                        {
                            if (inflateCapacity == Int32.MinValue)
                            {
                                // The first inflate buffer is sized at twice the source length. It
                                // is a MemoryStream, so it still grows if the inflated data is
                                // larger.
                                inflateBuffer = new MemoryStream((int)source.Length * 2);
                            }
                            else
                            {
                                inflateBuffer = new MemoryStream(inflateCapacity);
                            }
                        }

                        inflateBuffer.Position = 0;
                        inflateBuffer.SetLength(0);
                        // Reads from the decrypted buffer when bit 0 was set, otherwise straight
                        // from the input stream.
                        DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
                        int chunkSize = 1000;
                        byte[] chunk = new byte[chunkSize];
                        int chunkRead;

                        // Copies in 1000-byte chunks until Read returns 0, which marks the end of
                        // the deflate data.
                        do
                        {
                            chunkRead = inflater.Read(chunk, 0, chunkSize);

                            if (chunkRead > 0)
                            {
                                inflateBuffer.Write(chunk, 0, chunkRead);
                            }
                        }
                        while (chunkRead > 0);

                        result = inflateBuffer;
                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion
                // ToArray copies the bytes out, so the caller's array stays valid after the shared
                // buffer is reset by a later call.
                if (result != null)
                {
                    return result.ToArray();
                }
                else
                {
                    // With neither flag set, the bytes after the flags byte are returned
                    // unchanged.
                    byte[] remaining = new byte[input.Length - input.Position];
                    input.Read(remaining, 0, remaining.Length);
                    return remaining;
                }
            }
        }
    }
}
