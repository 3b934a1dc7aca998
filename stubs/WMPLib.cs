// Stand-in for WMPLib, the COM interop of Windows Media Player, which plays the stream on the device.
// It plays nothing: it keeps what it is given and writes one line a request, so that a run shows what
// the player was asked. Like the device's player it keeps the volume as a 16-bit wave level, so a
// volume read back is rounded down (set 51, read 50), and keeps it for the next start in the registry.
using System;
using Microsoft.Win32;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
        bool mute { get; set; }
    }

    public interface WindowsMediaPlayer
    {
        string URL { get; set; }
        IWMPControls controls { get; }
        IWMPSettings settings { get; }
        WMPPlayState playState { get; }
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer, IWMPControls, IWMPSettings
    {
        private static RegistryKey preferences = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\MediaPlayer\Preferences");
        private ushort level = Convert.ToUInt16(preferences.GetValue("Volume", 0x8000));
        private bool muted = false;
        private WMPPlayState state = WMPPlayState.wmppsUndefined;

        public string URL { get; set; }
        public IWMPControls controls { get { return this; } }
        public IWMPSettings settings { get { return this; } }
        public WMPPlayState playState { get { return state; } }

        void IWMPControls.play()
        {
            state = WMPPlayState.wmppsPlaying;
            Console.WriteLine("WMP: play " + URL);
        }

        void IWMPControls.stop()
        {
            state = WMPPlayState.wmppsStopped;
            Console.WriteLine("WMP: stop " + URL);
        }

        int IWMPSettings.volume
        {
            get { return level * 100 / 0xFFFF; }
            set
            {
                level = (ushort)(value * 0xFFFF / 100);
                preferences.SetValue("Volume", (int)level);
                Console.WriteLine("WMP: volume " + value);
            }
        }

        bool IWMPSettings.mute
        {
            get { return muted; }
            set
            {
                muted = value;
                Console.WriteLine("WMP: mute " + (value ? "on" : "off"));
            }
        }
    }
}
