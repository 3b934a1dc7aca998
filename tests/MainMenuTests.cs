/*
 * Tests of the main station list: menu texts per language, the language and favourites choices,
 * the About screen, reading settings and exiting. The tests in each class share one running
 * program from the App fixture. So tests that change a static setting or a file put it back in
 * finally blocks, and any station form opened is closed again. Exiting ends the program, so that
 * test runs in a class of its own.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SmartDeviceProject1;
using Xunit;

namespace MiastoMuzyki.Tests
{
    public class MainMenuTests : IClassFixture<App>
    {
        private App app;

        public MainMenuTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// Menus pick their texts by position in menu_lang, so all 14 texts are checked in order
        /// for each language; the chosen language and the languages file are restored afterwards.
        /// </summary>
        [Fact]
        public void EachLanguageHasItsFourteenTextsInTheOrderTheMenusIndexThem()
        {
            string language = MM.glob_menulng;
            string languages = File.ReadAllText(menu_languages.lang_xml);
            try
            {
                MM.glob_menulng = "pl";
                Assert.Equal(new object[] { "Stacje", "Menu", "Zakończ", "O programie", "Wycisz", "Wyłącz ekran", "Język", "English", "Deutsch", "Polski", "Ulubione", "Dodaj", "Usuń", "Zamknij" }, new menu_languages().menu_lang.ToArray());
                MM.glob_menulng = "en";
                Assert.Equal(new object[] { "Stations", "Menu", "Exit", "About", "Mute", "Screen off", "Language", "English", "Deutsch", "Polski", "Favourites", "Add", "Remove", "Close" }, new menu_languages().menu_lang.ToArray());
                MM.glob_menulng = "de";
                Assert.Equal(new object[] { "Sender", "Menü", "Beenden", "Über", "Stumm", "Bildschirm aus", "Sprache", "English", "Deutsch", "Polski", "Favoriten", "Hinzufügen", "Entfernen", "Schließen" }, new menu_languages().menu_lang.ToArray());

                // a file written without indentation, a text left empty in another language
                File.WriteAllText(menu_languages.lang_xml, Regex.Replace(languages, @">\s+<", "><").Replace("<about>About</about>", "<about/>"));
                // With no whitespace between elements and one element empty, the list must still
                // hold 14 entries, so an empty text keeps its position.
                MM.glob_menulng = "pl";
                Assert.Equal(14, new menu_languages().menu_lang.Count);
            }
            finally
            {
                MM.glob_menulng = language;
                File.WriteAllText(menu_languages.lang_xml, languages);
            }
        }

        /// <summary>
        /// The choice must reach menus already shown, a station form opened afterwards and the
        /// saved config; the test ends with Polish chosen.
        /// </summary>
        [Fact]
        public void ALanguageChosenChangesTheMenusAndTheStationScreenAndIsSaved()
        {
            App.Click(app.mm, "menu_right_jezyk_de");
            Assert.True(((MenuItem)App.Get(app.mm, "menu_right_jezyk_de")).Checked);
            Assert.False(((MenuItem)App.Get(app.mm, "menu_right_jezyk_pl")).Checked);
            Assert.Equal("Beenden", ((MenuItem)App.Get(app.mm, "menu_right_zakoncz")).Text);
            Assert.Equal("Sender", ((MenuItem)App.Get(app.mm, "menu_left")).Text);
            StacjaForm stacja = app.Open(0);
            Assert.Equal("Schließen", ((MenuItem)App.Get(stacja, "menu_right_zakoncz")).Text);
            App.Close(stacja);
            App.Click(app.mm, "menu_right_jezyk_pl");
            Assert.Equal("Zakończ", ((MenuItem)App.Get(app.mm, "menu_right_zakoncz")).Text);
            Assert.Contains("<language>pl</language>", App.Config());
        }

        /// <summary>
        /// Deleting one logo file shows that turning favourites on rebuilds the list from the two
        /// ids, renumbers their logo indices from 0 and downloads the missing logo again.
        /// </summary>
        [Fact]
        public void FavouritesShowOnlyFavouriteStationsAndTheListReloadsAfterARemoval()
        {
            MM.glob_fav_ids = ",2,7,";
            File.Delete(all_stations.images_dir + "7.png");
            App.Click(app.mm, "menu_right_ulubione");
            Assert.Equal(new[] { "Jazz na Starówce 0", "Dżingle i Hity (new) 1" }, app.Rows());
            Assert.Equal(2, app.Logos());
            Assert.True(File.Exists(all_stations.images_dir + "7.png"));
            Assert.Contains("<favourites>on</favourites>", App.Config());

            StacjaForm stacja = app.Open(0);
            App.Click(stacja, "menu_right_ulubione_usun");
            App.Close(stacja);
            ListView list = (ListView)App.Get(app.mm, "listview");
            // After a removal on the station form, the list is read again when focus enters it,
            // leaving only the other favourite, now at logo index 0.
            App.On(app.mm, () => App.Call(list, "OnEnter", EventArgs.Empty));
            Assert.Equal(new[] { "Dżingle i Hity (new) 0" }, app.Rows());

            // A second click turns favourites off, so all four stations return.
            App.Click(app.mm, "menu_right_ulubione");
            Assert.Equal(4, app.Rows().Length);
            Assert.Contains("<favourites>off</favourites>", App.Config());
        }

        /// <summary>
        /// The form is closed in finally, so a failed draw does not leave it open over the list;
        /// the sampled point is the screen centre moved up by the menu height.
        /// </summary>
        [Fact]
        public void AboutShowsTheLogoFullScreen()
        {
            App.Click(app.mm, "menu_right_oprogramie");
            App.Until(() => MM.about != null && MM.about.IsHandleCreated);
            AboutForm about = MM.about;
            Bitmap screen = new Bitmap(480, 640);
            try
            {
                App.On(about, () => about.DrawToBitmap(screen, new Rectangle(0, 0, 480, 640)));
            }
            finally
            {
                App.On(app.mm, () => App.Call(app.mm, "CloseAbout"));
            }
            Assert.Equal(new Rectangle(0, 0, 480, 640), about.Bounds);
            Assert.Equal(Color.FromArgb(216, 160, 32), screen.GetPixel(240, 320 - SystemInformation.MenuHeight));
        }

        /// <summary>
        /// glob_fav is set to off first, so reading "on" proves that the setting after the empty
        /// volume element still loads; the old file is then restored and read again.
        /// </summary>
        [Fact]
        public void AnEmptySettingIsReadAsEmptyAndTheSettingsAfterItStillLoad()
        {
            string config = App.Config();
            try
            {
                File.WriteAllText(MM.conf_xml, "<xml><language>en</language><volume/><favourites>on</favourites></xml>");
                MM.glob_fav = "off";
                new config_app();
                Assert.Equal("en", MM.glob_menulng);
                Assert.Equal("", MM.glob_vol);
                Assert.Equal("on", MM.glob_fav);
            }
            finally
            {
                File.WriteAllText(MM.conf_xml, config);
                new config_app();
            }
        }
    }

    /// <summary>
    /// Exiting ends the UI thread, so when this fixture is disposed it finds the thread stopped and
    /// only joins it.
    /// </summary>
    public class ExitTests : IClassFixture<App>
    {
        private App app;

        public ExitTests(App app)
        {
            this.app = app;
        }

        [Fact]
        public void ExitSavesTheConfigReleasesThePlayerAndEnds()
        {
            MM.glob_vol = "35";
            App.Click(app.mm, "menu_right_zakoncz");
            App.Until(() => app.mm.IsDisposed && !app.ui.IsAlive);
            Assert.Null(MM.stream_player);
            Assert.Contains("<volume>35</volume>", App.Config());
        }
    }
}
