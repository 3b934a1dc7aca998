/*
 * Downloads an image by URL into memory and decodes it; any failure in downloading or decoding
 * returns null instead of throwing, so callers must check for null.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;

namespace SmartDeviceProject1
{
    /******************************************
    * Image (station logo, cover) from its URL
    ******************************************/
    public class get_url2img
    {
        public Image get_img(string url)
        {
            try
            {
                return new Bitmap(new MemoryStream(new WebClient().DownloadData(url)));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
