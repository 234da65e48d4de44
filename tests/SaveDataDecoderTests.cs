/*
 * Checks that SaveDataDecoder.DecryptAndDecompress keeps reading the deflate stream after a short
 * read and returns every byte.
 */
using System;
using System.IO;
using System.IO.Compression;
using App.Core;
using Xunit;

namespace AngryBirdsScoreSaver.Tests
{
    public class SaveDataDecoderTests
    {
        [Fact]
        public void DecryptAndDecompress_InflatesAllTheData_ThoughTheDeflateStreamReturnsShortReads()
        {
            // Random bytes don't compress, so the deflate data spans several of the stream's input buffers.
            byte[] data = new byte[50000];
            new Random(1).NextBytes(data);
            MemoryStream input = new MemoryStream();
            // One leading byte 0x2 goes ahead of the raw deflate data.
            input.WriteByte(0x2);
            // leaveOpen is true, so disposing the deflater flushes the last block without closing
            // input.
            using (DeflateStream deflater = new DeflateStream(input, CompressionMode.Compress, true))
            {
                deflater.Write(data, 0, data.Length);
            }

            input.Position = 0;

            Assert.Equal(data, SaveDataDecoder.DecryptAndDecompress(input));
        }
    }
}
