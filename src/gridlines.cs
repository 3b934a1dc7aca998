/*
 * Turns on grid lines and double buffering for a ListView.
 */
using System.Reflection;
using System.Windows.Forms;

namespace SmartDeviceProject1
{
    /******************************************
    * Extended styles of the station list
    ******************************************/
    public class gridlines
    {
        public static void SetGridLines(ListView listview)
        {
            listview.GridLines = true;
        }

        public static void DoubleBuffering(ListView listview)
        {
            // DoubleBuffered is a protected property of Control, so it is set through reflection
            // with NonPublic binding.
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listview, true, null);
        }
    }
}
