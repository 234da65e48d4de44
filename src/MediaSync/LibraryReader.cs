/*
 * Turns a device's media database file into a MediaLibrary of track entries grouped into sections
 * by media kind. LoadLibrary copies the file into memory, parses it into blocks with ChunkReader,
 * and passes those blocks to BuildLibrary. BuildLibrary walks the track records and resolves each
 * track's text fields with sort-field fallbacks, plus its album-list entry and its section. It
 * reuses a section's existing album, album-artist, genre, composer and location objects where
 * names match, then adds one SyncTrackEntry per track. Either method returns null when its input
 * cannot be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MediaSync
{
    public sealed class LibraryReader
    {
        /// <summary>
        /// Returns null when databaseFile is null or when CopyTo reports failure; otherwise the
        /// whole file is parsed from an in-memory copy, so the source is read only once.
        /// </summary>
        public static MediaLibrary LoadLibrary(DatabaseFile databaseFile)
        {
            MediaLibrary library;
            MemoryStream stream = new MemoryStream();
            if (databaseFile != null &&
                databaseFile.CopyTo(stream, 4096, false))
            {
                // Copying into the stream leaves its position after the written bytes, so it is
                // rewound so the reader starts at the first byte.
                stream.Position = 0;
                BinaryReader reader = new BinaryReader(stream);
                // The second argument is true only when the file's safe name ends with the
                // string-table entry 892, which changes how ChunkReader parses the data.
                ChunkReader chunks = ChunkReader.Read(reader, databaseFile.SafeFileName.EndsWith(StringTable.GetString(892)));
                // The library is keyed by the owning device's id, read through
                // databaseFile.Device.Info.
                library = BuildLibrary(chunks, databaseFile.Device.Info.DeviceId);
            }
            else
            {
                library = null;
            }
            return library;
        }

        /// <summary>
        /// A null chunks argument yields null. The tracks block supplies the entries, and the
        /// albums block is consulted only for album-list names; either may be absent.
        /// </summary>
        private static MediaLibrary BuildLibrary(ChunkReader chunks, string deviceId)
        {
            MediaLibrary library;
            if (chunks != null)
            {
                library = new MediaLibrary(deviceId);
                List<MediaListBlock> blocks = chunks.Blocks;
                // List.Find returns the first matching block or null, so a later block of the same
                // type is ignored.
                MediaListBlock tracksBlock = blocks.Find(block => block.BlockType == MediaListBlock.ListBlockType.Tracks);
                MediaListBlock albumsBlock = blocks.Find(block => block.BlockType == MediaListBlock.ListBlockType.Albums);
                // The as casts give null when a block's content is of another type, which is
                // treated the same as a missing block.
                RecordList trackList = tracksBlock == null ? null : tracksBlock.Content as RecordList;
                AlbumContainer albumContainer = albumsBlock == null ? null : albumsBlock.Content as AlbumContainer;
                // These are passed by ref to TryGetItem below, so they must be definitely
                // assigned; they start as null and are set again for every track that reaches
                // those branches.
                AlbumSet album = null;
                Album albumArtist = null;
                Artist genre = null;
                ComposerSet composer = null;
                LocationSet location = null;
                if (trackList != null)
                {
                    for (int i = 0; i < trackList.Items.Count; i++)
                    {
                        // Any exception while handling one track, for example a payload that is
                        // not a NamedValue, is swallowed, so that track is dropped and the loop
                        // goes on with the next.
                        try
                        {
                            RecordItem track = trackList.Items[i];
                            uint trackId = track.Id;
                            DateTime dateModified = track.DateModified;
                            List<DataObject> dataObjects = track.DataObjects;
                            // A track with no Location object gets no entry at all; every other
                            // field is optional.
                            DataObject locationObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Location);
                            if (locationObject != null)
                            {
                                // Colons in the stored location become slashes, e.g. "a:b:c"
                                // becomes "a/b/c".
                                String path = ((NamedValue)locationObject.Payload).Text.Replace(':', '/');
                                DataObject titleObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Title);
                                DataObject titleSortObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.TitleSort);
                                DataObject albumObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Album);
                                DataObject albumSortObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.AlbumSort);
                                DataObject artistObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Artist);
                                DataObject artistSortObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.ArtistSort);
                                DataObject albumArtistObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.AlbumArtist);
                                DataObject albumArtistSortObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.AlbumArtistSort);
                                DataObject genreObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Genre);
                                DataObject composerObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.Composer);
                                DataObject composerSortObject = dataObjects.Find(item => item.ObjectType == DataObject.DataObjectType.ComposerSort);
                                // Each name prefers its main object and falls back to its sort
                                // variant, e.g. no Title but a TitleSort of "Song" gives "Song";
                                // with neither the value is null. Genre has no sort fallback.
                                String title = titleObject != null ? ((NamedValue)titleObject.Payload).Text : titleSortObject != null ? ((NamedValue)titleSortObject.Payload).Text : null;
                                String albumName = albumObject != null ? ((NamedValue)albumObject.Payload).Text : albumSortObject != null ? ((NamedValue)albumSortObject.Payload).Text : null;
                                String artistName = artistObject != null ? ((NamedValue)artistObject.Payload).Text : artistSortObject != null ? ((NamedValue)artistSortObject.Payload).Text : null;
                                String albumArtistName = albumArtistObject != null ? ((NamedValue)albumArtistObject.Payload).Text : albumArtistSortObject != null ? ((NamedValue)albumArtistSortObject.Payload).Text : null;
                                String genreName = genreObject != null ? ((NamedValue)genreObject.Payload).Text : null;
                                String composerName = composerObject != null ? ((NamedValue)composerObject.Payload).Text : composerSortObject != null ? ((NamedValue)composerSortObject.Payload).Text : null;
                                // With no album artist or album artist sort value, the track
                                // artist stands in, so a track with only an Artist of "X" is
                                // grouped under album artist "X".
                                if (albumArtistName == null)
                                {
                                    albumArtistName = artistName;
                                }
                                // The album-list entry is found by matching the track's AlbumId;
                                // the first match wins, and with no albums block or no match all
                                // list names stay null.
                                AlbumEntry albumEntry = albumContainer == null ? null : albumContainer.Albums.Find(entry => entry.AlbumId == track.AlbumId);
                                DataObject listAlbumObject = null;
                                DataObject listArtistObject = null;
                                DataObject listArtistSortObject = null;
                                if (albumEntry != null)
                                {
                                    List<DataObject> albumObjects = albumEntry.DataObjects;
                                    listAlbumObject = albumObjects.Find(item => item.ObjectType == DataObject.DataObjectType.AlbumInAlbumList);
                                    listArtistObject = albumObjects.Find(item => item.ObjectType == DataObject.DataObjectType.ArtistInAlbumList);
                                    listArtistSortObject = albumObjects.Find(item => item.ObjectType == DataObject.DataObjectType.ArtistSortInAlbumList);
                                }
                                String listAlbumName = listAlbumObject != null ? ((NamedValue)listAlbumObject.Payload).Text : null;
                                // The list artist falls back to its sort variant in the same way
                                // as the per-track names.
                                String listArtistName = listArtistObject != null ? ((NamedValue)listArtistObject.Payload).Text : listArtistSortObject != null ? ((NamedValue)listArtistSortObject.Payload).Text : null;
                                // Missing names give null here, which the matching below turns
                                // into the section's default object.
                                AlbumSet newAlbum = albumName == null ? null : new AlbumSet(albumName);
                                Album newAlbumArtist = albumArtistName == null ? null : new Album(albumArtistName);
                                Artist newGenre = genreName == null ? null : new Artist(genreName);
                                ComposerSet newComposer = composerName == null ? null : new ComposerSet(composerName);
                                // A location is built only when at least one list name exists, and
                                // it also carries the track's AlbumFlag.
                                LocationSet newLocation = listAlbumName == null && listArtistName == null ? null : new LocationSet(listAlbumName, listArtistName, track.AlbumFlag);
                                WelteVio.Media.TracksSectionType sectionType;
                                // Several track kinds collapse into one section: AudioAndVideo and
                                // MusicVideo share one, TVShow and TVShowAndMusic share one, and
                                // EpubBook and PdfBook both map to Book. Any kind not listed goes
                                // to Unknown.
                                switch (track.TrackKind)
                                {
                                    case RecordItem.TrackType.Audio:
                                        sectionType = WelteVio.Media.TracksSectionType.Audio;
                                        break;
                                    case RecordItem.TrackType.Video:
                                        sectionType = WelteVio.Media.TracksSectionType.Video;
                                        break;
                                    case RecordItem.TrackType.Podcast:
                                        sectionType = WelteVio.Media.TracksSectionType.Podcast;
                                        break;
                                    case RecordItem.TrackType.VideoPodcast:
                                        sectionType = WelteVio.Media.TracksSectionType.VideoPodcast;
                                        break;
                                    case RecordItem.TrackType.Audiobook:
                                        sectionType = WelteVio.Media.TracksSectionType.Audiobook;
                                        break;
                                    case RecordItem.TrackType.AudioAndVideo:
                                    case RecordItem.TrackType.MusicVideo:
                                        sectionType = WelteVio.Media.TracksSectionType.AudioAndVideo;
                                        break;
                                    case RecordItem.TrackType.TVShow:
                                    case RecordItem.TrackType.TVShowAndMusic:
                                        sectionType = WelteVio.Media.TracksSectionType.TVShow;
                                        break;
                                    case RecordItem.TrackType.Ringtone:
                                        sectionType = WelteVio.Media.TracksSectionType.Ringtone;
                                        break;
                                    case RecordItem.TrackType.EpubBook:
                                    case RecordItem.TrackType.PdfBook:
                                        sectionType = WelteVio.Media.TracksSectionType.Book;
                                        break;
                                    default:
                                        sectionType = WelteVio.Media.TracksSectionType.Unknown;
                                        break;
                                }
                                TracksSection section;
                                // An existing section of this type is reused so its collections
                                // can supply shared objects; otherwise a new, empty section is
                                // created.
                                if (!library.TryGetSection(sectionType, out section))
                                {
                                    section = new TracksSection(sectionType);
                                }
                                // The first item of each collection acts as that category's
                                // default, and a fresh instance stands in when the collection is
                                // empty.
                                AlbumSet defaultAlbum = (AlbumSet)section.Albums.FirstItem() ?? new AlbumSet();
                                Album defaultAlbumArtist = (Album)section.AlbumArtists.FirstItem() ?? new Album();
                                Artist defaultGenre = (Artist)section.Genres.FirstItem() ?? new Artist();
                                ComposerSet defaultComposer = (ComposerSet)section.Composers.FirstItem() ?? new ComposerSet();
                                LocationSet defaultLocation = (LocationSet)section.Locations.FirstItem() ?? new LocationSet();
                                // The same three-way choice repeats for each category. A missing
                                // name, or one the collection's comparer counts as equal to the
                                // default's name, takes the default. Otherwise TryGetItem may
                                // supply the existing object through the ref argument, and only
                                // when it returns false is the newly built one used. For example,
                                // a second track whose album has a name already stored under the
                                // comparer shares the first track's object instead of getting its
                                // own.
                                if (newAlbum == null || section.Albums.Comparer.Equals(newAlbum.Name, defaultAlbum.Name))
                                {
                                    album = defaultAlbum;
                                }
                                else if (!section.Albums.TryGetItem(newAlbum.Name, ref album))
                                {
                                    album = newAlbum;
                                }
                                // The album artist is resolved against AlbumArtists by the same
                                // rule as the album.
                                if (newAlbumArtist == null || section.AlbumArtists.Comparer.Equals(newAlbumArtist.Name, defaultAlbumArtist.Name))
                                {
                                    albumArtist = defaultAlbumArtist;
                                }
                                else if (!section.AlbumArtists.TryGetItem(newAlbumArtist.Name, ref albumArtist))
                                {
                                    albumArtist = newAlbumArtist;
                                }
                                // The genre is resolved against Genres by the same rule.
                                if (newGenre == null || section.Genres.Comparer.Equals(newGenre.Name, defaultGenre.Name))
                                {
                                    genre = defaultGenre;
                                }
                                else if (!section.Genres.TryGetItem(newGenre.Name, ref genre))
                                {
                                    genre = newGenre;
                                }
                                // The composer is resolved against Composers by the same rule.
                                if (newComposer == null || section.Composers.Comparer.Equals(newComposer.Name, defaultComposer.Name))
                                {
                                    composer = defaultComposer;
                                }
                                else if (!section.Composers.TryGetItem(newComposer.Name, ref composer))
                                {
                                    composer = newComposer;
                                }
                                // Locations are compared by the Name of the LocationSet built from
                                // the album-list names.
                                if (newLocation == null || section.Locations.Comparer.Equals(newLocation.Name, defaultLocation.Name))
                                {
                                    location = defaultLocation;
                                }
                                else if (!section.Locations.TryGetItem(newLocation.Name, ref location))
                                {
                                    location = newLocation;
                                }
                                // The entry combines the resolved shared objects with the track's
                                // own title, section, converted path, id and modification time.
                                SyncTrackEntry entry = new SyncTrackEntry(title, album, albumArtist, genre, composer, location, sectionType, path, trackId, dateModified);
                                // The library receives the entry; grouping it into sections is
                                // left to AddTrack.
                                library.AddTrack(entry);
                            }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                library = null;
            }
            return library;
        }
    }
}
