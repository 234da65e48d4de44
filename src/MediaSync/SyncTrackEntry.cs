/*
 * Holds one track's metadata and keeps it in two-way membership with its playlist, album, artist,
 * genre and podcast objects. Each of those setters removes the entry from the collection it leaves
 * and adds it to the one it joins. Title and FilePath together determine SafeFileName, and each of
 * them recomputes it whenever it is set. The constructor assigns every value through these
 * setters, so a new entry registers itself with each non-null collection as it is built.
 */
using WelteVio.Media;
using System;
using System.IO;

namespace MediaSync
{
    public sealed class SyncTrackEntry
    {
        private string title;

        private string safeFileName;

        private AlbumSet playlist;

        private Album album;

        private Artist artist;

        private ComposerSet genre;

        private LocationSet podcast;

        TracksSectionType sectionType;

        private string filePath;

        private long size;

        private System.DateTime lastModified;

        /// <summary>
        /// This array is filled once by the static constructor and shared by all entries, and its
        /// contents depend on the platform.
        /// </summary>
        private static char[] invalidFileNameChars;

        public string Title
        {
            get
            {
                return this.title;
            }
            private set
            {
                this.title = value;
                // SafeFileName depends on both title and filePath, so both setters recompute it.
                this.UpdateSafeFileName();
            }
        }

        public string SafeFileName
        {
            get
            {
                return this.safeFileName;
            }
        }

        public AlbumSet Playlist
        {
            get
            {
                return this.playlist;
            }
            private set
            {
                // A reference that does not change skips the remove and re-add. Assigning null
                // only detaches the entry from its current collection.
                if (this.playlist != value)
                {
                    if (this.playlist != null)
                    {
                        this.playlist.RemoveTrack(this);
                    }
                    this.playlist = value;
                    if (value != null)
                    {
                        value.AddTrack(this);
                    }
                }
            }
        }

        public Album Album
        {
            get
            {
                return this.album;
            }
            private set
            {
                // Album, Artist, Genre and Podcast follow the same detach-then-attach pattern as
                // Playlist.
                if (this.album != value)
                {
                    if (this.album != null)
                    {
                        this.album.RemoveTrack(this);
                    }
                    this.album = value;
                    if (value != null)
                    {
                        value.AddTrack(this);
                    }
                }
            }
        }

        public Artist Artist
        {
            get
            {
                return this.artist;
            }
            private set
            {
                if (this.artist != value)
                {
                    if (this.artist != null)
                    {
                        this.artist.RemoveTrack(this);
                    }
                    this.artist = value;
                    if (value != null)
                    {
                        value.AddTrack(this);
                    }
                }
            }
        }

        public ComposerSet Genre
        {
            get
            {
                return this.genre;
            }
            private set
            {
                if (this.genre != value)
                {
                    if (this.genre != null)
                    {
                        this.genre.RemoveTrack(this);
                    }
                    this.genre = value;
                    if (value != null)
                    {
                        value.AddTrack(this);
                    }
                }
            }
        }

        public LocationSet Podcast
        {
            get
            {
                return this.podcast;
            }
            private set
            {
                if (this.podcast != value)
                {
                    if (this.podcast != null)
                    {
                        this.podcast.RemoveTrack(this);
                    }
                    this.podcast = value;
                    if (value != null)
                    {
                        value.AddTrack(this);
                    }
                }
            }
        }

        public TracksSectionType SectionType
        {
            get
            {
                return this.sectionType;
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            private set
            {
                this.filePath = value;
                // SafeFileName depends on both title and filePath, so both setters recompute it.
                this.UpdateSafeFileName();
            }
        }

        public long Size
        {
            get
            {
                return this.size;
            }
        }

        public System.DateTime LastModified
        {
            get
            {
                return this.lastModified;
            }
        }

        static SyncTrackEntry()
        {
            SyncTrackEntry.invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
        }

        internal SyncTrackEntry(string title, AlbumSet playlist, Album album, Artist artist, ComposerSet genre, LocationSet podcast, TracksSectionType sectionType, string filePath, long size, System.DateTime lastModified)
        {
            // Title is set before FilePath, so the first recomputation sees a null filePath and
            // yields null; setting FilePath produces the real name. The collections receive
            // AddTrack before FilePath, size and lastModified are assigned, so during that call
            // they see those fields still at their defaults.
            this.Title = title;
            this.Playlist = playlist;
            this.Album = album;
            this.Artist = artist;
            this.Genre = genre;
            this.Podcast = podcast;
            this.sectionType = sectionType;
            this.FilePath = filePath;
            this.size = size;
            this.lastModified = lastModified;
        }

        /// <summary>
        /// Rebuilds SafeFileName from the title and the path's extension. For example, title "A/B"
        /// with path "music/song.mp3" becomes "A_B.mp3".
        /// </summary>
        private void UpdateSafeFileName()
        {
            // If either part is missing, no name can be formed, so the result is null rather than
            // a partial name.
            if (this.title == null || this.filePath == null)
            {
                this.safeFileName = null;
                return;
            }
            string text = this.title;
            for (int i = 0; i < SyncTrackEntry.invalidFileNameChars.Length; i++)
            {
                // Each invalid character becomes '_', so the result keeps the title's length.
                text = text.Replace(SyncTrackEntry.invalidFileNameChars[i], '_');
            }
            // Only the extension comes from the path; GetExtension includes the leading dot and
            // returns an empty string when the path has none.
            this.safeFileName = text + System.IO.Path.GetExtension(this.filePath);
        }
    }
}
