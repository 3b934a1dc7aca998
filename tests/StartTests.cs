/*
 * Checks the first start, meaning the installed files and the station list shown, and the
 * comparison of station ids with those saved at the previous start.
 */
using System.IO;
using SmartDeviceProject1;
using Xunit;

namespace MiastoMuzyki.Tests
{
    public class StartTests : IClassFixture<App>
    {
        private App app;

        public StartTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// The payload folder is gone after installing; rows come in feed order with logo indices 0
        /// to 3.
        /// </summary>
        [Fact]
        public void FirstStartInstallsPayloadAndListsStationsWithLogos()
        {
            Assert.False(Directory.Exists(@"\Temp\mm_tmp"));
            foreach (string file in new[] { "languages.xml", "config.xml", @"images\mm.png", @"images\play.png", @"images\brivaro.png" })
                Assert.True(File.Exists(App.Dir + file), file);
            Assert.Equal(new[] { "Pop Miasta 0", "Jazz na Starówce 1", "Rock Kamienica (new) 2", "Dżingle i Hity (new) 3" }, app.Rows());
            Assert.Equal(4, app.Logos());
            Assert.Equal("Miasto Muzyki", app.mm.Text);
        }

        [Fact]
        public void StationListIsComparedWithTheOneSavedAtTheLastStart()
        {
            // The fixture's start already saved the ids, so a fresh read matches them; dropping
            // the first id makes them differ and overwrites the file.
            all_stations stations = new all_stations();
            stations.get_station_ids_xml();
            stations.check_station_ids();
            Assert.True(stations.isthesame);
            stations.station_ids.RemoveAt(0);
            stations.check_station_ids();
            Assert.False(stations.isthesame);
            Assert.Equal(",2,5,7,", File.ReadAllText(all_stations.ids_file));
        }
    }
}
