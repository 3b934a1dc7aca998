/*
 * Main form of a Windows Mobile app that shows a list of stations and opens a station form for the
 * one the user taps. The constructor creates the app data folder on first run, starts a splash
 * form on its own thread, loads station data through all_stations while reporting progress to the
 * splash, and only then builds the controls in InitializeComponent. Load and Resize fill the list
 * view with station names and logos, and the first full paint closes the splash. The station,
 * about and splash forms each run their own message loop on a separate thread and are reached
 * through static fields. Language and favourites settings live in static glob_ strings, which
 * save_config writes to config.xml whenever a menu changes them and again on closing.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Drawing;
using System.Xml;
using System.IO;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Status;
using WMPLib;

#endregion

namespace SmartDeviceProject1
{
	public class MM : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each of these holds a form running on its own thread, started by the matching Start
		/// method; the Close methods and OnClosing set them back to null.
		/// </summary>
		public static SplashForm splash = null;
		public static AboutForm about = null;
		public static StacjaForm stacja = null;
				
		/// <summary>
		/// Set to true in listview_ItemActivate just before the station thread starts; MM_GotFocus
		/// uses it to decide whether to bring the station form forward.
		/// </summary>
		public static bool isloaded = false;
		public static bool isconnected = false;
		/// <summary>
		/// Created first in the constructor, because start_form, OnPaint and ReloadListView all
		/// read it.
		/// </summary>
		public static all_stations allStations;
		
		/// <summary>
		/// Rooted device path; save_config overwrites this file in full each time it is called.
		/// </summary>
		public static string conf_xml = @"\Application Data\Miasto Muzyki\config.xml";
		/// <summary>
		/// When true and glob_fav is "on", MM_GotFocus reloads the station data before focusing the
		/// list.
		/// </summary>
		public static bool glob_fav_isremoved = false;
		/// <summary>
		/// Compared with "en", "de" and "pl" in MM_Load; glob_fav is compared with "on", and all
		/// four strings are written as-is into config.xml.
		/// </summary>
		public static string glob_menulng;
		public static string glob_vol;		
		public static string glob_fav;
		public static string glob_fav_ids;
		
		/// <summary>
		/// Extra list width set in ReloadListView: 40 when one screen side is 480, 20 when one side
		/// is 240, and otherwise left at its last value.
		/// </summary>
		int width_add = 0;
		
				
		private System.ComponentModel.IContainer components;
		int w;
		int h;
		
		/// <summary>
		/// Read in the field initializers, before the constructor body runs, so copy_skins_buttons
		/// can use them before InitializeComponent sets w_org and h_org.
		/// </summary>
		int worg = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
		int horg = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
		
		/// <summary>
		/// Refreshed by MM_Resize, unlike worg and horg, so they follow screen rotation.
		/// </summary>
		int w_org;
		int h_org;
		int menu_height;
		
		Microsoft.WindowsCE.Forms.ScreenOrientation angle_org;
		menu_languages menuLanguages;
		config_app configApp;
		
		/// <summary>
		/// Created in InitializeComponent and released as a COM object in OnClosing.
		/// </summary>
		public static WMPLib.WindowsMediaPlayer stream_player = null;
				
		private System.Windows.Forms.ListView listview;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menu_left;
		private System.Windows.Forms.MenuItem menu_right;
		private System.Windows.Forms.MenuItem menu_right_zakoncz;
		private System.Windows.Forms.MenuItem menu_right_oprogramie;
		private System.Windows.Forms.MenuItem menu_right_separator;
		
		private System.Windows.Forms.MenuItem menu_right_ustawienia;
		private System.Windows.Forms.MenuItem menu_right_jezyk_en;
		private System.Windows.Forms.MenuItem menu_right_jezyk_de;
		private System.Windows.Forms.MenuItem menu_right_jezyk_pl;
		private System.Windows.Forms.MenuItem menu_right_separator2;
		private System.Windows.Forms.MenuItem menu_right_ulubione;





        protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Runs from the finally block in start_form, after station loading, and needs
		/// menuLanguages already built, since menu_lang entries 0 to 3 and 6 to 10 supply the menu
		/// texts. A screen side of exactly 480 gives AutoScaleDimensions of 192 dpi and a side of
		/// 240 gives 96 dpi; any other size keeps the default. The form covers the full screen
		/// bounds, and GotFocus and listview.Enter share one handler.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MM));
			stream_player = new WindowsMediaPlayerClass();
			
			this.listview = new System.Windows.Forms.ListView();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menu_left = new System.Windows.Forms.MenuItem();
			this.menu_right = new System.Windows.Forms.MenuItem();
			this.menu_right_zakoncz = new System.Windows.Forms.MenuItem();
			this.menu_right_oprogramie = new System.Windows.Forms.MenuItem();
			this.menu_right_separator = new System.Windows.Forms.MenuItem();
			this.menu_right_ustawienia = new System.Windows.Forms.MenuItem();
			this.menu_right_jezyk_en = new System.Windows.Forms.MenuItem();
			this.menu_right_jezyk_de = new System.Windows.Forms.MenuItem();
			this.menu_right_jezyk_pl = new System.Windows.Forms.MenuItem();
			this.menu_right_separator2 = new System.Windows.Forms.MenuItem();
			this.menu_right_ulubione = new System.Windows.Forms.MenuItem();
			
			w = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			h = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			w_org = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			h_org = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
			menu_height = System.Windows.Forms.SystemInformation.MenuHeight;
			angle_org = SystemSettings.ScreenOrientation;
			
			this.SuspendLayout();
			
			//listview
			this.listview.BackColor = System.Drawing.Color.FromArgb(24, 40, 56);
			this.listview.Dock = System.Windows.Forms.DockStyle.None;
			this.listview.ForeColor = System.Drawing.Color.Gold;
			this.listview.FullRowSelect = true;
			this.listview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listview.Name = "listview";
			this.listview.View = System.Windows.Forms.View.Details;
			this.listview.ItemActivate += new System.EventHandler(this.listview_ItemActivate);
			
			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.menu_left);
			this.mainMenu1.MenuItems.Add(this.menu_right);
			
			this.menu_right.MenuItems.Add(this.menu_right_ulubione);
			this.menu_right.MenuItems.Add(this.menu_right_separator2);
			
			this.menu_right_ustawienia.MenuItems.Add(this.menu_right_jezyk_pl);
			this.menu_right_ustawienia.MenuItems.Add(this.menu_right_jezyk_en);
			this.menu_right_ustawienia.MenuItems.Add(this.menu_right_jezyk_de);
			this.menu_right.MenuItems.Add(this.menu_right_ustawienia);
			
			this.menu_right.MenuItems.Add(this.menu_right_separator);
			this.menu_right.MenuItems.Add(this.menu_right_oprogramie);
			this.menu_right.MenuItems.Add(this.menu_right_zakoncz);
			
			//mainMenu1
			this.menu_left.Text = menuLanguages.menu_lang[0].ToString();
			this.menu_right.Text = menuLanguages.menu_lang[1].ToString();
			
			//menu_right_zakoncz
			this.menu_right_zakoncz.Text = menuLanguages.menu_lang[2].ToString();
			this.menu_right_zakoncz.Click += new System.EventHandler(this.menu_right_zakoncz_Click);
			
			//menu_right_oprogramie
			this.menu_right_oprogramie.Text = menuLanguages.menu_lang[3].ToString();
			this.menu_right_oprogramie.Click += new System.EventHandler(this.menu_right_oprogramie_Click);
			
			//menu_right_separator;
			this.menu_right_separator.Text = "-";
			//menu_right_separator2;
			this.menu_right_separator2.Text = "-";
			
			//menu_right_ustawienia;
			this.menu_right_ustawienia.Text = menuLanguages.menu_lang[6].ToString();
			//menu_right_jezyk_en;
			this.menu_right_jezyk_en.Text = menuLanguages.menu_lang[7].ToString();
			this.menu_right_jezyk_en.Click += new System.EventHandler(this.menu_right_jezyk_en_Click);

			//menu_right_jezyk_de;
			this.menu_right_jezyk_de.Text = menuLanguages.menu_lang[8].ToString();
			this.menu_right_jezyk_de.Click += new System.EventHandler(this.menu_right_jezyk_de_Click);
			
			//menu_right_jezyk_pl;
			this.menu_right_jezyk_pl.Text = menuLanguages.menu_lang[9].ToString();
			this.menu_right_jezyk_pl.Click += new System.EventHandler(this.menu_right_jezyk_pl_Click);
			
			//menu_right_ulubione;
			this.menu_right_ulubione.Text = menuLanguages.menu_lang[10].ToString();
			this.menu_right_ulubione.Click += new System.EventHandler(this.menu_right_ulubione_Click);
			
			if((w_org == 480) || (h_org == 480)){
				this.AutoScaleDimensions = new System.Drawing.SizeF(192f, 192f);
			}else if((w_org == 240) || (h_org == 240)){
				this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			}			
			
			Cursor.Current = Cursors.Default;
			
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(23, 40, 56);
			this.Controls.Add(this.listview);

			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			this.MinimizeBox = true;			
			this.TopMost = false;			
			this.Menu = this.mainMenu1;
			this.Name = "MM";
			this.Load += new System.EventHandler(this.MM_Load);
			this.Resize += new EventHandler(MM_Resize);
			this.GotFocus += new EventHandler(MM_GotFocus);			
			this.listview.Enter += new EventHandler(MM_GotFocus);
			this.ResumeLayout(false);
		}
		#endregion
				
		/// <summary>
		/// Order matters here: skins are copied before the splash starts, config and language
		/// objects exist before loading, and start_form builds the controls last.
		/// </summary>
		public MM()
		{			
			allStations = new all_stations();
			
			// Created here but started only after copy_skins_buttons, so on first run the file
			// copying happens before the splash appears.
			Thread splash_thread = new Thread(new ThreadStart(StartSplash));
						
			Cursor.Current = Cursors.WaitCursor;
						
			//check skins
			if(!Directory.Exists(@"\Application Data\Miasto Muzyki\images\")){
				// Runs only when the images folder is missing, which in practice means first
				// launch.
				copy_skins_buttons();
			}
			splash_thread.Start();
			configApp = new config_app();
			menuLanguages = new menu_languages();
						
			// Any exception from reading or checking the station IDs is swallowed, and finally
			// makes sure start_form still runs.
			try{
				allStations.get_station_ids_xml();
				allStations.check_station_ids();
			}catch(Exception){
				
			}finally{
				start_form();						
			}
		}
		
		/// <summary>
		/// isthesame picks the path: when true, logos come only from local files (progress 50, then
		/// 100); otherwise logos are fetched by URL and then loaded locally (progress 20, then
		/// 100). Exceptions are swallowed, and InitializeComponent in finally still builds the form
		/// with whatever data was loaded.
		/// </summary>
		void start_form(){
			try{
				if(allStations.isthesame){
						// get_station_details is called repeatedly with no limit until
						// has_station_details is true, so the constructor blocks until that
						// succeeds.
						while(!allStations.has_station_details){
							allStations.get_station_details();
						}
						update_progressbar(50);
						allStations.get_station_logos_local();
						update_progressbar(100);
				}else{
					while(!allStations.has_station_details){
						allStations.get_station_details();
					}
					update_progressbar(20);
					
					allStations.get_station_logos_url();
					
					allStations.get_station_logos_local();
					update_progressbar(100);
				}
			}catch(Exception){
				
			}finally{
				InitializeComponent();
			}
		}
		
		/// <summary>
		/// Body of splash_thread; Application.Run blocks until the splash closes, so DoEvents runs
		/// only after that.
		/// </summary>
		public static void StartSplash() {
			splash = new SplashForm();
			Application.Run(splash);
			Application.DoEvents();
		}

		/// <summary>
		/// The splash thread may not have created the form or its handle yet, so early progress
		/// values are dropped rather than failing. Invoke runs ShowProgress on the splash thread
		/// and waits for it to finish.
		/// </summary>
		void update_progressbar(int proc){
			if (splash == null || !splash.IsHandleCreated) return;
			splash.Invoke(new Action<int>(splash.ShowProgress), proc);
		}
		
		/// <summary>
		/// Called from OnPaint on the main thread; because the splash belongs to another thread,
		/// InvokeRequired is normally true and KillMe runs there. Setting null afterwards stops
		/// OnPaint from calling this again.
		/// </summary>
		void CloseSplash() {
			if (splash == null) return;
			if(splash.InvokeRequired) { 
				splash.Invoke(new EventHandler(splash.KillMe)); 
			} else { 
				splash.Close();
                splash.Dispose();
			}			
			splash = null;	
		}
				
		/// <summary>
		/// Same pattern as StartSplash: the about form gets its own message loop on the thread
		/// started by menu_right_oprogramie_Click.
		/// </summary>
		public static void StartAbout() {
			about = new AboutForm();
			Application.Run(about);
			Application.DoEvents();
		}
		
		void CloseAbout() {
			if (about == null) return;
			if(about.InvokeRequired) { 
				about.Invoke(new EventHandler(about.KillMe)); 
			} else { 
				about.Close();
                about.Dispose();
			}			
			about = null;	
		}
		
		/// <summary>
		/// Runs on the thread started by listview_ItemActivate; the form's message loop ends when
		/// it closes.
		/// </summary>
		public static void StartStacja() {
			stacja = new StacjaForm();
			Application.Run(stacja);
			Application.DoEvents();
		}
		
		void CloseStacja() {
			if (stacja == null) return;
			if(stacja.InvokeRequired) { 
				stacja.Invoke(new EventHandler(stacja.KillMe)); 
			} else { 
				stacja.Close();
				stacja.Dispose();
			}			
			stacja = null;	
		}

		/// <summary>
		/// Saves settings first, then drops the final COM reference to the player and clears the
		/// static form references. It then forces a collection and pumps messages 100 times with a
		/// 1 ms sleep (at least about 100 ms) before waiting for finalizers.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			base.OnClosing(e);
			save_config();
			if(stream_player != null){
				// FinalReleaseComObject brings the runtime callable wrapper's reference count to
				// zero at once, instead of waiting for garbage collection.
				if(System.Runtime.InteropServices.Marshal.IsComObject(stream_player)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(stream_player);
				stream_player = null;
			}
			stacja = null;
			about = null;
			GC.Collect();
			for(int i = 0; i < 100; i++) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(1);
			}
			GC.WaitForPendingFinalizers();
		}
		protected override void OnClosed(EventArgs e) {
			base.OnClosed(e);
			this.Close();
			this.Dispose();
		}
		/// <summary>
		/// Has the EventHandler signature so other threads can pass it to Invoke, as
		/// menu_right_zakoncz_Click does.
		/// </summary>
		public void KillMe(object o, EventArgs e) {
			this.Close();
			this.Dispose();
		}
		
		protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
        }
		
        /// <summary>
        /// Paints nothing, not even the base control, until station details exist. After that it
        /// centres the title in a strip w_org wide and menu_height tall, inside an off-screen
        /// bitmap, copies the bitmap to the screen, and closes the splash on the first such paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) 
        {//draw header with main application title
			if(allStations.has_station_details){
	            base.OnPaint(e);
	            
	            string str = "Miasto Muzyki";
	            this.Text = str;
	            Font titleFont = new System.Drawing.Font("Tahoma", 14, FontStyle.Regular);
	            SolidBrush titleBrush = new SolidBrush(Color.White);
	            // Uses the screen width w_org rather than the client width, so the title stays
	            // centred on the visible screen even though ReloadListView widens the client by
	            // width_add.
	            RectangleF title = new RectangleF(0, 0, w_org, menu_height);
	            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
	            sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Center;
	            // The buffer is sized to the client area minus menu_height; for example, a
	            // 640-pixel client with a 26-pixel menu gives a 614-pixel-high bitmap. It is made
	            // fresh on every paint and disposed in the finally block.
	            Bitmap backBuffer = null;
	            if (backBuffer == null) 
	            {
	                //创建缓冲图片
	                backBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height - menu_height);
	            }
	            Graphics backGraphics = Graphics.FromImage(backBuffer);
	            try
	            {
	                backGraphics.Clear(this.BackColor);
	                
	                backGraphics.DrawString(str, titleFont, titleBrush, title, sf);
	                
	                //图形显示到容器显示表面(这里是指我的对话框)，
	                e.Graphics.DrawImage(backBuffer, 0, 0);
	            }
	            finally
	            {
	                if (backGraphics != null) backGraphics.Dispose();
	                backBuffer.Dispose();
	                titleFont.Dispose();
	                titleBrush.Dispose();
	                sf.Dispose();
	            }
            
	            // Closing the splash only here means it stays on screen until the main form has
	            // actually drawn with station data.
	            if(splash != null){
	            	CloseSplash();
	            }
			}
        }

        /// <summary>
        /// The working area and bounds swap width and height when the screen rotates, so they are
        /// read again before the header is repainted and the list is re-laid out without reloading
        /// data.
        /// </summary>
        private void MM_Resize(object sender, System.EventArgs e) {
        	w = Screen.PrimaryScreen.WorkingArea.Width;
			h = Screen.PrimaryScreen.WorkingArea.Height;
			
			w_org = Screen.PrimaryScreen.Bounds.Width;
			h_org = Screen.PrimaryScreen.Bounds.Height;
			
			
        	this.Refresh();
        	
        	if(listview.Visible){
        		ReloadListView(true,false);
        	}
        	
        }
        
        
        /// <summary>
        /// When show and reload are both true, IDs, details and every logo are fetched again
        /// through all_stations before the list is rebuilt; otherwise only the layout and items are
        /// rebuilt from the data already held.
        /// </summary>
        void ReloadListView(bool show, bool reload){
        	if(show){
        		if(reload){
        			Cursor.Current = Cursors.WaitCursor;
        			allStations.get_station_ids_xml();
        			allStations.get_station_details();
					allStations.get_station_logos_local_all();
        		}
        	}
        	
        	if((w_org == 480) || (h_org == 480)){
				width_add = 40;
			}else if((w_org == 240) || (h_org == 240)){
				width_add = 20;
			}
			// Example: on a 480x640 portrait screen, w_org is 480 and width_add is 40, so the
			// client becomes 520 wide by the working-area height.
			ClientSize = new System.Drawing.Size(w_org + width_add, h);
			// The list starts below the title strip that OnPaint draws, which is menu_height tall,
			// and its height subtracts menu_height twice from the working-area height.
			listview.Bounds = new Rectangle(0, menu_height, w_org + width_add, h - menu_height - menu_height);
			
			ColumnHeader header0 = new ColumnHeader();
			header0.Width = w_org;
			
			// Clear removes the columns as well as the items, so the single header is added again
			// on each rebuild.
			listview.Clear();
			listview.BeginUpdate();
			
			listview.Columns.Add(header0);
			
			// Item i uses image index i, so station_logos must be in the same order as
			// station_names and have at least as many images.
			listview.SmallImageList = allStations.station_logos;
			for (int i = 0; i < allStations.station_names.Count; i++) {
				System.Windows.Forms.ListViewItem item = new ListViewItem();
				
				item.Text = allStations.station_names[i].ToString();
				// station_is_new entries must parse as integers: 1 shows the name in red, any
				// other number in gold, and text that is not a number throws.
				if(int.Parse(allStations.station_is_new[i].ToString()) == 1){
					item.ForeColor = Color.Red;
				}else{
					item.ForeColor = Color.Gold;
				}
				
				listview.Items.Add(item);
				listview.Items[i].ImageIndex = i;
			}
			listview.EndUpdate();
			
			
			
			listview.Invalidate();
			listview.Activation = ItemActivation.OneClick;				
			
			gridlines.SetGridLines(listview);
			gridlines.DoubleBuffering(listview);
			
			Cursor.Current = Cursors.Default;
        	
        }
		
		/// <summary>
		/// Also bound to listview.Enter. With no station form, it optionally reloads favourites and
		/// focuses the list. With a loaded station form, it shows that form on its own thread.
		/// Otherwise it clears the reference and calls itself once, which then takes the first
		/// branch.
		/// </summary>
		void MM_GotFocus(object sender, EventArgs e){
			if(stacja == null){
				if(glob_fav == "on" && glob_fav_isremoved){
        			ReloadListView(true, true);		
				}
				listview.Focus();
			}else if(isloaded){
		        if(stacja.InvokeRequired) {
		            stacja.Invoke(new EventHandler(stacja.ShowMe));
		            return;
		        }
		        stacja.Show();
			}else{
				stacja = null;
				MM_GotFocus(sender, e);
			}
		}
		
		/// <summary>
		/// If glob_menulng is none of the three codes, no language item is checked; the list is
		/// then filled from the data already loaded.
		/// </summary>
		void MM_Load(object sender, EventArgs e){
			menu_left.Enabled = false;
			
			if(glob_menulng == "en"){
				menu_right_jezyk_en.Checked = true;
				menu_right_jezyk_de.Checked = false;
				menu_right_jezyk_pl.Checked = false;
			} else if(glob_menulng == "de"){
				menu_right_jezyk_en.Checked = false;
				menu_right_jezyk_de.Checked = true;
				menu_right_jezyk_pl.Checked = false;
			}else if(glob_menulng == "pl"){
				menu_right_jezyk_en.Checked = false;
				menu_right_jezyk_de.Checked = false;
				menu_right_jezyk_pl.Checked = true;
			}
			
			if(glob_fav == "on"){
				menu_right_ulubione.Checked = true;
			}else{
				menu_right_ulubione.Checked = false;
			}
			
			ReloadListView(true, false);
		}
		
		/// <summary>
		/// Public and static, set from the tapped row so other code can read which station was
		/// chosen.
		/// </summary>
		public static int selected_item_index_ = 0; 
		string sid;
        /// <summary>
        /// With OneClick activation a single tap fires this. Any exception, such as no selection,
        /// an index outside station_ids, or an ID that does not parse, is swallowed, and then no
        /// station form opens.
        /// </summary>
        private void listview_ItemActivate(object sender, EventArgs e){
			try{
				stacja = null;
	        	selected_item_index_ = listview.SelectedIndices[0];
	        	
				sid = allStations.station_ids[selected_item_index_].ToString();
				// Parsed as a short, so IDs above 32767 throw and are swallowed; IDs of 0 or less
				// return without starting a form.
				int sidd = short.Parse(sid);
				isloaded = true;
		        if(isloaded && sidd > 0){
					Thread stacja_thread = new Thread(new ThreadStart(StartStacja));
					stacja_thread.Start();									
		        }else{
		        	return;
		        }
	        }catch(Exception){
				
			}
        }

		void menu_right_Click(object sender, EventArgs e){
			
		}


        /// <summary>
        /// Left empty so the background is not erased before OnPaint, whose back buffer clears the
        /// area itself; this avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) 
        {
        	
        }
        /// <summary>
        /// Close and Dispose run on the form's own thread, then Application.Exit ends the message
        /// loop.
        /// </summary>
        void menu_right_zakoncz_Click(object sender, EventArgs e){
			if(this.InvokeRequired) { 
				this.Invoke(new EventHandler(KillMe)); 
			} else { 
				this.Close();
				this.Dispose(); 
			}
			Application.Exit();
		}
		void menu_right_oprogramie_Click(object sender, EventArgs e){
			Thread about_thread = new Thread(new ThreadStart(StartAbout));
			about_thread.Start();
		}
		/// <summary>
		/// Toggles the check mark, saves it as "on" or "off", then fully reloads the station data
		/// so the list reflects the new favourites setting.
		/// </summary>
		void menu_right_ulubione_Click(object sender, EventArgs e){
			menu_right_ulubione.Checked = !menu_right_ulubione.Checked; 
			if(menu_right_ulubione.Checked){
				glob_fav = "on"; 				
			}else{
				glob_fav = "off"; 			
			}
			
			save_config();			
			ReloadListView(true,true);
			
		}
		
		/// <summary>
		/// The config is saved first, then a new menu_languages is built and entries 0 to 3 and 6
		/// to 10 are applied again, matching the ones set in InitializeComponent; the separators
		/// keep their "-" text.
		/// </summary>
		void menu_right_jezyk_pl_Click(object sender, EventArgs e){
			menu_right_jezyk_en.Checked = false;
			menu_right_jezyk_de.Checked = false;
			menu_right_jezyk_pl.Checked = true;
			glob_menulng = "pl";
			save_config();
			
			menuLanguages = new menu_languages();
			//mainMenu1
			this.menu_left.Text = menuLanguages.menu_lang[0].ToString();
			this.menu_right.Text = menuLanguages.menu_lang[1].ToString();
			
			//menu_right_zakoncz
			this.menu_right_zakoncz.Text = menuLanguages.menu_lang[2].ToString();
			
			//menu_right_oprogramie
			this.menu_right_oprogramie.Text = menuLanguages.menu_lang[3].ToString();
			
			//menu_right_ustawienia;
			this.menu_right_ustawienia.Text = menuLanguages.menu_lang[6].ToString();
			//menu_right_jezyk_en;
			this.menu_right_jezyk_en.Text = menuLanguages.menu_lang[7].ToString();

			//menu_right_jezyk_de;
			this.menu_right_jezyk_de.Text = menuLanguages.menu_lang[8].ToString();
			
			//menu_right_jezyk_pl;
			this.menu_right_jezyk_pl.Text = menuLanguages.menu_lang[9].ToString();
			
			//menu_right_ulubione;
			this.menu_right_ulubione.Text = menuLanguages.menu_lang[10].ToString();
		}
		/// <summary>
		/// Same steps as menu_right_jezyk_pl_Click, with "en" as the stored code.
		/// </summary>
		void menu_right_jezyk_en_Click(object sender, EventArgs e){
			menu_right_jezyk_en.Checked = true;
			menu_right_jezyk_de.Checked = false;
			menu_right_jezyk_pl.Checked = false;
			glob_menulng = "en";
			save_config();
			
			menuLanguages = new menu_languages();
			//mainMenu1
			this.menu_left.Text = menuLanguages.menu_lang[0].ToString();
			this.menu_right.Text = menuLanguages.menu_lang[1].ToString();
			
			//menu_right_zakoncz
			this.menu_right_zakoncz.Text = menuLanguages.menu_lang[2].ToString();
			
			//menu_right_oprogramie
			this.menu_right_oprogramie.Text = menuLanguages.menu_lang[3].ToString();
			
			//menu_right_ustawienia;
			this.menu_right_ustawienia.Text = menuLanguages.menu_lang[6].ToString();
			//menu_right_jezyk_en;
			this.menu_right_jezyk_en.Text = menuLanguages.menu_lang[7].ToString();

			//menu_right_jezyk_de;
			this.menu_right_jezyk_de.Text = menuLanguages.menu_lang[8].ToString();
			
			//menu_right_jezyk_pl;
			this.menu_right_jezyk_pl.Text = menuLanguages.menu_lang[9].ToString();
			
			//menu_right_ulubione;
			this.menu_right_ulubione.Text = menuLanguages.menu_lang[10].ToString();
			
		}
		/// <summary>
		/// Same steps as menu_right_jezyk_pl_Click, with "de" as the stored code.
		/// </summary>
		void menu_right_jezyk_de_Click(object sender, EventArgs e){
			menu_right_jezyk_en.Checked = false;
			menu_right_jezyk_de.Checked = true;
			menu_right_jezyk_pl.Checked = false;
			glob_menulng = "de";
			save_config();
			
			menuLanguages = new menu_languages();
			//mainMenu1
			this.menu_left.Text = menuLanguages.menu_lang[0].ToString();
			this.menu_right.Text = menuLanguages.menu_lang[1].ToString();
			
			//menu_right_zakoncz
			this.menu_right_zakoncz.Text = menuLanguages.menu_lang[2].ToString();
			
			//menu_right_oprogramie
			this.menu_right_oprogramie.Text = menuLanguages.menu_lang[3].ToString();
			
			//menu_right_ustawienia;
			this.menu_right_ustawienia.Text = menuLanguages.menu_lang[6].ToString();
			//menu_right_jezyk_en;
			this.menu_right_jezyk_en.Text = menuLanguages.menu_lang[7].ToString();

			//menu_right_jezyk_de;
			this.menu_right_jezyk_de.Text = menuLanguages.menu_lang[8].ToString();
			
			//menu_right_jezyk_pl;
			this.menu_right_jezyk_pl.Text = menuLanguages.menu_lang[9].ToString();
			
			//menu_right_ulubione;
			this.menu_right_ulubione.Text = menuLanguages.menu_lang[10].ToString();
			
		}
		
		/// <summary>
		/// Overwrites conf_xml with a root element named xml holding language, volume, favourites
		/// and stationid, in that order, with indentation and no XML declaration.
		/// </summary>
		void save_config(){
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			XmlWriter writer = XmlWriter.Create(conf_xml, settings);
			
	        writer.WriteStartElement("xml");
	        	writer.WriteStartElement("language");
	            writer.WriteString(glob_menulng);
	            writer.WriteEndElement();
	            writer.WriteStartElement("volume");
	            writer.WriteString(glob_vol);
	            writer.WriteEndElement();
	            writer.WriteStartElement("favourites");
	            writer.WriteString(glob_fav);
	            writer.WriteEndElement();
	            writer.WriteStartElement("stationid");
	            writer.WriteString(glob_fav_ids);
	            writer.WriteEndElement();
	        writer.WriteEndElement();
        	writer.Close();
		}
		/// <summary>
		/// Copies first-run files from \Temp\mm_tmp into the app data folder. File.Copy is called
		/// without overwrite, so it throws if a destination file already exists.
		/// </summary>
		void copy_skins_buttons(){
			if(!Directory.Exists(@"\Application Data\Miasto Muzyki\images\")){
				Directory.CreateDirectory(@"\Application Data\Miasto Muzyki");
				Directory.CreateDirectory(@"\Application Data\Miasto Muzyki\images");
			}
			if(!File.Exists(@"\Application Data\Miasto Muzyki\languages.xml")){
				File.Copy(@"\Temp\mm_tmp\languages.xml", @"\Application Data\Miasto Muzyki\languages.xml");
			}
			
			if(!File.Exists(@"\Application Data\Miasto Muzyki\config.xml")){
				File.Copy(@"\Temp\mm_tmp\config.xml", @"\Application Data\Miasto Muzyki\config.xml");
			}
			
			if(!File.Exists(@"\Application Data\Miasto Muzyki\images\mm.png")){
				
				// Button images come from the 480 folder when either screen side is 480, and from
				// the 240 folder for every other size.
				if((worg == 480) || (horg == 480)){
					File.Copy(@"\Temp\mm_tmp\480\480_brivaro.png", @"\Application Data\Miasto Muzyki\images\brivaro.png");
					File.Copy(@"\Temp\mm_tmp\480\480_voldec.png", @"\Application Data\Miasto Muzyki\images\voldec.png");
					File.Copy(@"\Temp\mm_tmp\480\480_voldec_on.png", @"\Application Data\Miasto Muzyki\images\voldec_on.png");
					File.Copy(@"\Temp\mm_tmp\480\480_volinc.png", @"\Application Data\Miasto Muzyki\images\volinc.png");
					File.Copy(@"\Temp\mm_tmp\480\480_volinc_on.png", @"\Application Data\Miasto Muzyki\images\volinc_on.png");
					File.Copy(@"\Temp\mm_tmp\480\480_play.png", @"\Application Data\Miasto Muzyki\images\play.png");
					File.Copy(@"\Temp\mm_tmp\480\480_play_on.png", @"\Application Data\Miasto Muzyki\images\play_on.png");
					File.Copy(@"\Temp\mm_tmp\480\480_pause.png", @"\Application Data\Miasto Muzyki\images\pause.png");
					File.Copy(@"\Temp\mm_tmp\480\480_pause_on.png", @"\Application Data\Miasto Muzyki\images\pause_on.png");
				}else{
					File.Copy(@"\Temp\mm_tmp\240\240_brivaro.png", @"\Application Data\Miasto Muzyki\images\brivaro.png");
					File.Copy(@"\Temp\mm_tmp\240\240_voldec.png", @"\Application Data\Miasto Muzyki\images\voldec.png");
					File.Copy(@"\Temp\mm_tmp\240\240_voldec_on.png", @"\Application Data\Miasto Muzyki\images\voldec_on.png");
					File.Copy(@"\Temp\mm_tmp\240\240_volinc.png", @"\Application Data\Miasto Muzyki\images\volinc.png");
					File.Copy(@"\Temp\mm_tmp\240\240_volinc_on.png", @"\Application Data\Miasto Muzyki\images\volinc_on.png");
					File.Copy(@"\Temp\mm_tmp\240\240_play.png", @"\Application Data\Miasto Muzyki\images\play.png");
					File.Copy(@"\Temp\mm_tmp\240\240_play_on.png", @"\Application Data\Miasto Muzyki\images\play_on.png");
					File.Copy(@"\Temp\mm_tmp\240\240_pause.png", @"\Application Data\Miasto Muzyki\images\pause.png");
					File.Copy(@"\Temp\mm_tmp\240\240_pause_on.png", @"\Application Data\Miasto Muzyki\images\pause_on.png");
				}
				
				// mm.png is chosen by exact screen size in either orientation: 480x800, 480x640,
				// 240x320 or 240x400; any other size gets no mm.png, so this block runs again on
				// the next launch.
				if(((worg == 480) && (horg == 800)) || ((worg == 800) && (horg == 480))){
					File.Copy(@"\Temp\mm_tmp\480\480800_mm.png", @"\Application Data\Miasto Muzyki\images\mm.png");		
				}else if( ((worg == 480) && (horg == 640)) || ((worg == 640) && (horg == 480)) ){
					File.Copy(@"\Temp\mm_tmp\480\480640_mm.png", @"\Application Data\Miasto Muzyki\images\mm.png");
				}else if(((worg == 240) && (horg == 320)) || ((worg == 320) && (horg == 240))){
					File.Copy(@"\Temp\mm_tmp\240\240320_mm.png", @"\Application Data\Miasto Muzyki\images\mm.png");
				}else if(((worg == 240) && (horg == 400)) || ((worg == 400) && (horg == 240))){
					File.Copy(@"\Temp\mm_tmp\240\240400_mm.png", @"\Application Data\Miasto Muzyki\images\mm.png");
				}
				
				string sdir = @"\Temp\mm_tmp\480\";
				string sdir240 = @"\Temp\mm_tmp\240\";
				string languages_file = @"\Temp\mm_tmp\languages.xml";
				string config_file = @"\Temp\mm_tmp\config.xml";
				string tmp_dir = @"\Temp\mm_tmp\";
				// Directory.Delete without the recursive flag needs an empty folder, so the files
				// are deleted first and tmp_dir is removed last, after its subfolders and its two
				// XML files.
				foreach (string file in Directory.GetFiles(sdir)){
					File.Delete(file);	
				}
				foreach (string file in Directory.GetFiles(sdir240)){
					File.Delete(file);	
				}
				Directory.Delete(sdir);
				Directory.Delete(sdir240);
				File.Delete(languages_file);
				File.Delete(config_file);
				Directory.Delete(tmp_dir);
			}
		}
	}
}
