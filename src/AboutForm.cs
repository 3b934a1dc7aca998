/*
 * Draws a borderless, full-screen about screen: a centered logo and several horizontally centered
 * text lines, each placed at a multiple of one twelfth of the screen height less two menu heights.
 * InitializeComponent caches the primary screen size and the menu height in w, h and menu_height.
 * OnPaint, p_x and p_h read those cached values, and the Resize handler rereads the screen size
 * and forces a repaint. OnPaint composes the whole picture on an off-screen bitmap and then copies
 * it to the screen with a single DrawImage call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartDeviceProject1
{
	public class AboutForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Width and height of the primary screen, not of the client area, so all centering is
		/// relative to the full screen.
		/// </summary>
		private int w;
        private int h;
        private int menu_height;
        /// <summary>
        /// Appended to the localized "version" word on the third text row.
        /// </summary>
        public string ver_no = "1.40";

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menu_left;
        private System.Windows.Forms.MenuItem menu_right;
		
		public AboutForm()
		{
			InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
			
		/// <summary>
		/// The menu gets two items with empty text that are disabled. The form's Bounds are set to
		/// the screen bounds, so it covers the whole display without a border.
		/// </summary>
		private void InitializeComponent()
		{
            w = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            h = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            menu_height = SystemInformation.MenuHeight;
            //------------------------------------------------------------ menu
            mainMenu1 = new MainMenu();
            menu_left = new System.Windows.Forms.MenuItem();
            menu_right = new System.Windows.Forms.MenuItem();
            menu_left.Text = "";
            menu_left.Enabled = false;
            menu_right.Text = "";
            menu_right.Enabled = false;
            mainMenu1.MenuItems.Add(menu_left);
            mainMenu1.MenuItems.Add(menu_right);
            // forms properties
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            this.MinimizeBox = false;
            this.Menu = mainMenu1;
            this.TopMost = false;
            this.Text = "Miasto Muzyki";
            this.BackColor = Color.FromArgb(23, 40, 56);
            this.Resize += new System.EventHandler(this.AboutForm_Resize);

        }

        /// <summary>
        /// w and h come from the screen rather than from the form, so they are read again here.
        /// Refresh then triggers OnPaint with the new values.
        /// </summary>
        private void AboutForm_Resize(object sender, System.EventArgs e)
        {
            w = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            h = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            this.Refresh();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            Font font07 = new Font("Tahoma", 7, FontStyle.Regular);
            Font font08 = new Font("Tahoma", 8, FontStyle.Regular);
            Font font09 = new Font("Tahoma", 9, FontStyle.Regular);
            Font font11 = new Font("Tahoma", 11, FontStyle.Regular);
            Font font12 = new Font("Tahoma", 12, FontStyle.Regular);

            SolidBrush col_white = new SolidBrush(Color.White);
            SolidBrush col_yellow = new SolidBrush(Color.Gold);

            // Bitmap tworzący płótno zastępcze
            Bitmap bmTmp = null;
            if (bmTmp == null)
            {
                // The bitmap is one menu height shorter than the client area, so it leaves the
                // bottom strip uncovered.
                bmTmp = new Bitmap(ClientSize.Width, ClientSize.Height - menu_height);
            }
            Graphics graphTmp = Graphics.FromImage(bmTmp);

            try
            {
                // rysujemy pionowo
                int y = 0;
                int x = 0;

                // The logo is read from a fixed path into memory. A missing file throws here, but
                // the outer finally block still disposes the canvas, fonts and brushes.
                Bitmap bm_logo = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("\\Application Data\\Miasto Muzyki\\images\\brivaro.png")));
                x = (w - bm_logo.Width) / 2;
                // Centers the logo in the screen height less two menu heights. For example, h=320,
                // menu_height=26 and a 100-pixel logo give y=(320-52-100)/2=84.
                y = (h - menu_height - menu_height - bm_logo.Height) / 2;
                graphTmp.Clear(this.BackColor);
                graphTmp.DrawImage(bm_logo, x, y);
                // Row unit for the text lines. With h=320 and menu_height=26 it is 268/12=22 after
                // integer division, so the rows fall at y=22, 44, 66, 176, 198, 220 and 242.
                int line_h = (h - menu_height - menu_height) / 12;
                // tytuł
                String tmp_tekst = "Miasto Muzyki";
                int tmp_x = p_x(e, tmp_tekst, font12);
                int tmp_h = p_h(e, tmp_tekst, font12);
                RectangleF tmp_znak = new RectangleF(tmp_x, line_h, w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font12, col_white, tmp_znak);
                tmp_tekst = "Pocket PC";
                tmp_x = p_x(e, tmp_tekst, font07);
                tmp_h = p_h(e, tmp_tekst, font07);
                tmp_znak = new RectangleF(tmp_x, (2 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font07, col_white, tmp_znak);
                // wersja
                tmp_tekst = "";
                // For any value other than "en", "de" or "pl", tmp_tekst stays empty and an empty
                // string is drawn on the third row.
                switch (MM.glob_menulng)
                {
                    case "en":
                        tmp_tekst = "version " + ver_no;
                        break;
                    case "de":
                        tmp_tekst = "Version " + ver_no;
                        break;
                    case "pl":
                        tmp_tekst = "wersja " + ver_no;
                        break;
                }
                tmp_x = p_x(e, tmp_tekst, font07);
                tmp_h = p_h(e, tmp_tekst, font07);
                tmp_znak = new RectangleF(tmp_x, (3 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font07, col_white, tmp_znak);
                
                
                tmp_tekst = "Example Radio Studio";
                tmp_x = p_x(e, tmp_tekst, font09);
                tmp_h = p_h(e, tmp_tekst, font09);
                tmp_znak = new RectangleF(tmp_x, (8 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font09, col_white, tmp_znak);

                tmp_tekst = "support@radio.example";
                tmp_x = p_x(e, tmp_tekst, font08);
                tmp_h = p_h(e, tmp_tekst, font08);
                tmp_znak = new RectangleF(tmp_x, (9 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font08, col_white, tmp_znak);

                tmp_tekst = "www.radio.example";
                tmp_x = p_x(e, tmp_tekst, font08);
                tmp_h = p_h(e, tmp_tekst, font08);
                tmp_znak = new RectangleF(tmp_x, (10 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font08, col_yellow, tmp_znak);


                // The year is taken from the device clock at each paint.
                String year = DateTime.Now.Year.ToString();
                tmp_tekst = "Copyright © " + year + " Example Broadcasting Ltd.";
                tmp_x = p_x(e, tmp_tekst, font07);
                tmp_h = p_h(e, tmp_tekst, font07);
                tmp_znak = new RectangleF(tmp_x, (11 * line_h), w, tmp_h);
                graphTmp.DrawString(tmp_tekst, font07, col_white, tmp_znak);
                // bufor do bitmapy
                Graphics g = e.Graphics;

                try
                {
                    // The composed bitmap is one menu height shorter than the client area, so the
                    // bottom strip keeps the AliceBlue from Clear.
                    g.Clear(Color.AliceBlue);
                    g.DrawImage(bmTmp, 0, 0);
                }
                finally
                {
                    if (bm_logo != null)
                    {
                        bm_logo.Dispose();
                    }
                }
            }
            finally
            {
                if (graphTmp != null)
                {
                    graphTmp.Dispose();
                }
                bmTmp.Dispose();
                font07.Dispose();
                font08.Dispose();
                font09.Dispose();
                font11.Dispose();
                font12.Dispose();
                col_white.Dispose();
                col_yellow.Dispose();
            }
        }
        /// <summary>
        /// Returns the left x that centers text across the screen width, measured with the screen
        /// Graphics. The cast is applied before the division by two. For example, w=240 and a
        /// measured width of 100.4 give (int)139.6=139, then 139/2=69.
        /// </summary>
        private int p_x(System.Windows.Forms.PaintEventArgs e, String text, Font font_size)
        {
            // wspolrzedna X dla wysrodkowania tekstu
            SizeF strSize = new SizeF();
            strSize = e.Graphics.MeasureString(text, font_size);
            int pos_x = (int)(w - strSize.Width) / 2;
            return pos_x;
        }
        /// <summary>
        /// Returns the measured text height, truncated to whole pixels, for use as the height of
        /// the drawing rectangle.
        /// </summary>
        private int p_h(System.Windows.Forms.PaintEventArgs e, String text, Font font_size)
        {
            // wysokosc znaku - bo alignment VS nie dziala
            SizeF strSize = new SizeF();
            strSize = e.Graphics.MeasureString(text, font_size);
            int pos_h = (int)strSize.Height;
            return pos_h;
        }

        /// <summary>
        /// Draws one line centered on the screen width at the given y, directly on the paint
        /// Graphics. The font and brush are built from the size and color arguments on each call.
        /// </summary>
        private void label(System.Windows.Forms.PaintEventArgs e, int y, String text, Color color, int size)
        {
            Font font = new Font("Tahoma", size, FontStyle.Regular);
            SolidBrush col = new SolidBrush(color);
            SizeF strSize = new SizeF();
            strSize = e.Graphics.MeasureString(text, font);
            int pos_x = (int)(w - strSize.Width) / 2;
            RectangleF point = new RectangleF(pos_x, y, strSize.Width, strSize.Height);
            e.Graphics.DrawString(text, font, col, point);
        }

        /// <summary>
        /// Draws the logo straight onto the paint Graphics, at the same centered position that
        /// OnPaint computes.
        /// </summary>
        private void logo(System.Windows.Forms.PaintEventArgs e)
        {
            Bitmap bm_logo = new Bitmap("\\Application Data\\Miasto Muzyki\\images\\brivaro.png");
            int x = (w - bm_logo.Width) / 2;
            int y = (h - menu_height - menu_height - bm_logo.Height) / 2;
            e.Graphics.DrawImage(bm_logo, x, y);
        }

		/// <summary>
		/// Has the EventHandler signature, so it can be attached to any standard event. It closes
		/// the form and then disposes it.
		/// </summary>
		public void KillMe(Object o, EventArgs e) 
		{
			Close();
            Dispose();
		}
	}
}
