using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SmartDeviceProject1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiastoMuzyki.Tests
{
    // One run of the program as ./start.sh starts it the first time (the payload in \Temp\mm_tmp\),
    // the list (MM) running on a thread of its own, ended through Menu > Exit. MM's statics start as
    // in a new process.
    public class App : IDisposable
    {
        /// <summary>
        /// Deleted at each fixture start, so the program installs its payload as on a first start.
        /// </summary>
        public const string Dir = @"\Application Data\Miasto Muzyki\";
        public MM mm;
        public Thread ui;

        public App()
        {
            if (Directory.Exists(Dir))
                Directory.Delete(Dir, true);
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/mm_tmp"), @"\Temp\mm_tmp");
            // A favourite removal in an earlier fixture leaves this flag true.
            MM.glob_fav_isremoved = false;
            ManualResetEvent loaded = new ManualResetEvent(false);
            // The form is built and runs its message loop on this thread, so its controls are
            // touched only through On. The Load handler is attached before Application.Run, so the
            // first Load is caught.
            ui = new Thread(() => { mm = new MM(); mm.Load += delegate { loaded.Set(); }; Application.Run(mm); });
            ui.Start();
            Assert.True(loaded.WaitOne(60000));
            // Tests start only after the splash is gone.
            Until(() => MM.splash == null);
        }

        public void Dispose()
        {
            // An open station is closed first, so Exit is clicked on the list.
            if (MM.isloaded)
                Close(MM.stacja);
            // Skipped when a test has already ended the program.
            if (ui.IsAlive)
                Click(mm, "menu_right_zakoncz");
            ui.Join(30000);
        }

        // opens the station at index as a tap on the list does, and waits for its playlist
        public StacjaForm Open(int index)
        {
            On(mm, () =>
            {
                ListView list = (ListView)Get(mm, "listview");
                list.SelectedIndices.Clear();
                list.Items[index].Selected = true;
                Call(mm, "listview_ItemActivate", null, EventArgs.Empty);
            });
            // Open expects a playlist of eight titles.
            Until(() => MM.stacja != null && Get(MM.stacja, "sid") != null && Details(MM.stacja).tytul_arr.Count == 8);
            return MM.stacja;
        }

        // the station list as shown: name, " (new)" when red, and the logo's index
        public string[] Rows()
        {
            string[] rows = null;
            On(mm, () => rows = ((ListView)Get(mm, "listview")).Items.Cast<ListViewItem>()
                .Select(item => item.Text + (item.ForeColor == Color.Red ? " (new)" : "") + " " + item.ImageIndex).ToArray());
            return rows;
        }

        // how many logos the list has, read on its own thread, as it draws them
        public int Logos()
        {
            int count = 0;
            On(mm, () => count = MM.allStations.station_logos.Images.Count);
            return count;
        }

        public static string Config()
        {
            return File.ReadAllText(MM.conf_xml);
        }

        public static void Close(StacjaForm stacja)
        {
            Click(stacja, "menu_left");
            Until(() => !MM.isloaded);
        }

        public static stations_details Details(StacjaForm stacja)
        {
            return (stations_details)Get(stacja, "stationDetails");
        }

        // a tap on the form's menu item or control of that name
        public static void Click(Form form, string name)
        {
            object target = Get(form, name);
            On(form, () =>
            {
                // A menu item goes through PerformClick so its Click handlers run. Any other
                // control gets its protected OnClick.
                if (target is MenuItem)
                    ((MenuItem)target).PerformClick();
                else
                    Call(target, "OnClick", EventArgs.Empty);
            });
        }

        public static void On(Control control, Action action)
        {
            control.Invoke(action);
        }

        public static void Until(Func<bool> condition)
        {
            // Polls every 50 ms up to 600 times, about 30 seconds. It then checks once more, so a
            // condition that turns true at the last moment still passes.
            for (int i = 0; i < 600 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        public static object Get(object o, string field)
        {
            // GetField gives null for a name it does not find, so a misspelled name throws
            // NullReferenceException here. The same holds in Set and Call.
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        private static void Copy(string from, string to)
        {
            // Copies subfolders too and overwrites files already there.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
