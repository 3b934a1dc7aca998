/*
 * Plays one station full screen. StacjaForm_Load sizes the play/pause and volume buttons for the
 * screen, restores the saved volume, starts MM.stream_player on the selected station's URL and
 * enables one of the two favourites items based on MM.glob_fav_ids. A System.Threading.Timer runs
 * clock_Tick every 20 seconds on a worker thread. clock_Tick asks stationDetails whether the
 * playlist changed, refills it and rebuilds wykonawca_tytul_arr under a Monitor lock on
 * stationDetails, then marshals a Refresh to the UI thread. OnPaint takes the same lock and draws
 * the background, logo, cover, current-track block and playlist rows into an off-screen bitmap.
 * Volume, mute and favourite changes are persisted through save_config, which also runs when the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.WindowsMobile.Status;

namespace SmartDeviceProject1
{
    /// <summary>
    /// The form owns the button bitmaps it loads and the timer it starts, and releases them in
    /// Dispose and OnClosing.
    /// </summary>
    public class StacjaForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Keeps the station's parallel arrays (start_arr, wykonawca_arr, tytul_arr, plyta_arr,
        /// okladka_arr and others), indexed alike. It is also the lock object shared by OnPaint and
        /// clock_Tick, so fill_arr and a paint do not overlap.
        /// </summary>
        private stations_details stationDetails;
        private menu_languages menuLanguages;
        /// <summary>
        /// screenState turns the display off from the menu; powerState sets the unattended and WiFi
        /// power requests, turned on in menu_right_wylaczekran_Click and off in OnClosing.
        /// </summary>
        private screen_state screenState;
        private power_state powerState;

        /// <summary>
        /// The soft-key menu: menu_left closes the form, and menu_right opens the favourites
        /// submenu (add/remove), a separator, screen off, mute, a separator and exit, in that
        /// order.
        /// </summary>
        private MenuItem menu_left;
        private MainMenu mainMenu1;
        private MenuItem menu_right;
        private MenuItem menu_right_zakoncz;
        private MenuItem menu_right_wylaczekran;
        private MenuItem menu_right_wycisz;
        private MenuItem menu_right_separator;
        private MenuItem menu_right_separator2;
        private MenuItem menu_right_ulubione;
        private MenuItem menu_right_ulubione_dodaj;
        private MenuItem menu_right_ulubione_usun;

        /// <summary>
        /// Playlist rows built by wykonawca_tytul_text as "start artist - title" strings, padded
        /// with blank entries to eight rows for counts 3 to 8, so OnPaint can address rows by fixed
        /// indices per count.
        /// </summary>
        private System.Collections.ArrayList wykonawca_tytul_arr = new System.Collections.ArrayList();

        /// <summary>
        /// Current album, artist and title shown in the bold block, taken from index 2 of the
        /// stationDetails arrays.
        /// </summary>
        private string tytul_cur;
        private string wykonawca_cur;
        private string plyta_cur;
        
        /// <summary>
        /// Last values read from stationDetails. When start_arr has fewer than 3 entries, OnPaint
        /// redraws these instead of indexing past the arrays.
        /// </summary>
        private string plyta_cur_tmp;
        private string wykonawca_cur_tmp;
        private string tytul_cur_tmp;
        
        /// <summary>
        /// w and h hold the screen working-area size; the logo is right-aligned against w. w_org
        /// and h_org hold the full screen bounds and are folded to a portrait pair by
        /// StacjaForm_Load and volume().
        /// </summary>
        private int w;
        private int h;
        private int w_org;
        private int h_org;
        /// <summary>
        /// SystemInformation.MenuHeight. The layout subtracts it twice from the screen height when
        /// centring the button row and the landscape text.
        /// </summary>
        private int menu_height;
        
        /// <summary>
        /// Keys passed to url2img.get_img for the station logo and the current cover; both are
        /// reread from stationDetails on every paint.
        /// </summary>
        private string logo_string=null;
        private string okladka_string=null;
        
        /// <summary>
        /// Station id taken from station_ids at MM.selected_item_index_. It is passed to
        /// stationDetails.check_update and fill_arr and searched for in the favourites string as
        /// ",id,".
        /// </summary>
        private string sid;

        private get_url2img url2img = new get_url2img();
        /// <summary>
        /// Holds each image from url2img only while it is drawn; OnPaint disposes it straight after
        /// DrawImage.
        /// </summary>
        private Image tmp_image = null;

        /// <summary>
        /// Custom image buttons. Play and pause share one rectangle, and only one is visible at a
        /// time.
        /// </summary>
        private imagebutton vol_dec_btn;
        private imagebutton vol_inc_btn;
        private imagebutton play_btn;
        private imagebutton pause_btn;

        /// <summary>
        /// Volume percentage shown between the two volume buttons. It is red while muted and white
        /// otherwise.
        /// </summary>
        private Label vol_text = new System.Windows.Forms.Label();
        /// <summary>
        /// Created in the finally block of StacjaForm_Load, so it exists even if the try block
        /// throws; OnClosing disposes it.
        /// </summary>
        private System.Threading.Timer clock=null;
        
        /// <summary>
        /// Stays 0 until clock_Tick's first refresh has finished. The first tick shows the wait
        /// cursor, and the loop after that refresh restores the default cursor only while this is
        /// 0.
        /// </summary>
        private int clock_tick_count=0;

        /// <summary>
        /// Watches SystemProperty.PhoneIncomingCallerNumber. A change raises incoming_call_Changed,
        /// which stops playback.
        /// </summary>
        private SystemState incoming_call;

        /// <summary>
        /// Up and pressed images for each button, handed to the imagebutton instances in
        /// player_buttons. The form disposes them in Dispose.
        /// </summary>
        private Bitmap play_tmp;
        private Bitmap play_tmp_on;
        private Bitmap pause_tmp;
        private Bitmap pause_tmp_on;
        private Bitmap inc_tmp;
        private Bitmap inc_tmp_on;
        private Bitmap dec_tmp;
        private Bitmap dec_tmp_on;

        /// <summary>
        /// Background image drawn at (0,0) on every paint. Its height marks where the free area
        /// below it starts. ReadAllBytes closes the file before the Bitmap is built from the
        /// in-memory copy.
        /// </summary>
        private Bitmap bmp_tmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\mm.png")));
        /// <summary>
        /// The y coordinate where the background image ends. StacjaForm_Load and volume() centre
        /// the buttons and the volume label between this line and the menu area.
        /// </summary>
        private int bg_bottom_y=0;
        
        /// <summary>
        /// Field initialisers run before this body, so bmp_tmp is already loaded when its height is
        /// read here.
        /// </summary>
        public StacjaForm()
        {
            InitializeComponent();
            bg_bottom_y = bmp_tmp.Height;
        }

        /// <summary>
        /// Detaches the incoming-call handler so SystemState no longer calls into a disposed form.
        /// It then releases the background and all eight button bitmaps.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.incoming_call.Changed -= new ChangeEventHandler(incoming_call_Changed);
                this.bmp_tmp.Dispose();
                this.play_tmp.Dispose();
                this.play_tmp_on.Dispose();
                this.pause_tmp.Dispose();
                this.pause_tmp_on.Dispose();
                this.inc_tmp.Dispose();
                this.inc_tmp_on.Dispose();
                this.dec_tmp.Dispose();
                this.dec_tmp_on.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the menus with text from menuLanguages.menu_lang indices 0, 1, 4, 5 and 10 to 13,
        /// wires their Click handlers, and subscribes to incoming-call changes. It loads the eight
        /// button bitmaps and sets up a borderless form covering the full screen bounds. The title
        /// is the station name at MM.selected_item_index_. Load and Resize handlers are attached
        /// last, so StacjaForm_Load runs only after every field used there is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.stationDetails = new stations_details();
            this.menuLanguages = new menu_languages();
            this.screenState = new screen_state();
            this.powerState = new power_state();

            this.w = Screen.PrimaryScreen.WorkingArea.Width;
            this.h = Screen.PrimaryScreen.WorkingArea.Height;
            this.w_org = Screen.PrimaryScreen.Bounds.Width;
            this.h_org = Screen.PrimaryScreen.Bounds.Height;
            this.menu_height = SystemInformation.MenuHeight;

            // mainMenu
            //

            this.mainMenu1 = new MainMenu();
            this.menu_left = new MenuItem();
            this.menu_right = new MenuItem();
            //Populate right sub-menu items
            this.menu_right_zakoncz = new MenuItem();
            this.menu_right_wylaczekran = new MenuItem();
            this.menu_right_wycisz = new MenuItem();
            this.menu_right_separator = new MenuItem();
            this.menu_right_separator2 = new MenuItem();
            this.menu_right_ulubione = new MenuItem();
            this.menu_right_ulubione_dodaj = new MenuItem();
            this.menu_right_ulubione_usun = new MenuItem();
            
            ////Add sub-menu items to the MainMenu
            this.mainMenu1.MenuItems.Add(this.menu_left);
            this.mainMenu1.MenuItems.Add(this.menu_right);
            //Add to right sub-menu
            this.menu_right_ulubione.MenuItems.Add(this.menu_right_ulubione_dodaj);
            this.menu_right_ulubione.MenuItems.Add(this.menu_right_ulubione_usun);
            this.menu_right.MenuItems.Add(this.menu_right_ulubione);
            this.menu_right.MenuItems.Add(this.menu_right_separator2);
            this.menu_right.MenuItems.Add(this.menu_right_wylaczekran);
            this.menu_right.MenuItems.Add(this.menu_right_wycisz);
            this.menu_right.MenuItems.Add(this.menu_right_separator);
            this.menu_right.MenuItems.Add(this.menu_right_zakoncz);
            //
            //menu_left
            //
            this.menu_left.Text = this.menuLanguages.menu_lang[0].ToString();
            this.menu_left.Click += new System.EventHandler(this.menu_left_Click);

            //
            //menu_right
            //
            this.menu_right.Text = this.menuLanguages.menu_lang[1].ToString();
            //
            //menu_right_zakoncz
            //
            this.menu_right_zakoncz.Text = this.menuLanguages.menu_lang[13].ToString(); //"Zakończ";
            this.menu_right_zakoncz.Click += new System.EventHandler(this.menu_right_zakoncz_Click);
            //
            //menu_right_wylaczekran
            //
            this.menu_right_wylaczekran.Text = this.menuLanguages.menu_lang[5].ToString(); //"Wyłącz ekran";
            this.menu_right_wylaczekran.Click += new System.EventHandler(this.menu_right_wylaczekran_Click);
            //
            //menu_right_wycisz
            //
            this.menu_right_wycisz.Text = this.menuLanguages.menu_lang[4].ToString(); //"Wycisz";
            this.menu_right_wycisz.Click += new System.EventHandler(this.menu_right_wycisz_Click);
            //
            //menu_right_separator
            //
            this.menu_right_separator.Text = "-";
            //
            //menu_right_separator2
            //
            this.menu_right_separator2.Text = "-";
            //
            //menu_right_ulubione
            //
            this.menu_right_ulubione.Text = this.menuLanguages.menu_lang[10].ToString();
            //
            //menu_right_ulubione_dodaj
            //
            this.menu_right_ulubione_dodaj.Text = menuLanguages.menu_lang[11].ToString();
            this.menu_right_ulubione_dodaj.Click += new System.EventHandler(this.menu_right_ulubione_dodaj_Click);
            //
            //menu_right_ulubione_usun
            //
            this.menu_right_ulubione_usun.Text = menuLanguages.menu_lang[12].ToString();
            this.menu_right_ulubione_usun.Click += new System.EventHandler(this.menu_right_ulubione_usun_Click);
            
            //
            //volume text
            //
            this.vol_text.Name = "Volume";
            this.vol_text.Visible = true;
            this.vol_text.BackColor = Color.FromArgb(24, 40, 56);
            this.vol_text.ForeColor = Color.White;

            //
            // incomingcall
            //
            this.incoming_call = new SystemState(SystemProperty.PhoneIncomingCallerNumber);
            this.incoming_call.Changed += new ChangeEventHandler(incoming_call_Changed);


            //
            // tmp buttons
            //
            this.play_tmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\play.png")));
            this.play_tmp_on = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\play_on.png")));

            this.pause_tmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\pause.png")));
            this.pause_tmp_on = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\pause_on.png")));

            this.inc_tmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\volinc.png")));
            this.inc_tmp_on = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\volinc_on.png")));
            
            this.dec_tmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\voldec.png")));
            this.dec_tmp_on = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\voldec_on.png")));

            //
            //main form
            //
            this.SuspendLayout();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = FormWindowState.Normal;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            this.MinimizeBox = false;
            this.TopMost = false;
            this.Menu = this.mainMenu1;
            this.Text = MM.allStations.station_names[MM.selected_item_index_].ToString();
            this.BackColor = Color.FromArgb(23, 40, 56);
                            
            this.Load += new EventHandler(StacjaForm_Load);
            this.Resize += new EventHandler(StacjaForm_Resize);
            this.ResumeLayout(false);
        }
        #endregion

  
        /// <summary>
        /// Rereads the screen sizes. This replaces the portrait pair that StacjaForm_Load and
        /// volume() wrote into w_org/h_org, so after a rotation OnPaint sees the real orientation
        /// (w_org &gt; h_org in landscape). It then repaints at once.
        /// </summary>
        private void StacjaForm_Resize(object sender, EventArgs e)
        {
            this.w = Screen.PrimaryScreen.WorkingArea.Width;
            this.h = Screen.PrimaryScreen.WorkingArea.Height;
            this.w_org = Screen.PrimaryScreen.Bounds.Width;
            this.h_org = Screen.PrimaryScreen.Bounds.Height;
            
            this.Refresh();
        }
        /// <summary>
        /// Attached only from OnPaint's landscape branch. A tap while the screen is wider than tall
        /// asks the system to rotate back to Angle0; any exception from the orientation setting is
        /// ignored.
        /// </summary>
        private void StacjaForm_Click(object sender, EventArgs e)
        {
            if (w_org > h_org)
            {
                try
                {
                    Microsoft.WindowsCE.Forms.SystemSettings.ScreenOrientation =
                    Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0;
                }
                catch (Exception)
                {
                }
            }
        }
        /*************************************/
        /* player fame                       */
        /*************************************/
        private void StacjaForm_Load(object sender, EventArgs e)
        {
            // Creates the four image buttons, computes their geometry for the screen class, starts
            // playback and sets the favourites menu. The timer starts last in a finally block.
            this.SuspendLayout();
            this.pause_btn = new imagebutton();
            this.play_btn = new imagebutton();
            this.vol_inc_btn = new imagebutton();
            this.vol_dec_btn = new imagebutton();

            this.pause_btn.Name = "pause_btn";
            this.pause_btn.Click += new System.EventHandler(this.pause_btn_Click);
            // Pause starts hidden here; it is made visible after layout because playback is
            // started below.
            this.pause_btn.Visible = false;

            this.play_btn.Name = "play_btn";
            this.play_btn.Click += new System.EventHandler(this.play_btn_Click);

            this.vol_inc_btn.Name = "vol_inc";
            this.vol_inc_btn.Click += new System.EventHandler(this.vol_inc_btn_Click);

            this.vol_dec_btn.Name = "vol_dec";
            this.vol_dec_btn.Click += new System.EventHandler(this.vol_dec_btn_Click);
            
            int w_p;
            int x_vd;
            int x_p;
            int x_vi;
            int y;
            int y_vol;

            
            // Screen widths fall into two classes: 480/640/800 use the large sizes, anything else
            // uses the small ones. A 640 or 800 width is folded into the portrait pair 480x640 or
            // 480x800. A 480 width keeps its height. In the small class, 320 and 400 become
            // 240x320 and 240x400. A width in neither list keeps its values and still gets the
            // small sizes.
            if (w_org == 480 || w_org == 640 || w_org == 800 )
            {
                
                if(w_org == 640)
                {
                    w_org = 480;
                    h_org = 640;
                }
                if (w_org == 800)
                {
                    w_org = 480;
                    h_org = 800;
                }

                // Large sizes: button height w_p 60, play/pause width x_p 108, volume-button width
                // y 68, and gap x_vd 10. x_vi 66 is the width reserved for the volume label
                // between the two volume buttons.
                w_p = 60;
                x_p = 108;
                x_vd = 10;
                y = 68;
                x_vi = 66;

            }
            else
            {
                if(w_org == 240 || w_org ==320 || w_org == 400)
                {
                    if( w_org == 320 )
                    {
                        w_org = 240;
                        h_org = 320;
                    }
                }

                if ( w_org == 400 )
                {
                    w_org = 240;
                    h_org = 400;
                }

                // Small sizes are half the large ones, rounded: 30, 54, 34, 5 and 33.
                w_p = 30; 
                x_p = 54; 
                y = 34; 
                x_vd = 5;
                x_vi = 33;
            }
            // Places play/pause centred in the left half, vol_dec right after it, and vol_inc
            // after a gap, label slot and gap. Worked for width 480: h_ps = (240-108)/2 = 66, so
            // play/pause is at x 66 to 174. vol_dec starts at 66+108+66 = 240. vol_inc starts at
            // 240+68+10+66+10 = 394. For width 240: 33, then 120, then 197.
            int h_ps = (((w_org / 2) - x_p) / 2);
            int h_p_vdec = h_ps + x_p + h_ps;
            int h_p_vinc = h_p_vdec + y + x_vd + x_vi + x_vd;

            // Centres the button row between the background's bottom edge and a band two menu
            // heights tall at the bottom. For example, with h_org 800, menu_height 52 and
            // bg_bottom_y 400: 400 + (800-52-400-52-60)/2 = 518.
            y_vol = this.bg_bottom_y+((h_org - this.menu_height - this.bg_bottom_y - this.menu_height - w_p) / 2);
            // The argument groups are (x, y, width, height) for play/pause, vol_dec and vol_inc.
            // Play/pause gets x_p as width, and the volume buttons get y as width.
            player_buttons(h_ps, y_vol, x_p, w_p, h_p_vdec, y_vol, y, w_p, h_p_vinc, y_vol, y, w_p);
            // Passing 0 makes volume() read the player's own volume, place the label and set the
            // mute check from it.
            volume(0);
            this.Controls.Add(this.pause_btn);
            this.Controls.Add(this.play_btn);
            this.Controls.Add(this.vol_inc_btn);
            this.Controls.Add(this.vol_dec_btn);
            this.Controls.Add(this.vol_text);
            this.ResumeLayout();

            // Playback starts in the try below, so the pause button is shown first.
            this.play_btn.Visible = false;
            this.pause_btn.Visible = true;

            
            // An exception anywhere here skips the remaining steps (for example, int.Parse in
            // recall_volume_setting on a non-numeric MM.glob_vol). The timer is still started in
            // finally.
            try
            {
                this.menu_left.Enabled = true;
                this.menu_right.Enabled = true;

                // Sizes the client area to the folded portrait pair, not to the physical
                // orientation.
                this.ClientSize = new System.Drawing.Size(w_org, h_org);
                MM.glob_fav_isremoved = false;
                // Restores the saved volume before the stream starts.
                this.recall_volume_setting();
                this.sid = MM.allStations.station_ids[MM.selected_item_index_].ToString();
                // The mute state applied here follows the check mark that volume(0) set from the
                // player's volume at that moment.
                if (this.menu_right_wycisz.Checked == true)
                {
                    MM.stream_player.settings.mute = true;
                    this.vol_text.ForeColor = Color.Red;
                }
                else
                {
                    MM.stream_player.settings.mute = false;
                    this.vol_text.ForeColor = Color.White;
                }
                MM.stream_player.URL = MM.allStations.station_urls[MM.selected_item_index_].ToString();
                MM.stream_player.controls.play();
                int place=0;
                string fav_i = MM.glob_fav_ids;
                // Favourites are stored as ",id1,id2," so an id matches only when it has a comma
                // on both sides. A match at 0 or later means the station is already a favourite:
                // remove is enabled and add is disabled. -1 means it is not a favourite, and the
                // reverse is set.
                place = fav_i.IndexOf("," + this.sid + ",");
                if (place == 0 && fav_i.Length > 1)
                {
                    this.menu_right_ulubione_dodaj.Enabled = false;
                    this.menu_right_ulubione_usun.Enabled = true;
                }
                else if (place > 0)
                {
                    this.menu_right_ulubione_dodaj.Enabled = false;
                    this.menu_right_ulubione_usun.Enabled = true;
                }
                else
                {
                    this.menu_right_ulubione_dodaj.Enabled = true;
                    this.menu_right_ulubione_usun.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Due time 0 runs the first update at once on a timer thread; the 20000 ms period
                // repeats it every 20 seconds.
                clock = new System.Threading.Timer(new System.Threading.TimerCallback(clock_Tick), null, 0, 20000);
            }
        }
        
        /*************************************/
        /* form events                       */
        /*************************************/
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
        /// <summary>
        /// Left empty: OnPaint covers the area above the menu with a full off-screen bitmap, so
        /// erasing the background first is not needed.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Held until the finally block below, so clock_Tick cannot run fill_arr or rebuild
            // wykonawca_tytul_arr while they are being read.
            System.Threading.Monitor.Enter(stationDetails);
            // Index 2 holds the current track. Below three entries, the previous values are kept
            // so the block does not go blank.
            if (stationDetails.start_arr.Count < 3)
            {
                this.plyta_cur = this.plyta_cur_tmp;
                this.wykonawca_cur = this.wykonawca_cur_tmp;
                this.tytul_cur = this.tytul_cur_tmp;
            }
            else
            {
                // A non-empty release year is appended in parentheses, e.g. album "X" with year
                // "1999" becomes "X (1999)".
                if (stationDetails.plyta_rok_wydania_arr[2].ToString() == "")
                {
                    this.plyta_cur = stationDetails.plyta_arr[2].ToString();
                    this.plyta_cur_tmp = stationDetails.plyta_arr[2].ToString();
                }
                else
                {
                    this.plyta_cur = stationDetails.plyta_arr[2].ToString() + " (" + stationDetails.plyta_rok_wydania_arr[2].ToString() + ")";
                    this.plyta_cur_tmp = stationDetails.plyta_arr[2].ToString() + " (" + stationDetails.plyta_rok_wydania_arr[2].ToString() + ")";
                }
                this.wykonawca_cur = stationDetails.wykonawca_arr[2].ToString();
                this.wykonawca_cur_tmp = stationDetails.wykonawca_arr[2].ToString();
                this.tytul_cur = stationDetails.tytul_arr[2].ToString();
                this.tytul_cur_tmp = stationDetails.tytul_arr[2].ToString();
            }
            
            Font fontLocalboldTmp = new Font("Tahoma", 7, FontStyle.Bold);
            Font fontLocalTmp = new Font("Tahoma", 7, FontStyle.Regular);
            SolidBrush myBrush = new SolidBrush(Color.White);
            SolidBrush myBrush2 = new SolidBrush(Color.Gold);
            SolidBrush myBrush3 = new SolidBrush(Color.Beige);
            SolidBrush myBrush4 = new SolidBrush(Color.FromArgb(255, 238, 204));
            // A new bitmap on each paint, one menu height shorter than the client area. It is
            // copied to e.Graphics and disposed at the end.
            Bitmap memoryBitmap = null;
            if (memoryBitmap == null)
            {
                memoryBitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height - this.menu_height);
            }
            Graphics graph2 = Graphics.FromImage(memoryBitmap);
            StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap);
            fmt.LineAlignment = StringAlignment.Center;
            fmt.Alignment = StringAlignment.Near;

            int r_x;
            int r_y;
            int r_w;
            int r_h;

            int o_x;
            int o_y;
            int o_w;
            int o_h;

            int l;
            int le;

            int p=0;
            

            RectangleF RectF_posi_bold ;
            RectangleF RectF_posi_bold1 ;
            RectangleF RectF_posi_bold2 ;

            RectangleF RectF_posi_1;
            RectangleF RectF_posi_2;
            RectangleF RectF_posi_3;
            RectangleF RectF_posi_4;
            RectangleF RectF_posi_5;
            RectangleF RectF_posi_6;
            RectangleF RectF_posi_7;
            RectangleF RectF_posi_8;



            // All rectangles start empty, so the draw calls below still run when no layout branch
            // matches the current size.
            try
            {
                fmt.LineAlignment = StringAlignment.Center;
                fmt.Alignment = StringAlignment.Near;

                r_x = 0;
                r_y = 0;
                r_w = 0;
                r_h = 0;
                o_x = 0;
                o_y = 0;
                o_w = 0;
                o_h = 0;
                l = 0;
                le = 0;
                RectF_posi_bold = new RectangleF();
                RectF_posi_bold1 = new RectangleF();
                RectF_posi_bold2 = new RectangleF();

                RectF_posi_1 = new RectangleF();
                RectF_posi_2 = new RectangleF();
                RectF_posi_3 = new RectangleF();
                RectF_posi_4 = new RectangleF();
                RectF_posi_5 = new RectangleF();
                RectF_posi_6 = new RectangleF();
                RectF_posi_7 = new RectangleF();
                RectF_posi_8 = new RectangleF();

                // After StacjaForm_Load's folding, this is true only once StacjaForm_Resize has
                // reread landscape bounds. In that case only two centred text lines are drawn.
                if (w_org > h_org)
                {
                    // wersja landscape
                    string brivaro_s = "www.radio-portal.example";
                    string brivaro_s1 = "www.broadcaster.example";

                    Font drawFont1 = new Font("Tahoma", 12, FontStyle.Regular);
                    SolidBrush drawBrush1 = new SolidBrush(Color.White);
                    SolidBrush drawBrush2 = new SolidBrush(Color.Gold);
                    SizeF measuresize;
                    SizeF measuresize2;
                    measuresize = new SizeF();
                    measuresize2 = new SizeF();
                    // One sixth of the height left after two menu heights. The Gold line is drawn
                    // at two sixths and the White line at four sixths.
                    int brivaro_posy = (h_org - this.menu_height - this.menu_height) / 6;

                    measuresize = graph2.MeasureString(brivaro_s1, drawFont1);
                    int brivaro_poss_x = (int)measuresize.Width;
                    int brivaro_poss_y = (int)measuresize.Height;

                    // Centres each string horizontally from its measured width.
                    int brivaro_posx = (w_org - brivaro_poss_x) / 2;
                    int brivaro_posy1 = brivaro_posy * 2;


                    measuresize2 = graph2.MeasureString(brivaro_s, drawFont1);
                    int brivaro_poss_x1 = (int)measuresize2.Width;
                    int brivaro_poss_y1 = (int)measuresize2.Height;

                    int brivaro_posx1 = (w_org - brivaro_poss_x1) / 2;
                    int brivaro_posy2 = brivaro_posy * 4;



                    RectangleF rectF_brivaro = new RectangleF(brivaro_posx, brivaro_posy1, brivaro_poss_x, brivaro_poss_y);
                    RectangleF rectF_brivaro1 = new RectangleF(brivaro_posx1, brivaro_posy2, brivaro_poss_x1, brivaro_poss_y1);

                    graph2.Clear(this.BackColor);
                    graph2.DrawString(brivaro_s1, drawFont1, drawBrush2, rectF_brivaro);
                    graph2.DrawString(brivaro_s, drawFont1, drawBrush1, rectF_brivaro1);
                    drawFont1.Dispose();
                    drawBrush1.Dispose();
                    drawBrush2.Dispose();

                    // Removing before adding keeps exactly one Click handler even though this
                    // branch runs on every landscape paint.
                    this.Click -= new EventHandler(this.StacjaForm_Click);
                    this.Click += new EventHandler(this.StacjaForm_Click);
                }
                else
                {

                    // Tall 480x800 layout: the bold block is at (190,195), three rows of 45.
                    // Playlist rows are 30 high and centred in a 230-pixel band starting at y 350.
                    // For 8 rows, l = 350 + (230-240)/2 = 345; for 4 rows, 350 + 55 = 405. The
                    // cover is drawn at (28,194).
                    if (w_org == 480 && h_org == 800)
                    {
                        // player
                        r_x = 190;
                        r_y = 195;
                        r_w = 260;
                        r_h = 45;
                        //places
                        //kolumna1
                        o_y = 350;
                        o_x = 30;
                        o_w = 420;
                        o_h = 30;
                        // wyrownanie wertykalne
                        l = o_y + ((230 - (stationDetails.wykonawca_arr.Count * o_h)) / 2);

                        // grafika okladki
                        p = 28;
                        le = 194;

                        RectF_posi_bold = new RectangleF();

                        RectF_posi_bold = new RectangleF(r_x, r_y, r_w, r_h);
                        RectF_posi_bold1 = new RectangleF(r_x, r_y + r_h, r_w, r_h);
                        RectF_posi_bold2 = new RectangleF(r_x, r_y + 2 * r_h, r_w, r_h);

                        RectF_posi_1 = new RectangleF(o_x, l, o_w, o_h);
                        RectF_posi_2 = new RectangleF(o_x, l + o_h, o_w, o_h);
                        RectF_posi_3 = new RectangleF(o_x, l + 2 * o_h, o_w, o_h);
                        RectF_posi_4 = new RectangleF(o_x, l + 3 * o_h, o_w, o_h);
                        RectF_posi_5 = new RectangleF(o_x, l + 4 * o_h, o_w, o_h);
                        RectF_posi_6 = new RectangleF(o_x, l + 5 * o_h, o_w, o_h);
                        RectF_posi_7 = new RectangleF(o_x, l + 6 * o_h, o_w, o_h);
                        RectF_posi_8 = new RectangleF(o_x, l + 7 * o_h, o_w, o_h);
                    }
                    else if ((w_org == 480 && h_org == 640) || (w_org == 640 && h_org == 480))
                    {
                        // player
                        r_x = 190;
                        // 480x640 layout: the same bold block and cover position as 480x800, but
                        // only four playlist rows of 21, starting at y 350 without centring.
                        r_y = 195;
                        r_w = 260;
                        r_h = 45;
                        //places
                        //kolumna1
                        o_y = 350;
                        o_x = 30;
                        o_w = 420;
                        o_h = 21;
                        l = o_y; ;

                        // grafika okladki
                        p = 28;
                        le = 194;

                        RectF_posi_bold = new RectangleF();

                        RectF_posi_bold = new RectangleF(r_x, r_y, r_w, r_h);
                        RectF_posi_bold1 = new RectangleF(r_x, r_y + r_h, r_w, r_h);
                        RectF_posi_bold2 = new RectangleF(r_x, r_y + 2 * r_h, r_w, r_h);

                        RectF_posi_1 = new RectangleF(o_x, l, o_w, o_h);
                        RectF_posi_2 = new RectangleF(o_x, l + o_h, o_w, o_h);
                        RectF_posi_3 = new RectangleF(o_x, l + 2 * o_h, o_w, o_h);
                        RectF_posi_4 = new RectangleF(o_x, l + 3 * o_h, o_w, o_h);
                    }
                    ////
                    else if ((w_org == 240 && h_org == 320) || (w_org == 320 && h_org == 240))
                    {

                        // player
                        r_x = 95;
                        // 240x320 layout: about half the 480x640 sizes. The bold block is at
                        // (95,98) with rows of 23, four playlist rows of 11 start at y 175, and
                        // the cover is at (14,97).
                        r_y = 98;
                        r_w = 130;
                        r_h = 23;
                        //places
                        //kolumna1
                        o_y = 175;
                        o_x = 15;
                        o_w = 210;
                        o_h = 11;
                        //wyrownanie wertykalne
                        l = o_y; ;

                        // grafika okladki
                        p = 14;
                        le = 97;

                        RectF_posi_bold = new RectangleF();

                        RectF_posi_bold = new RectangleF(r_x, r_y, r_w, r_h);
                        RectF_posi_bold1 = new RectangleF(r_x, r_y + r_h, r_w, r_h);
                        RectF_posi_bold2 = new RectangleF(r_x, r_y + 2 * r_h, r_w, r_h);

                        RectF_posi_1 = new RectangleF(o_x, l, o_w, o_h);
                        RectF_posi_2 = new RectangleF(o_x, l + o_h, o_w, o_h);
                        RectF_posi_3 = new RectangleF(o_x, l + 2 * o_h, o_w, o_h);
                        RectF_posi_4 = new RectangleF(o_x, l + 3 * o_h, o_w, o_h);
                    }
                    else if ((w_org == 240 && h_org == 400) || (w_org == 400 && h_org == 240))
                    {
                        // player
                        r_x = 95;
                        // 240x400 layout: eight playlist rows of 15 centred in a 115-pixel band
                        // from y 175. For 8 rows, (115-120)/2 truncates to -2, giving l = 173; for
                        // 3 rows, 175 + 35 = 210.
                        r_y = 98;
                        r_w = 130;
                        r_h = 23;
                        //places
                        //kolumna1
                        o_y = 175;
                        o_x = 15;
                        o_w = 210;
                        o_h = 15;
                        //wyrownanie wertykalne
                        l = o_y + ((115 - (stationDetails.wykonawca_arr.Count * o_h)) / 2);

                        // grafika okladki
                        p = 14;
                        le = 97;

                        RectF_posi_bold = new RectangleF();

                        RectF_posi_bold = new RectangleF(r_x, r_y, r_w, r_h);
                        RectF_posi_bold1 = new RectangleF(r_x, r_y + r_h, r_w, r_h);
                        RectF_posi_bold2 = new RectangleF(r_x, r_y + 2 * r_h, r_w, r_h);

                        RectF_posi_1 = new RectangleF(o_x, l, o_w, o_h);
                        RectF_posi_2 = new RectangleF(o_x, l + o_h, o_w, o_h);
                        RectF_posi_3 = new RectangleF(o_x, l + 2 * o_h, o_w, o_h);
                        RectF_posi_4 = new RectangleF(o_x, l + 3 * o_h, o_w, o_h);
                        RectF_posi_5 = new RectangleF(o_x, l + 4 * o_h, o_w, o_h);
                        RectF_posi_6 = new RectangleF(o_x, l + 5 * o_h, o_w, o_h);
                        RectF_posi_7 = new RectangleF(o_x, l + 6 * o_h, o_w, o_h);
                        RectF_posi_8 = new RectangleF(o_x, l + 7 * o_h, o_w, o_h);
                    }

                    //
                    //    portret - 640x480 || portret - 320x240
                    //

                    if ((w_org == 480 && h_org == 640) || (w_org == 640 && h_org == 480) || (w_org == 240 && h_org == 320) || (w_org == 320 && h_org == 240))
                    {
                        
                        // Four-row layouts, 480x640 and 240x320. The image and bold-text block has
                        // its own try, so a failed image fetch or a missing okladka_arr[2] still
                        // lets the playlist rows below be drawn.
                        try
                        {
                            graph2.Clear(this.BackColor);
                            // The background first, then the logo aligned to the right edge of the
                            // working area at the top. The cover goes at (p, le) chosen above.
                            graph2.DrawImage(this.bmp_tmp, 0, 0);

                            logo_string = null;
                            logo_string = stationDetails.logo;
                            tmp_image = url2img.get_img(logo_string);
                            
                            // get_img may return null, for example for an empty key. Nothing is
                            // drawn then.
                            if (tmp_image != null)
                            {
                                graph2.DrawImage(tmp_image, (this.w - tmp_image.Width), 0);
                                tmp_image.Dispose();
                            }
                            

                            okladka_string = null;
                            okladka_string = stationDetails.okladka_arr[2].ToString();
                            tmp_image = url2img.get_img(okladka_string);
                            if (tmp_image != null)
                            {
                                graph2.DrawImage(tmp_image, p,le);
                                tmp_image.Dispose();
                            }

                            // Three stacked bold-block rows: artist in beige, title in white bold,
                            // album in regular weight.
                            graph2.DrawString(this.wykonawca_cur, fontLocalboldTmp, myBrush3, RectF_posi_bold);
                            graph2.DrawString(this.tytul_cur, fontLocalboldTmp, myBrush, RectF_posi_bold1);
                            graph2.DrawString(this.plyta_cur, fontLocalTmp, myBrush, RectF_posi_bold2);
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            // wykonawca_tytul_arr is padded to eight rows, and each count picks
                            // four consecutive rows. For counts 8, 7/6 and 5/4, the Gold second
                            // row is source entry 2, the current track: for count 7 or 6, one
                            // leading pad puts source 2 at row 3, and for count 5 or 4, two pads
                            // put it at row 4. For count 3, rows 2–4 are shown with row 4 in Gold.
                            // Any other count draws nothing visible.
                            if (stationDetails.wykonawca_arr.Count == 8)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[1].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush2, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 7 || stationDetails.wykonawca_arr.Count == 6)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush2, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 5 || stationDetails.wykonawca_arr.Count == 4)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush2, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[6].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 3)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush2, RectF_posi_3, fmt);
                            }
                            else
                            {
                                // "Pusto";
                                graph2.DrawString("", fontLocalTmp, myBrush, RectF_posi_1);
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                    //
                    //    landscape - 800x480 || landscape - 400x240
                    //
                    if ((w_org == 480 && h_org == 800) || (w_org == 800 && h_org == 480) || (w_org == 240 && h_org == 400) || (w_org == 400 && h_org == 240))
                    {

                        // Eight-row layouts, 480x800 and 240x400. The image and text block is
                        // repeated here; each layout pair gets its own full draw.
                        try
                        {
                            graph2.Clear(this.BackColor);
                            graph2.DrawImage(this.bmp_tmp, 0, 0);
                            
                            logo_string = null;
                            logo_string = stationDetails.logo;
                            tmp_image = url2img.get_img(logo_string);
                            
                            if (tmp_image != null)
                            {
                                graph2.DrawImage(tmp_image, (this.w - tmp_image.Width), 0);
                                tmp_image.Dispose();
                            }
                            
                            okladka_string = null;
                            okladka_string = stationDetails.okladka_arr[2].ToString();
                            tmp_image = url2img.get_img(okladka_string);
                            if (tmp_image != null)
                            {
                                graph2.DrawImage(tmp_image, p, le);
                                tmp_image.Dispose();
                            }


                            graph2.DrawString(this.wykonawca_cur, fontLocalboldTmp, myBrush3, RectF_posi_bold);
                            graph2.DrawString(this.tytul_cur, fontLocalboldTmp, myBrush, RectF_posi_bold1);
                            graph2.DrawString(this.plyta_cur, fontLocalTmp, myBrush, RectF_posi_bold2);
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            // With all eight rows, the Gold third row (index 2) is the current
                            // track. For shorter lists the window starts later, so the Gold line
                            // still maps back to source index 2: for count 3, three pads put it at
                            // row 5.
                            if (stationDetails.wykonawca_arr.Count == 8)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[0].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[1].ToString()), fontLocalTmp, myBrush, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush2, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush, RectF_posi_5, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush, RectF_posi_6, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[6].ToString()), fontLocalTmp, myBrush, RectF_posi_7, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[7].ToString()), fontLocalTmp, myBrush, RectF_posi_8, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 7 || stationDetails.wykonawca_arr.Count == 6)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[1].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush2, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush, RectF_posi_5, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[6].ToString()), fontLocalTmp, myBrush, RectF_posi_6, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[7].ToString()), fontLocalTmp, myBrush, RectF_posi_7, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 5 || stationDetails.wykonawca_arr.Count == 4)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[2].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush2, RectF_posi_3, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush, RectF_posi_4, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[6].ToString()), fontLocalTmp, myBrush, RectF_posi_5, fmt);
                            }
                            else if (stationDetails.wykonawca_arr.Count == 3)
                            {
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[3].ToString()), fontLocalTmp, myBrush, RectF_posi_1, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[4].ToString()), fontLocalTmp, myBrush, RectF_posi_2, fmt);
                                graph2.DrawString(this.substring(wykonawca_tytul_arr[5].ToString()), fontLocalTmp, myBrush2, RectF_posi_3, fmt);
                            }
                            else
                            {
                                // "Pusto";
                                graph2.DrawString("", fontLocalTmp, myBrush, RectF_posi_1);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    //
                    //  KONIEC 
                    //
                }


            }
            finally
            {
                // Releases GDI objects and then the stationDetails lock. Exit runs even if drawing
                // throws, which keeps clock_Tick from blocking forever on Monitor.Enter.
                if (graph2 != null)
                    graph2.Dispose();
                fontLocalboldTmp.Dispose();
                fontLocalTmp.Dispose();
                myBrush.Dispose();
                myBrush2.Dispose();
                myBrush3.Dispose();
                myBrush4.Dispose();
                fmt.Dispose();
                System.Threading.Monitor.Exit(stationDetails);
            }
            // Copies the finished frame in one call. The bitmap is disposed even if the copy
            // fails.
            try
            {
                // tutaj wynik
                e.Graphics.DrawImage(memoryBitmap, 0, 0);
            }
            finally
            {
                if (memoryBitmap != null)
                    memoryBitmap.Dispose();
            }
        }
        /// <summary>
        /// Target for Invoke from threads other than the UI thread; closes and disposes the form on
        /// the UI thread.
        /// </summary>
        public void KillMe(Object o, EventArgs e)
        {
            Close();
            Dispose();
        }
        /// <summary>
        /// Target for Invoke from clock_Tick, so the repaint runs on the UI thread.
        /// </summary>
        public void RefreshMe(Object o, EventArgs e)
        {
            this.Refresh();
        }
        private SizeF MeasureStringMin(PaintEventArgs e, string text)
        {
            Font drawFont = new Font("Tahoma", 8, FontStyle.Regular);
            SizeF measuresize;
            measuresize = new SizeF();
            measuresize = e.Graphics.MeasureString(text, drawFont);
            return measuresize;
        }
        public void ShowMe(Object o, EventArgs e)
        {
            Show();
        }


        private void menu_left_Click(Object sender, EventArgs e)
        {
            // The form is closed directly when already on its own thread. Otherwise the close is
            // marshalled through KillMe.
            if (this.InvokeRequired == true)
            {
                //in a thread different from the creating thread, this property returns true. If the control's handle does not yet exist, InvokeRequired searches up the parent chain until it finds a control or form that does have a window handle. If no appropriate handle can be found, InvokeRequired returns false.
                this.Invoke(new EventHandler(this.KillMe));
            }
            else
            {
                //in the creating thread, the InvokeRequired property returns false.
                this.Close();
                this.Dispose();
            }
        }
        

        /*
         * 
         * ONCLOSING
         * 
         */
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Order matters: the timer is disposed first so no tick refreshes a closing form. Then
            // playback stops, and the current volume and favourites are saved. If WiFi is on, the
            // power requests set by the screen-off item are cleared.
            base.OnClosing(e);
            clock.Dispose();
            MM.stream_player.controls.stop();
            this.save_config();
            MM.isloaded = false;
            if (SystemState.WiFiStatePowerOn == true)
            {
                powerState.ForcePolicyUnattendedOff();
                powerState.ForcePowerRequirementWifiOff();
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.Close();
            this.Dispose();
        }
        private void StacjaForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (MM.stream_player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                MM.stream_player.controls.stop();
            }
        }
        /*
         * 
         * menu form
         * 
		*/
        private void menu_right_zakoncz_Click(Object sender, EventArgs e)
        {

            // Exit uses the same thread check as menu_left_Click, then closes and disposes the
            // form.
            if (this.InvokeRequired == true)
            {
                //in a thread different from the creating thread, this property returns true. If the control's handle does not yet exist, InvokeRequired searches up the parent chain until it finds a control or form that does have a window handle. If no appropriate handle can be found, InvokeRequired returns false.
                this.Invoke(new EventHandler(this.KillMe));
            }
            else
            {
                //in the creating thread, the InvokeRequired property returns false.
                this.Close();
                this.Dispose();
            }
        }
        /// <summary>
        /// If WiFi is powered, the unattended-mode and WiFi power requests are set before the
        /// display goes off. OnClosing sets them off again.
        /// </summary>
        private void menu_right_wylaczekran_Click(Object sender, EventArgs e)
        {
            if (SystemState.WiFiStatePowerOn == true)
            {
                powerState.ForcePolicyUnattendedOn();
                powerState.ForcePowerRequirementWifiOn();
            }
            screenState.ScreenOff();
        }
        private void menu_right_wycisz_Click(Object sender, EventArgs e)
        {
            // Toggles the check mark and applies it to the player. The label turns red while
            // muted, matching the colour used by volume() and StacjaForm_Load.
            this.menu_right_wycisz.Checked = !this.menu_right_wycisz.Checked;
            if (this.menu_right_wycisz.Checked == true)
            {
                MM.stream_player.settings.mute = true;
                this.vol_text.ForeColor = Color.Red;
            }
            else
            {
                MM.stream_player.settings.mute = false;
                this.vol_text.ForeColor = Color.White;
            }
        }
        /// <summary>
        /// Appends ",sid," and collapses the doubled comma. For example, ",12," becomes ",12,,34,"
        /// and then ",12,34,". An empty string becomes ",34,". The result is saved at once, and the
        /// menu items swap.
        /// </summary>
        private void menu_right_ulubione_dodaj_Click(Object sender, EventArgs e)
        {
            string fav_tmp = MM.glob_fav_ids;
            fav_tmp = fav_tmp + "," + this.sid + ",";
            fav_tmp=fav_tmp.Replace(",,", ",");
            MM.glob_fav_ids = fav_tmp;
            this.save_config();
            this.menu_right_ulubione_dodaj.Enabled = false;
            this.menu_right_ulubione_usun.Enabled = true;
        }
        /// <summary>
        /// Removes only the id between its commas, then collapses the doubled comma. For example,
        /// ",12,34," with sid 34 finds index 3, removes "34" to give ",12,,", then ",12,".
        /// glob_fav_isremoved is also set.
        /// </summary>
        private void menu_right_ulubione_usun_Click(Object sender, EventArgs e)
        {
            int place_tmp=0;
            string fav_tmp = MM.glob_fav_ids;

            place_tmp= fav_tmp.IndexOf("," + this.sid + ",");

            if (place_tmp >= 0)
            {
                fav_tmp = fav_tmp.Remove((place_tmp + 1), this.sid.Length);
            }
            fav_tmp=fav_tmp.Replace(",,", ",");

            MM.glob_fav_ids = fav_tmp;
            MM.glob_fav_isremoved = true;
            this.save_config();
            this.menu_right_ulubione_dodaj.Enabled = true;
            this.menu_right_ulubione_usun.Enabled = false;

        }
        /// <summary>
        /// Turns the stationDetails arrays into exactly eight rows for counts 3 to 8 by adding
        /// blank rows before and after. Counts 7/6/5/4/3 get 1/1/2/2/3 leading and 0/1/1/2/2
        /// trailing blanks. A row with no artist shows "start title"; otherwise it shows "start
        /// artist - title". Other counts add nothing.
        /// </summary>
        private void wykonawca_tytul_text()
        {
            if (stationDetails.wykonawca_arr.Count == 8)
            {
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    // An entry with neither artist nor title adds "" here and " " in the
                    // shorter-list branches; both draw as blank rows.
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add("");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
            }
            else if (stationDetails.wykonawca_arr.Count == 7)
            {
                wykonawca_tytul_arr.Add("");
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add(" ");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
            }
            else if (stationDetails.wykonawca_arr.Count == 6)
            {
                wykonawca_tytul_arr.Add("");
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add(" ");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
                wykonawca_tytul_arr.Add("");
            }
            else if (stationDetails.wykonawca_arr.Count == 5)
            {
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add(" ");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
                wykonawca_tytul_arr.Add("");
            }
            else if (stationDetails.wykonawca_arr.Count == 4)
            {
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add(" ");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
            }
            else if (stationDetails.wykonawca_arr.Count == 3)
            {
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
                for (int i = 0; i < stationDetails.wykonawca_arr.Count; i++)
                {
                    if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() == "")
                    {
                        wykonawca_tytul_arr.Add(" ");
                    }
                    else if (stationDetails.wykonawca_arr[i].ToString() == "" && stationDetails.tytul_arr[i].ToString() != "")
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.tytul_arr[i].ToString());
                    }
                    else
                    {
                        wykonawca_tytul_arr.Add(stationDetails.start_arr[i].ToString() + " " + stationDetails.wykonawca_arr[i].ToString() + " - " + stationDetails.tytul_arr[i].ToString());
                    }
                }
                wykonawca_tytul_arr.Add("");
                wykonawca_tytul_arr.Add("");
            }
        }
        /// <summary>
        /// Called before wykonawca_tytul_text when a new playlist arrives, so rows from the
        /// previous fill do not stay ahead of the new ones.
        /// </summary>
        private void wykonawca_tytul_text_clear()
        {
            wykonawca_tytul_arr.Clear();
        }
        /// <summary>
        /// Any volume change clears the mute state. Example: at 50, the label shows 45 and the
        /// player is set to 46. Below 5 the player goes to 0, and volume(0) then reads that 0 and
        /// mutes.
        /// </summary>
        private void vol_dec_btn_Click(Object sender, EventArgs e)
        {
            this.vol_text.ForeColor = Color.White;
            this.menu_right_wycisz.Checked = false;
            
            int volume1 = MM.stream_player.settings.volume;
            int volume2 = MM.stream_player.settings.volume;
            volume2 = volume2 + 1 - 5;
            volume1 = volume1 - 5;
            
            if (volume1 < 5)
            {
                MM.stream_player.settings.volume = 0;
                volume1 = 0;
            }
            else
            {
                MM.stream_player.settings.volume = volume2;
            }
            this.volume(volume1);
        }
        /// <summary>
        /// Example: at 50, the label shows 55 and the player is set to 56. Any step past 95 sets
        /// both to 100; at 90, the player gets 96 and the label 95.
        /// </summary>
        private void vol_inc_btn_Click(Object sender, EventArgs e)
        {
            this.vol_text.ForeColor = Color.White;
            this.menu_right_wycisz.Checked = false;

            int volume1 = MM.stream_player.settings.volume;
            int volume2 = MM.stream_player.settings.volume;
            volume2 = volume2 + 1 + 5;
            volume1 = volume1 + 5;

            if (volume1 > 95)
            {
                MM.stream_player.settings.volume = 100;
                volume1 = 100;
            }
            else
            {
                MM.stream_player.settings.volume = volume2;
            }
            this.volume(volume1);
        }
        /// <summary>
        /// Play and pause share one rectangle, so showing one and hiding the other swaps the button
        /// in place.
        /// </summary>
        private void play_btn_Click(Object sender, EventArgs e)
        {
            MM.stream_player.controls.play();
            this.play_btn.Visible = false;
            this.pause_btn.Visible = true;
        }
        private void pause_btn_Click(Object sender, EventArgs e)
        {
            // Pause calls stop on the player rather than pause.
            MM.stream_player.controls.stop();
            this.play_btn.Visible = true;
            this.pause_btn.Visible = false;
        }
        /// <summary>
        /// Sizes and places vol_text between vol_dec and vol_inc with the same geometry as
        /// StacjaForm_Load, and shows the given percentage. Passing 0 means "read the player's
        /// volume". If the shown value is 0, the player is muted and the mute item checked;
        /// otherwise mute is cleared. The 640/800/320/400 widths are folded to portrait pairs
        /// again, as in StacjaForm_Load.
        /// </summary>
        private void volume(int volume)
        {
            int x_o;
            int y_o;
            int x_p;
            int x_vi;
            int h_vol_text;

            if ( this.w_org == 480 || this.w_org == 640 || this.w_org == 800 )
            {
                if (this.w_org == 640)
                {
                    this.w_org = 480;
                    this.h_org = 640;
                }
                if (this.w_org == 800)
                {
                    this.w_org = 480;
                    this.h_org = 800;
                }
                    //player
                    x_o = 108;
                    y_o = 68;
                    x_p = 10;
                    x_vi = 68;
                    h_vol_text = 26;
            }
            else
            {
                if (this.w_org == 240 || this.w_org == 320 || this.w_org == 400)
                {
                    if (this.w_org == 320)
                    {
                        this.w_org = 240;
                        this.h_org = 320;
                    }
                }
                if(this.w_org == 400 )
                {
                    this.w_org= 240;
                    this.h_org = 400;
                }
                x_o = 54;
                y_o = 34;
                x_p = 5;
                x_vi = 34;
                h_vol_text = 13;
            }
            // For width 480: h_ps 66, vol_dec at 240, label at 240+68+10 = 318 with width 68,
            // ending at 386 before vol_inc at 394. For width 240: label at 120+34+5 = 159 with
            // width 34.
            int h_ps = (((this.w_org / 2) - x_o) / 2);
            int h_p_vddec = h_ps + x_o + h_ps;
            int h_p_vdinc = h_p_vddec + y_o + x_p;

            // Centres the label vertically the same way as the buttons, using the label's height
            // instead of the button height.
            int y_vol = this.bg_bottom_y+((this.h_org - this.menu_height - this.bg_bottom_y - this.menu_height - h_vol_text) / 2);
            this.vol_text.Location = new System.Drawing.Point(h_p_vdinc, y_vol );
            this.vol_text.Size = new System.Drawing.Size(x_vi, h_vol_text);
            string volume_t;
            int volume_tmp;
            if (volume == 0)
            {
                volume_tmp = MM.stream_player.settings.volume;
            }
            else
            {
                volume_tmp = volume;
            }
            volume_t = volume_tmp.ToString() + "%";
            if (volume_tmp == 0)
            {
                this.vol_text.ForeColor = Color.Red;
                MM.stream_player.settings.mute = true;
                this.menu_right_wycisz.Checked = true;
            }
            else
            {
                this.vol_text.ForeColor = Color.White;
                MM.stream_player.settings.mute = false;
                this.menu_right_wycisz.Checked = false;
            }
            this.vol_text.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.vol_text.Text = volume_t;
            this.vol_text.Refresh();
        }
        /// <summary>
        /// Takes (x, y, width, height) for each button. Play and pause get the same rectangle. Each
        /// button receives its up and pressed bitmaps; the form still owns them and disposes them.
        /// </summary>
        private void player_buttons(int pp_x, int pp_y, int pp_w, int pp_h, int vd_x, int vd_y, int vd_w, int vd_h, int vi_x, int vi_y, int vi_w, int vi_h)
        {

            pause_btn.Bounds = new Rectangle(pp_x, pp_y, pp_w, pp_h);
            pause_btn.Image_Up = pause_tmp;
            pause_btn.Image_Down = pause_tmp_on;

            play_btn.Bounds = new Rectangle(pp_x, pp_y, pp_w, pp_h);
            play_btn.Image_Up = play_tmp;
            play_btn.Image_Down = play_tmp_on;

            vol_dec_btn.Bounds = new Rectangle(vd_x, vd_y, vd_w, vd_h);
            vol_dec_btn.Image_Up = dec_tmp;
            vol_dec_btn.Image_Down = dec_tmp_on;

            vol_inc_btn.Bounds = new Rectangle(vi_x, vi_y, vi_w, vi_h);
            vol_inc_btn.Image_Up = inc_tmp;
            vol_inc_btn.Image_Down = inc_tmp_on;

        }

        /// <summary>
        /// Overwrites MM.conf_xml with a root element "xml" holding language, volume, favourites
        /// and stationid, without an XML declaration. The volume written is the player's current
        /// value, which also updates MM.glob_vol.
        /// </summary>
        private void save_config()
        {
            string volume = MM.stream_player.settings.volume.ToString();
            MM.glob_vol = volume;

            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(MM.conf_xml,settings))
            {
                // Write element
                writer.WriteStartElement("xml");
                writer.WriteStartElement("language");
                writer.WriteString(MM.glob_menulng);
                writer.WriteEndElement();
                writer.WriteStartElement("volume");
                writer.WriteString(volume);
                writer.WriteEndElement();
                writer.WriteStartElement("favourites");
                writer.WriteString(MM.glob_fav);
                writer.WriteEndElement();
                writer.WriteStartElement("stationid");
                writer.WriteString(MM.glob_fav_ids);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Close();
            }
        }
        private void recall_volume_setting()
        {
            // Stored values below 100 are set one higher on the player, e.g. 40 gives 41; 100
            // stays 100. int.Parse throws on a non-numeric value.
            int volume2 = int.Parse(MM.glob_vol);
            if (volume2 == 100)
            {
                MM.stream_player.settings.volume = 100;
            }
            else
            {
                MM.stream_player.settings.volume = volume2 + 1;
            }
            
        }

        /*
         *      INCOMING CALL !!!
         * 
        */
        void incoming_call_Changed(object sender, ChangeEventArgs args)
        {
            
            // A change in the incoming caller number stops the stream and shows the play button,
            // so playback is resumed only by a tap.
            if (MM.stream_player != null)
            {
                MM.stream_player.controls.stop();
                this.play_btn.Visible = true;
                this.pause_btn.Visible = false;
            }
        }
