/*
 * Checks that SaveFileIndex, given the connection of a device folder with twelve installed apps,
 * returns one DeviceAppData for each known game with the version its bundle id names, and none for
 * other apps.
 */
using System.Collections.Generic;
using System.Linq;
using App.Core;
using AngryBirdsScoreSaver.ABSCommon;
using Xunit;

namespace AngryBirdsScoreSaver.Tests
{
    public class SaveFileIndexTests
    {
        [Fact]
        public void GetSaveRecords_ListsEachGameWithTheVersionItsBundleIdNames_AndSkipsOtherApps()
        {
            // Eleven game bundle ids, including the mixed-case com.rovio.BadPiggies, plus
            // com.example.notes, which is not a game.
            TestDevice device = new TestDevice(
                "com.rovio.angrybirds", "com.rovio.angrybirdslite", "com.rovio.angrybirdsfree",
                "com.rovio.angrybirdsrio", "com.rovio.angrybirdsriofree",
                "com.rovio.angrybirdsseasons", "com.rovio.angrybirdshalloweenlite",
                "com.rovio.angrybirdsspace", "com.rovio.angrybirdsspacefree",
                "com.rovio.angrybirdsstarwars", "com.rovio.BadPiggies", "com.example.notes");

            List<DeviceAppData> records = new SaveFileIndex(device.Connection).GetSaveRecords();
            // ToDictionary throws on a repeated bundle id, so this also checks that no game is
            // listed twice.
            Dictionary<string, ExistingVersions> versions = records.ToDictionary(record => record.BundleId, record => record.Version);

            // The expected map has no entry for com.example.notes, so a record for it fails the
            // test; com.rovio.angrybirdshalloweenlite is expected to map to AngryBirdsSeasonsFree.
            Assert.Equal(new Dictionary<string, ExistingVersions>
            {
                { "com.rovio.angrybirds", ExistingVersions.AngryBirds },
                { "com.rovio.angrybirdslite", ExistingVersions.AngryBirdsLite },
                { "com.rovio.angrybirdsfree", ExistingVersions.AngryBirdsFree },
                { "com.rovio.angrybirdsrio", ExistingVersions.AngryBirdsRio },
                { "com.rovio.angrybirdsriofree", ExistingVersions.AngryBirdsRioFree },
                { "com.rovio.angrybirdsseasons", ExistingVersions.AngryBirdsSeasons },
                { "com.rovio.angrybirdshalloweenlite", ExistingVersions.AngryBirdsSeasonsFree },
                { "com.rovio.angrybirdsspace", ExistingVersions.AngryBirdsSpace },
                { "com.rovio.angrybirdsspacefree", ExistingVersions.AngryBirdsSpaceFree },
                { "com.rovio.angrybirdsstarwars", ExistingVersions.AngryBirdsStarWars },
                { "com.rovio.BadPiggies", ExistingVersions.BadPiggies }
            }, versions);
            // Every record carries the UDID of the device it came from.
            Assert.All(records, record => Assert.Equal(device.Udid, record.UDID));
        }
    }
}
