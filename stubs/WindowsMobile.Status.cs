// Stand-in for Microsoft.WindowsMobile.Status, the device's state notifications. This machine has no
// phone: Changed is kept for its handlers and never raised by a call here (a test raises it). WiFi is
// taken to be powered on, as on a device connected to its network.
namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        PhoneIncomingCallerNumber
    }

    public class ChangeEventArgs : System.EventArgs
    {
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class SystemState
    {
        public SystemState(SystemProperty property)
        {
        }

        public event ChangeEventHandler Changed;

        public static bool WiFiStatePowerOn
        {
            get { return true; }
        }
    }
}
