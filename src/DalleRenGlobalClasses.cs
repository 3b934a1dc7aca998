/*
 * Downloads a station's playlist as XML and splits it into parallel lists, one per track field,
 * converting each track's start time to the device's local clock. The constructor reads the screen
 * size once and picks the feed address prefix by resolution. fill_arr and check_update both append
 * the station id to that prefix and read the same feed: the first loads every field plus the
 * station logo, the second loads only titles into a separate list. Start times pass through
 * get_new_time, which looks up the device's standard time zone offset, stores it in time_dif, then
 * shifts the hour.
 */
using System;
using System.Collections;
//Czytanie XML
using System.Xml;
//Odczyt nazwy strefy czasowej
//WINFORMS
using System.Windows.Forms;
namespace SmartDeviceProject1
{
    /******************************************
    * Class clas represent stations extra data
    ******************************************/
    public class stations_details
    {
        /// <summary>
        /// fill_arr fills these lists together and they are read by index. Entry i of each list
        /// belongs to the i-th track only when every poz element carries each child element exactly
        /// once.
        /// </summary>
        private ArrayList m_poz_arr;
        private ArrayList m_wykonawca_arr;
        private ArrayList m_tytul_arr;
        private ArrayList m_plyta_arr;
        private ArrayList m_plyta_rok_wydania_arr;
        private ArrayList m_okladka_arr;
        private ArrayList m_start_arr;
        /// <summary>
        /// Offset in minutes from UTC of the device's standard time zone. It is overwritten on
        /// every get_new_time call and set to 60 when the zone has no name.
        /// </summary>
        private Int32 m_time_dif;
        private String m_logo;
        /// <summary>
        /// Raw text of the most recent start element read, before conversion.
        /// </summary>
        private String m_start;


        /// <summary>
        /// Primary screen size in pixels, captured once in the constructor; the feed address
        /// depends on it.
        /// </summary>
        private int screen_w;
        private int screen_h;
        private String str_480;
        private String str_240;
        /// <summary>
        /// Feed address prefix chosen by resolution; the station id is appended to it directly.
        /// </summary>
        private String m_URLstring;
        /// <summary>
        /// Titles only, filled by check_update and kept apart from tytul_arr so the playlist loaded
        /// by fill_arr is not disturbed.
        /// </summary>
        private ArrayList m_update_check_arr;
        public ArrayList poz_arr { get { return m_poz_arr; } set { this.m_poz_arr = value; } }
        public ArrayList wykonawca_arr { get { return m_wykonawca_arr; } set { this.m_wykonawca_arr = value; } }
        public ArrayList tytul_arr { get { return m_tytul_arr; } set { this.m_tytul_arr = value; } }
        public ArrayList plyta_arr { get { return m_plyta_arr; } set { this.m_plyta_arr = value; } }
        public ArrayList plyta_rok_wydania_arr { get { return m_plyta_rok_wydania_arr; } set { this.m_plyta_rok_wydania_arr = value; } }
        public ArrayList okladka_arr { get { return m_okladka_arr; } set { this.m_okladka_arr = value; } }
        public ArrayList start_arr { get { return m_start_arr; } set { this.m_start_arr = value; } }
        public Int32 time_dif { get { return m_time_dif; } set { this.m_time_dif = value; } }
        public String logo { get { return m_logo; } set { this.m_logo = value; } }
        public String start { get { return m_start; } set { this.m_start = value; } }
        //URL and screen resolution 
        public int w { get { return screen_w; } set { this.screen_w = value; } }
        public int h { get { return screen_h; } set { this.screen_h = value; } }
        public String url_480 { get { return str_480; } set { this.str_480 = value; } }
        public String url_240 { get { return str_240; } set { this.str_240 = value; } }
        public String URLstring { get { return m_URLstring; } set { this.m_URLstring = value; } }
        public ArrayList update_check_arr { get { return m_update_check_arr; } set { this.m_update_check_arr = value; } }
        /*****************
        * Constractor
        ******************/
        public stations_details()
        {
            poz_arr = new ArrayList();
            wykonawca_arr = new ArrayList();
            tytul_arr = new ArrayList();
            plyta_arr = new ArrayList();
            plyta_rok_wydania_arr = new ArrayList();
            start_arr = new ArrayList();
            okladka_arr = new ArrayList();
            update_check_arr = new ArrayList();
            time_dif = 0;

            w = Screen.PrimaryScreen.Bounds.Width;
            h = Screen.PrimaryScreen.Bounds.Height;
            url_480 = @"http://www.dalleren.example/pocket/data/stations_gramy.php?stationid=";
            url_240 = @"http://www.dalleren.example/pocket/data/stations_gramy_240.php?stationid=";

            URLstring = string.Empty;
            // Either dimension decides, so portrait and landscape both match: 480x640 takes the
            // 480 feed and 240x320 the 240 feed. Because 480 is checked first, 240x480 also takes
            // the 480 feed. Any other size leaves URLstring empty, so the station id alone becomes
            // the reader's address.
            if (w == 480 || h == 480)
            {
                URLstring = url_480;
            }
            else if (w == 240 || h == 240)
            {
                URLstring = url_240;
            }
            
        }


