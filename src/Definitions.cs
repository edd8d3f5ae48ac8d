/*
 * Holds static settings for file locations: a database folder and file name, an images folder, and
 * the names of the XML download and upload files.
 */
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace PriteTra
{
    internal class Definitions
    {
        public static string defDatabaseFolder = "\\Application Data\\PriteTra Data\\";
        public static string defImagesFolder = "\\Application Data\\Meson Data\\images";
        public static string defDatabaseName = "PriteTra.sdf";
        public static string defXMLDownloadFileName = "PriteTraDownload.xml";
        public static string defXMLUploadFileName = "PriteTraUpload.xml";

        public Definitions()
        {
        }
    }
}
