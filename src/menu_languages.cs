/*
 * Fills menu_lang with menu captions read from an XML file for the language code held in
 * MM.glob_menulng. The outer loop looks for an element with that name. If the element is empty the
 * list stays empty; otherwise the inner loop adds the text of each recognized child element until
 * that element's end tag. Captions go into the list in the order they appear in the file, so
 * callers that read menu_lang by index depend on that order.
 */
using System.Collections;
using System.Xml;

namespace SmartDeviceProject1
{
    public class menu_languages
    {
        /// <summary>
        /// Static, so every instance reads the same file path.
        /// </summary>
        public static string lang_xml = "\\Application Data\\Miasto Muzyki\\languages.xml";
        /// <summary>
        /// Holds the caption strings in document order. It is empty if the language element is
        /// missing or empty.
        /// </summary>
        public ArrayList menu_lang;

        public menu_languages()
        {
            menu_lang = new ArrayList();
            using (XmlReader reader = new XmlTextReader(lang_xml))
            {
                while (reader.Read())
                {
                    //если нет элементов
                    if (reader.IsEmptyElement && reader.Name == MM.glob_menulng)
                    {
                        menu_lang.Clear();
                        break;
                    }
                    else
                    {
                        // The outer loop keeps reading after the inner loop ends. A later element
                        // with the same name would clear the list and refill it, so the last
                        // matching element wins.
                        if (reader.IsStartElement() && reader.Name == MM.glob_menulng)
                        {
                            menu_lang.Clear();
                            while (reader.Read())
                            {
                                // Elements whose names are not in this chain are skipped without
                                // adding anything, so unknown tags do not shift the positions of
                                // the other captions.
                                if (reader.Name == "stations")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "menu")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "exit")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "about")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "mute")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "screenoff")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "language")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "english")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "german")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "polish")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "favourites")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "addfavourite")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "remfavourite")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == "close")
                                    menu_lang.Add(reader.ReadString());

                                else if (reader.Name == MM.glob_menulng && reader.NodeType == XmlNodeType.EndElement)
                                    break;
                            }
                        }
                    }
                }
            }
        }

    }
}
