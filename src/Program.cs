/*
 * Starts the program by running the Windows Forms message loop on a new MM; Main returns once that
 * loop ends.
 */
using System.Windows.Forms;

namespace SmartDeviceProject1
{
    static class Program
    {
        static void Main()
        {
            Application.Run(new MM());
        }
    }
}