        //Przypisz dane do kolekcji
        public void fill_arr(string sid)
        {
            // Every list except update_check_arr is emptied, so a reload replaces the previous
            // playlist rather than extending it.
            this.poz_arr.Clear();
            this.wykonawca_arr.Clear();
            this.tytul_arr.Clear();
            this.plyta_arr.Clear();
            this.plyta_rok_wydania_arr.Clear();
            this.start_arr.Clear();
            this.okladka_arr.Clear();

            this.start = string.Empty;
            this.logo = string.Empty;
            // Example: sid "12" gives the chosen prefix with 12 appended as the stationid value.
            string xml = URLstring + sid.ToString();
            using (XmlTextReader reader = new XmlTextReader(xml))
            {
                // With no resolver, DTDs and external entities referenced by the feed are not
                // fetched.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // The non-short-circuit & still evaluates IsStartElement first. That call
                    // moves the reader past whitespace to content, so Name is compared on the node
                    // actually reached.
                    if (reader.IsStartElement() & reader.Name == "logo")
                    {
                        logo = reader.ReadString();
                    }
                    else if (reader.IsStartElement()& reader.Name=="poz")
                    {
                        // Each poz adds its id attribute, or null when it has none, so poz_arr
                        // grows by exactly one per track.
                        poz_arr.Add(reader.GetAttribute("id"));

                        // The inner loop walks the track's children until the closing poz tag.
                        // ReadString leaves the reader on each child's end tag, which the next
                        // Read steps over.
                        while (reader.Read())
                        {
                            if (reader.Name == "wykonawca")
                            {
                                wykonawca_arr.Add(reader.ReadString());
                            }
                            if (reader.Name == "tytul")
                            {
                                tytul_arr.Add(reader.ReadString());
                            }
                            if (reader.Name == "plyta")
                            {
                                plyta_arr.Add(reader.ReadString());
                            }
                            if (reader.Name == "plyta_rok_wydania")
                            {
                                plyta_rok_wydania_arr.Add(reader.ReadString());
                            }
                            if (reader.Name == "okladka")
                            {
                                okladka_arr.Add(reader.ReadString());
                            }
                            if (reader.Name == "start")
                            {
                                start = reader.ReadString();
                                // An empty start still adds an empty entry, so start_arr keeps one
                                // item per start element.
                                if (start == "")
                                {
                                    start_arr.Add(start);
                                }
                                else
                                {
                                    // Splitting on dash, space and colon turns a year-month-day
                                    // hour:minute:second value into six pieces. Pieces 3 and 4 are
                                    // the hour and minute, rejoined as HH:mm for conversion.
                                    string[] raw_value = start.Split(new Char[] { '-', ' ', ':' });
                                    string value = get_new_time(raw_value[3] + ":" + raw_value[4]);
                                    start_arr.Add(value);
                                }
                            }
                            else if (reader.Name == "poz"& reader.NodeType==XmlNodeType.EndElement)
                            {
                                break;
                            }
                        } //while 2
                    }//else if
                    //Koniec petli

                }//while
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }
        //Przypisz tylko TYTUŁY do tablicy
        public void check_update(string sid)
        {
            // Only the title list is reset; the lists filled by fill_arr stay as they were.
            this.update_check_arr.Clear();
            string xml = URLstring + sid.ToString();
            using (XmlTextReader reader = new XmlTextReader(xml))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.IsStartElement() & reader.Name == "poz")
                    {
                        while (reader.Read())
                        {
                            // Titles are collected in feed order, one per tytul element in every
                            // poz; all other children are passed over.
                            if (reader.Name == "tytul")
                            {
                                update_check_arr.Add(reader.ReadString());
                            }
                            else if (reader.Name == "poz" & reader.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }
                        } //while 2

                    }//else if
                    //Koniec petli

                }//while
                if (reader != null)
                {
                    reader.Close();
                }
            }
            
        }
        /********** 
        *  Miasto Muzyki FUNKCJE
        ***********/



        #region Funkcja odczytu nazwy strefy czasowej i przesun

        /************************************
        * Wczytaj konfigurację xml
        ***************/
        private int get_time_zone_dif(string timezonename)
        {
            // Maps a Windows standard time zone name to its UTC offset in minutes; for example,
            // India Standard Time gives 330 and Newfoundland Standard Time gives -210. A name that
            // is not listed or is spelled differently returns 0, the same as GMT.
            int d = 0;
            switch (timezonename)
            {
                case "Afghanistan Standard Time": d = 270; break;
                case "Alaskan Standard Time": d = -540; break;
                case "Arab Standard Time": d = 180; break;
                case "Arabian Standard Time": d = 240; break;
                case "Arabic Standard Time": d = 180; break;
                case "Atlantic Standard Time": d = -240; break;
                case "AUS Central Standard Time": d = 570; break;
                case "AUS Eastern Standard Time": d = 600; break;
                case "Azerbaijan Standard Time": d = 240; break;
                case "Azores Standard Time": d = -60; break;
                case "Canada Central Standard Time": d = -360; break;
                case "Cape Verde Standard Time": d = -60; break;
                case "Caucasus Standard Time": d = 240; break;
                case "Cen. Australia Standard Time": d = 570; break;
                case "Central America Standard Time": d = -360; break;
                case "Central Asia Standard Time": d = 360; break;
                case "Central Brazilian Standard Time": d = -240; break;
                case "Central Europe Standard Time": d = 60; break;
                case "Central European Standard Time": d = 60; break;
                case "Central Pacific Standard Time": d = 660; break;
                case "Central Standard Time": d = -360; break;
                case "Central Standard Time (Mexico)": d = -360; break;
                case "China Standard Time": d = 480; break;
                case "Dateline Standard Time": d = -720; break;
                case "E. Africa Standard Time": d = 180; break;
                case "E. Australia Standard Time": d = 600; break;
                case "E. Europe Standard Time": d = 120; break;
                case "E. South America Standard Time": d = -180; break;
                case "Eastern Standard Time": d = -300; break;
                case "Egypt Standard Time": d = 120; break;
                case "Ekaterinburg Standard Time": d = 300; break;
                case "Fiji Standard Time": d = 720; break;
                case "FLE Standard Time": d = 120; break;
                case "Georgian Standard Time": d = 240; break;
                case "GMT Standard Time": d = 0; break;
                case "Greenland Standard Time": d = -180; break;
                case "Greenwich Standard Time": d = 0; break;
                case "GTB Standard Time": d = 120; break;
                case "Hawaiian Standard Time": d = -600; break;
                case "India Standard Time": d = 330; break;
                case "Iran Standard Time": d = 210; break;
                case "Israel Standard Time": d = 120; break;
                case "Korea Standard Time": d = 540; break;
                case "Mid-Atlantic Standard Time": d = -120; break;
                case "Mountain Standard Time": d = -420; break;
                case "Mountain Standard Time (Mexico)": d = -420; break;
                case "Myanmar Standard Time": d = 390; break;
                case "N. Central Asia Standard Time": d = 360; break;
                case "Namibia Standard Time": d = 120; break;
                case "Nepal Standard Time": d = 345; break;
                case "New Zealand Standard Time": d = 720; break;
                case "Newfoundland Standard Time": d = -210; break;
                case "North Asia East Standard Time": d = 480; break;
                case "North Asia Standard Time": d = 420; break;
                case "Pacific SA Standard Time": d = -240; break;
                case "Pacific Standard Time": d = -480; break;
                case "Romance Standard Time": d = 60; break;
                case "Russian Standard Time": d = 180; break;
                case "SA Eastern Standard Time": d = -180; break;
                case "SA Pacific Standard Time": d = -300; break;
                case "SA Western Standard Time": d = -240; break;
                case "Samoa Standard Time": d = -660; break;
                case "SE Asia Standard Time": d = 420; break;
                case "Singapore Standard Time": d = 480; break;
                case "South Africa Standard Time": d = 120; break;
                case "Sri Lanka Standard Time": d = 360; break;
                case "Taipei Standard Time": d = 480; break;
                case "Tasmania Standard Time": d = 600; break;
                case "Tokyo Standard Time": d = 540; break;
                case "Tonga Standard Time": d = 780; break;
                case "US Eastern Standard Time": d = -300; break;
                case "US Mountain Standard Time": d = -420; break;
                case "Vladivostok Standard Time": d = 600; break;
                case "W. Australia Standard Time": d = 480; break;
                case "W. Central Africa Standard Time": d = 60; break;
                case "W. Europe Standard Time": d = 60; break;
                case "West Asia Standard Time": d = 300; break;
                case "West Pacific Standard Time": d = 600; break;
                case "Yakutsk Standard Time": d = 540; break;
            }
            return d;
        }
        private string get_new_time(string hour_in)
        {
            // The standard-time name is used, so the offset ignores daylight saving. An empty name
            // falls back to 60 minutes.
            string zoneName = TimeZone.CurrentTimeZone.StandardName;
            if (zoneName != "")
            {
                time_dif = get_time_zone_dif(zoneName);

            }
            else
            {
                time_dif = 60;
            }
            //Variables
            // Variables
            String[] q_h;
            Int32 h1;
            Int32 m1;
            Int32 c;
            Int32 t1;
            Int32 n1;
            Int32 h;
            Int32 m;
            //Conduct variables
            q_h = hour_in.Split(':');
            h1 = Int32.Parse(q_h[0]);
            m1 = Int32.Parse(q_h[1]);
            // The net shift is time_dif minus 60, so a device offset of 60 leaves the feed time
            // unchanged.
            c = -60;
            // Example: "14:30" with time_dif 120 gives 870 - 60 + 120 = 930 minutes.
            t1 = ((h1 * 60) + m1) + c + time_dif;
            // The double modulo wraps the total into 0..1439 even when the sum is negative.
            // Example: "00:20" with time_dif 0 gives -40, then (-40 % 1440 + 1440) % 1440 = 1400.
            t1 = ((t1 % 1440) + 1440) % 1440;
            // 1400 splits into hour 23 and minute 1400 - 1380 = 20, giving "23:20"; 930 gives
            // "15:30".
            n1 = t1 / 60;
            h = n1 % 24;
            m = t1 - (n1 * 60);
            // Both parts are zero-padded to two digits, the HH:mm form stored in start_arr.
            return h.ToString().PadLeft(2, '0') + ":" + m.ToString().PadLeft(2, '0');

        }
        #endregion
    }
}
