/*
 * Supplies the program's release version and build date: each read of ReleaseVersion reloads
 * AppVersion.xml from the startup folder, returns its first version text, and updates ReleaseDate
 * along the way.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace MILETEC.TOOL
{
    public class AppVersion
    {
        public static string ReleaseVersion
        {
            get
            {
                string csVersion = "4.0.11";

                string fileName = Application.StartupPath+"\\AppVersion.xml";

                XmlDocument xmldoc = new XmlDocument();

                try
                {
                    xmldoc.Load(fileName);
                    XmlElement docEle = xmldoc.DocumentElement;

                    XmlNodeList versionList = docEle.GetElementsByTagName("version");

                    // The version is stored before BuildDate is looked up, so an XML file with a
                    // version but no BuildDate still yields its version; the swallowed exception
                    // then leaves ReleaseDate at its previous value.
                    csVersion = versionList[0].InnerText.Trim();


                    ReleaseDate = docEle.GetElementsByTagName("BuildDate")[0].InnerText.Trim();

               
                }
                catch(Exception)
                {
                }

                return csVersion;
            }
        }

        /// <summary>
        /// Holds the built-in date until ReleaseVersion has been read once with a readable file.
        /// </summary>
        public static string ReleaseDate="2020年03月16日";




    }


}