/*
 * 
 * UPDATE CO 20 sec
 * 
 */
        private void clock_Tick(Object obj)
        {
            // Runs on a timer thread every 20 seconds. The wait cursor is shown only before the
            // first refresh finishes.
            if (clock_tick_count == 0)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            bool ch;
            try
            {
                // A failed check is ignored. The decision below then works on whatever
                // update_check_arr and tytul_arr hold.
                stationDetails.check_update(sid);
            }
            catch (Exception)
            {
            }
            // A refill is needed when no playlist is loaded yet, or when the first title from
            // check_update differs from tytul_arr[0]. An empty check result means nothing changed.
            if (stationDetails.tytul_arr.Count == 0)
            {
                ch = true;
            }
            else if (stationDetails.update_check_arr.Count == 0)
            {
                ch = false;
            }
            else if (stationDetails.update_check_arr[0].ToString() != stationDetails.tytul_arr[0].ToString())
            {
                ch = true;
            }
            else
            {
                ch = false;
            }

            if (ch == true)
            {
                
                try
                {
                    // The lock is held while arrays and rows are rebuilt, so OnPaint waits instead
                    // of reading a half-filled playlist. It is released in finally before the
                    // repaint is marshalled; calling Invoke while holding it could block against
                    // OnPaint.
                    System.Threading.Monitor.Enter(stationDetails);
                    stationDetails.fill_arr(sid);
                    // Rows are cleared before a rebuild only when at least three titles came back.
                    if (stationDetails.tytul_arr.Count >= 3)
                    {
                        this.wykonawca_tytul_text_clear();
                        this.wykonawca_tytul_text();
                    }
                    else if (stationDetails.tytul_arr.Count < 3)
                    {
                        this.wykonawca_tytul_text();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    System.Threading.Monitor.Exit(stationDetails);
                    try
                    {
                        // Timer callbacks run off the UI thread, so the repaint goes through
                        // Invoke and RefreshMe. An exception here, such as from a form already
                        // disposed, is ignored.
                        if (this.InvokeRequired == true)
                        {
                            //in a thread different from the creating thread, this property returns true. If the control's handle does not yet exist, InvokeRequired searches up the parent chain until it finds a control or form that does have a window handle. If no appropriate handle can be found, InvokeRequired returns false.
                            this.Invoke(new EventHandler(this.RefreshMe));
                        }
                        else
                        {
                            //in the creating thread, the InvokeRequired property returns false.
                            this.Refresh();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Runs only while clock_tick_count is 0, so the default cursor is restored
                        // once, after the first refresh.
                        while (clock_tick_count < 1)
                        {
                            Cursor.Current = Cursors.Default;
                            clock_tick_count = clock_tick_count + 1;
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Shortens text longer than 45 characters to the longest run of leading whole words whose
        /// letters plus one space each fit in 45, then adds "...". Example: ten 5-letter words (59
        /// characters) fit 7 words at 6×7 = 42, giving 41 characters plus "..." = 44. If the first
        /// word alone is 45 characters or more, the result is just "...". Text of 45 characters or
        /// fewer is returned unchanged.
        /// </summary>
        private string substring(string text)
        {
            string text2;
            text2 = string.Empty;
            if (text.Length > 45)
            {
                int p = 0;
                int y = 0;
                int z = 0;
                string add = string.Empty;
                string[] words = text.Split(' ');
                foreach (string word in words)
                {
                    p = p + word.Length;
                    y = y + 1;
                    if (p + y <= 45)
                    {
                        z = z + 1;
                    }
                }
                for (int i = 0; i < z; i++)
                {
                    add = add + words[i] + " ";
                }
                text2 = add.Trim() + "...";
            }
            else
            {
                text2 = text;
            }
            return text2;
        }
    }
}
