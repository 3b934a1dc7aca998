/*
 * Full-screen splash window shown while station data loads. It draws a centred logo, two title
 * lines, a loading message in the language held in MM.glob_menulng (set by config_app), and a
 * progress bar. Layout is recomputed from the screen bounds, which are re-read on resize. A
 * half-second timer polls MM.allStations and redraws the bar with its percentage until
 * isdownloaded is true.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;
namespace SmartDeviceProject1
{
    public class SplashForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Screen size read when the form is created and refreshed on resize; all layout is derived
        /// from it.
        /// </summary>
        int w = Screen.PrimaryScreen.Bounds.Width;
        int h = Screen.PrimaryScreen.Bounds.Height;
        int menu_height = System.Windows.Forms.SystemInformation.MenuHeight;
        Timer stimer;
        public SplashForm()
        {
            //Inicjacja timera
            stimer = new Timer();
            stimer.Interval = 500;
            stimer.Tick += new EventHandler(stimer_Tick);
            stimer.Enabled = true;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stimer.Dispose();

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            this.TopMost = false;
            this.Text = "Miasto Muzyki";
            this.BackColor = Color.FromArgb(23, 40, 56);
            //Resize event
            this.Resize += new EventHandler(SplashForm_Resize);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        void SplashForm_Resize(object sender, EventArgs e)
        {
            w = Screen.PrimaryScreen.Bounds.Width;
            h = Screen.PrimaryScreen.Bounds.Height;
            // Refresh repaints with the new bounds, so the layout follows an orientation change.
            this.Refresh();
        }
        protected override void OnPaint(PaintEventArgs e) 
        { 
            base.OnPaint(e);
            // The height below the menu is split into twelve bands. Example: h 320 with a 26-pixel
            // menu gives margin 24, placing the titles at y 48 and 72, the message at 240 and the
            // bar at 264.
            int margin = (h - menu_height) / 12;
            //logo
            logo(e);
            //"Miasto Muzyki"
            label(e, 2 * margin, "Miasto Muzyki", System.Drawing.Color.White, 12);
            //"Pocket PC"
            label(e, 3 * margin, "Pocket PC", System.Drawing.Color.White, 7);
            //"Wczytuje stacje"
            string msg=string.Empty;
            // Any language other than en, de or pl shows the English text.
            switch (MM.glob_menulng)
            {
                case "en":
                    msg = "loading data...";
                    break;
                case "de":
                    msg = "laden von Dateien...";
                    break;
                case "pl":
                    msg = "ładowanie danych...";
                    break;
                default:
                    msg = "loading data...";
                    break;
            }
            label(e, 10 * margin, msg, System.Drawing.Color.White, 8);
            // Each paint draws the bar at 10 percent. Later timer ticks draw the real percentage
            // over it, and the next repaint resets it to 10.
            ShowProgress(10);
        }
        private void label(PaintEventArgs e, int y,string text,System.Drawing.Color color,int size)
        {
            //Font
            Font font = new Font("Tahoma", size, FontStyle.Regular);
            //Label Brush
            SolidBrush labelBrush = new SolidBrush(color);
            //Label rectangle
            SizeF stringSize=new SizeF();
            
            stringSize = e.Graphics.MeasureString(text, font);
            // The measured width centres the text horizontally across the full screen width.
            int x = (int)(w - stringSize.Width) / 2;
            RectangleF labelRect = new RectangleF(x, y, stringSize.Width, stringSize.Height);
            e.Graphics.DrawString(text, font, labelBrush, labelRect);
            font.Dispose();
            labelBrush.Dispose();
        }
        private void logo(PaintEventArgs e)
        {
            // The logo is read from the device file on every paint and centred on the whole
            // screen, ignoring the menu band.
            Bitmap image = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(@"\Application Data\Miasto Muzyki\images\brivaro.png")));
            int x = (w - image.Width) / 2;
            int y = (h - image.Height) / 2;
            e.Graphics.DrawImage(image, x, y);
            image.Dispose();

        }
        // close the window/app
        public void KillMe(object o, EventArgs e)
        {
            // The method matches the EventHandler signature, so it can be attached to an event; it
            // closes the form, then disposes it.
            this.Close();
            this.Dispose();
        }
        public void ShowProgress(int percentage)
        {
            
            int margin = (h - menu_height) / 12;
            int y = 11 * margin;
            // The bar is drawn only when a dimension is 480 or 240; other screens get no bar.
            // Example: length 320 at 50 percent fills (320 - 3) * 50 / 100 = 158 pixels inside the
            // outline.
            if (w == 480 || h == 480)//landscape_480
            {

                int length = 320;
                int x = (w - length) / 2;
                int progress_x = (length - 3) * percentage / 100;
                // The bar is drawn straight onto the window rather than in OnPaint, so a repaint
                // does not keep it.
                using (Graphics gr = this.CreateGraphics())
                {
                    gr.DrawRectangle(Pens.White, new Rectangle(x, y, length, 12));
                    gr.FillRectangle(Brushes.White, new Rectangle(x + 2, y + 2, progress_x, 9));
                }
            }
            else if (w == 240 || h == 240)//landscpae_240
            {
                int length = 160;
                int x = (w - length) / 2;
                int progress_x = (length - 3) * percentage / 100;
                using (Graphics gr = this.CreateGraphics())
                {
                    gr.DrawRectangle(Pens.White, new Rectangle(x, y, length, 6));
                    gr.FillRectangle(Brushes.White, new Rectangle(x + 2, y + 2, progress_x, 3));
                }
            }
        }
        private void stimer_Tick(object sender, EventArgs e)
        {
            // After the download finishes, the timer keeps ticking but no longer draws.
            if (!MM.allStations.isdownloaded)
            {
                ShowProgress(MM.allStations.perc);
            }
        }
    }
}
