/*
 * Reads the settings file named by MM.conf_xml once, in the constructor. It copies language,
 * volume, favourites and stationid into private fields and into the matching MM globals that other
 * forms read, such as the splash screen's language. A setting missing from the file keeps an empty
 * string locally and leaves its global untouched. Scanning stops early on an empty element named
 * xml or on reaching a closing tag of any of the four settings, so values after that point are not
 * read.
 */
using System.Xml;

namespace SmartDeviceProject1
{
    public class config_app
    {
        #region configuration_fields
        private string language;
        private string volume;
        private string favourites;
        #endregion

        #region stationid
        private string stationid;
        #endregion
        #region constructor
        public config_app()
        {
            language = string.Empty;
            volume = string.Empty;
            favourites = string.Empty;
            stationid = string.Empty;
            using (XmlTextReader reader = new XmlTextReader(MM.conf_xml))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // An empty xml element ends the scan at once, leaving every later setting at
                    // its empty default.
                    if (reader.IsEmptyElement && reader.Name == "xml")
                    {
                        break;
                    }
                    if (reader.IsStartElement() && reader.Name == "language")
                    {

                        language = reader.ReadString();
                        MM.glob_menulng = language;
                    }
                    else if (reader.Name == "language" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsStartElement() && reader.Name == "volume")
                    {
                        volume = reader.ReadString();
                        MM.glob_vol = volume;
                    }
                    else if (reader.Name == "volume" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;

                    }
                    else if (reader.IsStartElement() && reader.Name == "favourites")
                    {
                        favourites = reader.ReadString();
                        MM.glob_fav = favourites;
                    }
                    else if (reader.Name == "favourites" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;

                    }
                    else if (reader.IsStartElement() & reader.Name == "stationid")
                    {
                        stationid = reader.ReadString();
                        MM.glob_fav_ids = stationid;
                    }
                    else if (reader.Name == "stationid" && reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }


                }//while
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }
        #endregion
    }
}
