/*
 * Builds the station list from a remote XML feed and keeps it in parallel ArrayLists, where entry
 * i of each list describes station_ids[i]. The calls must run in order. get_station_ids_xml loads
 * the feed and picks ids, only favourites when that setting is on. check_station_ids compares
 * those ids with the ones saved at the last run. get_station_details fills the other lists from
 * the same loaded document. The logo methods then fill station_logos from downloaded or cached PNG
 * files named by id.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace SmartDeviceProject1
{
    /******************************************
    * Class represents the list of stations
    ******************************************/
    public class all_stations
    {
        public static string stations_xml = @"http://www.dalleren.example/pocket/data/stations.php";
        public static string ids_file = @"\Application Data\Miasto Muzyki\stations.txt";
        public static string images_dir = @"\Application Data\Miasto Muzyki\images\";

        public ArrayList station_ids = new ArrayList();
        public ArrayList station_names = new ArrayList();
        public ArrayList station_urls = new ArrayList();
        public ArrayList station_is_new = new ArrayList();
        public ArrayList station_logo_urls = new ArrayList();
        public ImageList station_logos = new ImageList();

        /// <summary>
        /// isthesame is set by check_station_ids, has_station_details by get_station_details and
        /// isdownloaded by get_station_logos_local; perc is a progress percentage set by
        /// get_station_logos_url.
        /// </summary>
        public bool isthesame = false;
        public bool has_station_details = false;
        public bool isdownloaded = false;
        public int perc = 0;

        private XmlDocument stations = new XmlDocument();

        //Czytaj id stacji (tylko ulubione, gdy wlaczone)
        public void get_station_ids_xml()
        {
            station_ids.Clear();
            stations.Load(stations_xml);
            foreach (XmlElement station in stations.SelectNodes("/stations/station"))
            {
                string id = station.GetAttribute("id");
                // Ids are matched with commas on both sides, so with favourites ",2,7," the id 2
                // is kept but 12 or 27 are not; any setting other than "on" keeps every station.
                if (MM.glob_fav != "on" || MM.glob_fav_ids.IndexOf("," + id + ",") >= 0)
                {
                    station_ids.Add(id);
                }
            }
        }

        //Porownaj z lista z ostatniego uruchomienia
        public void check_station_ids()
        {
            // Ids 1, 2, 5, 7 give ",1,2,5,7,"; an empty list gives ",,". The file is rewritten
            // only when it is missing or differs.
            string ids = "," + string.Join(",", (string[])station_ids.ToArray(typeof(string))) + ",";
            isthesame = File.Exists(ids_file) && File.ReadAllText(ids_file) == ids;
            if (!isthesame)
            {
                File.WriteAllText(ids_file, ids);
            }
        }

        public void get_station_details()
        {
            station_names.Clear();
            station_urls.Clear();
            station_is_new.Clear();
            station_logo_urls.Clear();
            foreach (string id in station_ids)
            {
                XmlElement station = (XmlElement)stations.SelectSingleNode("/stations/station[@id='" + id + "']");
                station_names.Add(station["name"].InnerText);
                station_urls.Add(station["url"].InnerText);
                station_is_new.Add(station.GetAttribute("new"));
                station_logo_urls.Add(station["logo"].InnerText);
            }
            has_station_details = true;
        }

        public void get_station_logos_url()
        {
            for (int i = 0; i < station_ids.Count; i++)
            {
                get_station_logo(i);
                // Integer percent after each download: with 4 stations it reads 25, 50, 75, 100.
                perc = 100 * (i + 1) / station_ids.Count;
            }
        }

        public void get_station_logos_local()
        {
            for (int i = 0; i < station_ids.Count; i++)
            {
                string file = images_dir + station_ids[i] + ".png";
                if (!File.Exists(file))
                {
                    get_station_logo(i);
                }
                // A missing file is downloaded first, which needs the logo URLs from
                // get_station_details; decoding from an in-memory copy keeps the bitmap from
                // holding the file open.
                Bitmap logo = new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
                if (station_logos.Images.Count == 0)
                {
                    // The first logo sets the image size for the whole list.
                    station_logos.ImageSize = logo.Size;
                }
                station_logos.Images.Add(logo);
            }
            isdownloaded = true;
        }

        public void get_station_logos_local_all()
        {
            // A fresh ImageList drops the previous list's logos, so image indices restart at 0 for
            // the current ids.
            station_logos = new ImageList();
            get_station_logos_local();
        }

        private void get_station_logo(int i)
        {
            File.WriteAllBytes(images_dir + station_ids[i] + ".png", new WebClient().DownloadData(station_logo_urls[i].ToString()));
        }
    }
}
