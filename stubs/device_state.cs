// Stand-ins for screen_state and power_state, which on the device call its display driver and power
// manager. Here there is no such device: each request is written as one line.
using System;

namespace SmartDeviceProject1
{
    public class screen_state
    {
        public void ScreenOff()
        {
            Console.WriteLine("Screen: off");
        }
    }

    public class power_state
    {
        public void ForcePolicyUnattendedOn()
        {
            Console.WriteLine("Power: unattended mode on");
        }

        public void ForcePolicyUnattendedOff()
        {
            Console.WriteLine("Power: unattended mode off");
        }

        public void ForcePowerRequirementWifiOn()
        {
            Console.WriteLine("Power: WiFi kept on");
        }

        public void ForcePowerRequirementWifiOff()
        {
            Console.WriteLine("Power: WiFi released");
        }
    }
}
