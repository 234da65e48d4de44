/*
 * Parses a list block whose header carries an extra 32-bit type code after the base header fields.
 * ReadBlockType maps that code onto ListBlockType. ReadPayload then uses it: for Tracks and Albums
 * it reads one nested block, and for every other type it keeps the payload as raw bytes.
 * ReadPayload relies on blockType already being set; otherwise it stays at its default of Unknown
 * and the payload is read as raw bytes.
 */
using System;
using System.IO;

namespace MediaSync
{
    internal sealed class MediaListBlock : MediaBlock
    {
        /// <summary>
        /// Value 6 has no member, so a code of 6 is treated as Unknown.
        /// </summary>
        public enum ListBlockType : int
        {
            Unknown = 0,
            Tracks = 1,
            Playlists = 2,
            Podcasts = 3,
            Albums = 4,
            SmartPlaylists = 5,
            Artists = 7,
        }

        protected MediaListBlock.ListBlockType blockType;

        protected RecordBase contentBlock;

        protected byte[] rawData;

        public MediaListBlock.ListBlockType BlockType
        {
            get
            {
                return this.blockType;
            }
        }

        public RecordBase Content
        {
            get
            {
                return this.contentBlock;
            }
        }

        protected override void ReadPayload(System.IO.BinaryReader reader)
        {
            base.ReadPayload(reader);
            // The nested block is cast to RecordBase, so a nested block of any other type throws
            // InvalidCastException here.
            if (this.blockType == MediaListBlock.ListBlockType.Tracks || this.blockType == MediaListBlock.ListBlockType.Albums)
            {
                this.contentBlock = (RecordBase)MediaBlock.ReadBlock(reader);
                return;
            }
            // This keeps the bytes left after the header; for example, totalSize 100 and
            // headerSize 12 reads 88 bytes.
            this.rawData = reader.ReadBytes(this.totalSize - this.headerSize);
        }

        protected override void ReadBlockType(System.IO.BinaryReader reader)
        {
            base.ReadBlockType(reader);
            int num = reader.ReadInt32();
            // Codes with no member fall back to Unknown instead of being cast to an undefined enum
            // value.
            if (System.Enum.IsDefined(typeof(MediaListBlock.ListBlockType), num))
            {
                this.blockType = (MediaListBlock.ListBlockType)num;
                return;
            }
            this.blockType = MediaListBlock.ListBlockType.Unknown;
        }
    }
}
