/*
 * Tests of the station form opened from the list: playback, the playlist and its layout, refresh,
 * volume and mute, favourites, closing, screen off, incoming calls and orientation. All tests
 * share one running program, so each test closes the form it opened before the next Open. Calls to
 * the player, power and screen classes are observed through their state or through the lines they
 * write to the console.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using SmartDeviceProject1;
using WMPLib;
using Xunit;

namespace MiastoMuzyki.Tests
{
    public class StationTests : IClassFixture<App>
    {
        private App app;

        public StationTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// The method's name hides the Console class, hence System.Console; the previous writer is
        /// put back in finally even if the action throws.
        /// </summary>
        private static string Console(Action action)
        {
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return output.ToString();
        }

        // minutes from a to b on the clock, across midnight
        private static int Minutes(string a, string b)
        {
            // 1440 is added before the modulo so a span across midnight stays positive: 23:59 to
            // 00:01 gives -1438 + 1440 = 2, and 00:01 to 23:59 gives 2878 % 1440 = 1438.
            return (int)((TimeSpan.Parse(b) - TimeSpan.Parse(a)).TotalMinutes + 1440) % 1440;
        }

        [Fact]
        public void OpeningAStationPlaysItsStreamAndShowsWhatPlaysNowInLocalTime()
        {
            // Playlist entry 2 must have started at most two minutes before the local time now,
            // and entry 3 must start at most two minutes after it.
            StacjaForm stacja = app.Open(3);
            stations_details details = App.Details(stacja);
            Assert.Equal("Dżingle i Hity", stacja.Text);
            Assert.Equal("http://stream.dalleren.example/hity.asx", MM.stream_player.URL);
            Assert.Equal(WMPPlayState.wmppsPlaying, MM.stream_player.playState);
            Assert.Equal("http://www.dalleren.example/pocket/logos/7.png", details.logo);
            string now = DateTime.Now.ToString("HH:mm");
            Assert.InRange(Minutes(details.start_arr[2].ToString(), now), 0, 2);
            Assert.InRange(Minutes(now, details.start_arr[3].ToString()), 0, 2);
            ArrayList rows = (ArrayList)App.Get(stacja, "wykonawca_tytul_arr");
            Assert.Equal(8, rows.Count);
            for (int i = 0; i < 8; i++)
            {
                string artist = details.wykonawca_arr[i].ToString();
                // Each row is the start time, then the artist and a dash, then the title; an empty
                // artist drops the dash as well.
                Assert.Equal(details.start_arr[i] + " " + (artist == "" ? "" : artist + " - ") + details.tytul_arr[i], rows[i]);
            }
            Assert.Contains("", details.wykonawca_arr.ToArray());
            Assert.Equal(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" }, details.poz_arr.ToArray());

            // on a 240x400 screen the cover stands beside what plays now, not in the top left corner
            System.Drawing.Bitmap screen = new System.Drawing.Bitmap(480, 640);
            App.On(stacja, () =>
            {
                // The size fields are set on the form's thread before drawing so the layout
                // follows a 240x400 screen, and entry 2 gets a cover address; the pixel at (50,
                // 160) must have the expected colour.
                App.Set(stacja, "w_org", 240);
                App.Set(stacja, "h_org", 400);
                details.okladka_arr[2] = "http://www.dalleren.example/pocket/covers/150/a.png";
                stacja.DrawToBitmap(screen, new System.Drawing.Rectangle(0, 0, 480, 640));
            });
            Assert.Equal(System.Drawing.Color.FromArgb(138, 79, 191), screen.GetPixel(50, 160));
            App.Close(stacja);
        }

        [Fact]
        public void AnUnknownStationIsNotFound()
        {
            // Id 3 is not among the listed stations (1, 2, 5, 7), and reading its details fails
            // with a WebException.
            Assert.Throws<WebException>(() => new stations_details().fill_arr("3"));
        }

        [Fact]
        public void RefreshReadsThePlaylistAgainOnlyWhenItsFirstTitleChanged()
        {
            StacjaForm stacja = app.Open(0);
            stations_details details = App.Details(stacja);
            // The marker would be overwritten by a reread; with the first title unchanged, the
            // tick leaves it in place.
            details.plyta_arr[0] = "marker";
            App.Call(stacja, "clock_Tick", (object)null);
            Assert.Equal("marker", details.plyta_arr[0]);
            // Changing the first title makes it differ from update_check_arr[0], so the tick reads
            // the playlist again and stores the new first title there.
            details.tytul_arr[0] = "changed";
            App.Call(stacja, "clock_Tick", (object)null);
            Assert.Equal(details.update_check_arr[0], details.tytul_arr[0]);
            Assert.NotEqual("marker", details.plyta_arr[0]);
            App.Close(stacja);
        }

        [Fact]
        public void PauseAndPlaySwapAndTheVolumeStepsByFiveMutedAtZero()
        {
            StacjaForm stacja = app.Open(1);
            Control play = (Control)App.Get(stacja, "play_btn");
            Control label = (Control)App.Get(stacja, "vol_text");
            App.Click(stacja, "pause_btn");
            Assert.Equal(WMPPlayState.wmppsStopped, MM.stream_player.playState);
            Assert.True(play.Visible);
            App.Click(stacja, "play_btn");
            Assert.Equal(WMPPlayState.wmppsPlaying, MM.stream_player.playState);
            Assert.False(play.Visible);

            int volume = MM.stream_player.settings.volume;
            App.Click(stacja, "vol_inc_btn");
            Assert.Equal(volume + 5 + "%", label.Text);
            Assert.Equal(volume + 5, MM.stream_player.settings.volume);
            // 21 steps of five cover 105, so the label reaches 0% from any level up to 105; at
            // zero the label turns red and the player is muted, and one step up unmutes it at 5%.
            for (int i = 0; i < 21; i++)
                App.Click(stacja, "vol_dec_btn");
            Assert.Equal("0%", label.Text);
            Assert.Equal(System.Drawing.Color.Red, label.ForeColor);
            Assert.True(MM.stream_player.settings.mute);
            App.Click(stacja, "vol_inc_btn");
            Assert.Equal("5%", label.Text);
            Assert.False(MM.stream_player.settings.mute);

            // The mute item toggles the player's mute and turns the label red, then back to white.
            App.Click(stacja, "menu_right_wycisz");
            Assert.True(MM.stream_player.settings.mute);
            Assert.Equal(System.Drawing.Color.Red, label.ForeColor);
            App.Click(stacja, "menu_right_wycisz");
            Assert.False(MM.stream_player.settings.mute);
            Assert.Equal(System.Drawing.Color.White, label.ForeColor);
            App.Close(stacja);
        }

        [Fact]
        public void FavouritesAreAddedAndRemovedInTheSavedConfig()
        {
            // Id 5 is not a favourite yet, so only Add is enabled; ids are appended in the order
            // added with commas at both ends, so id 5 then id 1 gives ",5,1,".
            StacjaForm stacja = app.Open(2);
            Assert.True(((MenuItem)App.Get(stacja, "menu_right_ulubione_dodaj")).Enabled);
            Assert.False(((MenuItem)App.Get(stacja, "menu_right_ulubione_usun")).Enabled);
            App.Click(stacja, "menu_right_ulubione_dodaj");
            App.Close(stacja);
            stacja = app.Open(0);
            App.Click(stacja, "menu_right_ulubione_dodaj");
            Assert.Contains("<stationid>,5,1,</stationid>", App.Config());
            App.Close(stacja);

            stacja = app.Open(2);
            Assert.False(((MenuItem)App.Get(stacja, "menu_right_ulubione_dodaj")).Enabled);
            Assert.True(((MenuItem)App.Get(stacja, "menu_right_ulubione_usun")).Enabled);
            App.Click(stacja, "menu_right_ulubione_usun");
            Assert.Equal(",1,", MM.glob_fav_ids);
            Assert.True(MM.glob_fav_isremoved);
            Assert.Contains("<stationid>,1,</stationid>", App.Config());
            App.Close(stacja);
        }

        [Fact]
        public void ClosingStopsTheStreamAndSavesTheVolume()
        {
            StacjaForm stacja = app.Open(0);
            App.Click(stacja, "vol_inc_btn");
            int volume = MM.stream_player.settings.volume;
            // The station form's own close item, not the list's exit, stops the stream and writes
            // the raised volume to the config.
            App.Click(stacja, "menu_right_zakoncz");
            App.Until(() => !MM.isloaded && stacja.IsDisposed);
            Assert.Equal(WMPPlayState.wmppsStopped, MM.stream_player.playState);
            Assert.Contains("<volume>" + volume + "</volume>", App.Config());
        }

        [Fact]
        public void ScreenOffKeepsTheWifiPowered()
        {
            StacjaForm stacja = app.Open(0);
            string output = Console(() => App.Click(stacja, "menu_right_wylaczekran"));
            // The whole output and its order are checked exactly; carriage returns are removed so
            // either line ending passes.
            Assert.Equal("Power: unattended mode on\nPower: WiFi kept on\nScreen: off\n", output.Replace("\r", ""));
            App.Close(stacja);
        }

        [Fact]
        public void AnIncomingCallStopsTheStream()
        {
            StacjaForm stacja = app.Open(0);
            SystemState call = (SystemState)App.Get(stacja, "incoming_call");
            // An event can only be raised inside its class, so the delegate is read from the
            // event's backing field and invoked on the form's thread.
            ChangeEventHandler changed = (ChangeEventHandler)App.Get(call, "Changed");
            App.On(stacja, () => changed(call, new ChangeEventArgs()));
            Assert.Equal(WMPPlayState.wmppsStopped, MM.stream_player.playState);
            Assert.True(((Control)App.Get(stacja, "play_btn")).Visible);
            App.Close(stacja);
        }

        [Fact]
        public void ATapOnTheLandscapeViewAsksForPortrait()
        {
            StacjaForm stacja = app.Open(0);
            string output = Console(() => App.On(stacja, () =>
            {
                // The first tap uses the real screen size; once the form is told it is 640x480,
                // wider than high, a tap must ask for Angle0, and only the start of the output is
                // checked.
                App.Call(stacja, "OnClick", EventArgs.Empty);
                App.Set(stacja, "w_org", 640);
                App.Set(stacja, "h_org", 480);
                stacja.Refresh();
                App.Call(stacja, "OnClick", EventArgs.Empty);
            }));
            Assert.StartsWith("Screen: orientation Angle0\n", output.Replace("\r", ""));
            App.Close(stacja);
        }
    }
}
