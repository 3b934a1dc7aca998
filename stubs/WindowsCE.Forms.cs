// Stand-in for Microsoft.WindowsCE.Forms, the device's screen settings. The orientation read is the
// screen's own (wider than high: Angle90); an orientation asked for is written as one line, since
// this screen does not turn.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
        Angle0 = 0,
        Angle90 = 90,
        Angle180 = 180,
        Angle270 = 270
    }

    public class SystemSettings
    {
        public static ScreenOrientation ScreenOrientation
        {
            get
            {
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                return screen.Width > screen.Height ? ScreenOrientation.Angle90 : ScreenOrientation.Angle0;
            }
            set { Console.WriteLine("Screen: orientation " + value); }
        }
    }
}
