/*
 * Keeps application settings as string key/value pairs in one static dictionary shared by every
 * APPSetting instance, and stores them as an XML file in the directory returned by
 * ToolFunction.GetSettingFullPath. Load copies each element's text into the dictionary under the
 * element's name, and Save writes every key back as a child element of a Config root. Named
 * properties and typed getters all read and write that same dictionary. Because the dictionary is
 * static, instances built with different file names share one key space, and a later Load
 * overwrites matching keys without clearing the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace METV5
{
    internal class APPSetting
    {
        /// <summary>
        /// Holds only the file name; every Load and Save joins it to the settings directory.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Static, so a value set through one instance is seen by all of them and outlives any
        /// single instance.
        /// </summary>
        public static Dictionary<string, string> config = new Dictionary<string, string>();

        public APPSetting(string name)
        {
            fileName = name;
        }

        public string this[string key]
        {
            get
            {
                // A missing key yields null instead of throwing, so callers must handle null
                // strings.
                string result = null;
                config.TryGetValue(key, out result);
                return result;
            }
            set
            {
                // Adds the key when absent and replaces the value when present.
                config[key] = value;
            }
        }

        /// <summary>
        /// Returns a copy of the keys, so callers can set values while enumerating it without
        /// invalidating the enumeration.
        /// </summary>
        public IEnumerable<string> Keys => config.Keys.ToArray();

        public bool ContainsKey(string key)
        {
            return config.ContainsKey(key);
        }

        /// <summary>
        /// Each property reads and writes the dictionary key with the same name, so it stays null
        /// until Load finds that element or a value is assigned.
        /// </summary>
        public string PortName
        {
            get
            {
                return this["PortName"];
            }
            set
            {
                this["PortName"] = value;
            }
        }

        public string PortName2
        {
            get
            {
                return this["PortName2"];
            }
            set
            {
                this["PortName2"] = value;
            }
        }

        public string LogDir
        {
            get
            {
                return this["LogDir"];
            }
            set
            {
                this["LogDir"] = value;
            }
        }

        public string WorningMode
        {
            get
            {
                return this["WorningMode"];
            }
            set
            {
                this["WorningMode"] = value;
            }
        }

        public string WorningEnable
        {
            get
            {
                return this["WorningEnable"];
            }
            set
            {
                this["WorningEnable"] = value;
            }
        }

        public string VolLimit
        {
            get
            {
                return this["VolLimit"];
            }
            set
            {
                this["VolLimit"] = value;
            }
        }

        public string CurrentLimit
        {
            get
            {
                return this["CurrentLimit"];
            }
            set
            {
                this["CurrentLimit"] = value;
            }
        }

        public string TempLimit
        {
            get
            {
                return this["TempLimit"];
            }
            set
            {
                this["TempLimit"] = value;
            }
        }

        public string PullLimit
        {
            get
            {
                return this["PullLimit"];
            }
            set
            {
                this["PullLimit"] = value;
            }
        }

        public string PowerLimit
        {
            get
            {
                return this["PowerLimit"];
            }
            set
            {
                this["PowerLimit"] = value;
            }
        }

        public string RpmLimitL
        {
            get
            {
                return this["RpmLimitL"];
            }
            set
            {
                this["RpmLimitL"] = value;
            }
        }

        public string RpmLimitH
        {
            get
            {
                return this["RpmLimitH"];
            }
            set
            {
                this["RpmLimitH"] = value;
            }
        }

        public string PowerLossLimit
        {
            get
            {
                return this["PowerLossLimit"];
            }
            set
            {
                this["PowerLossLimit"] = value;
            }
        }

        public string SysColorName
        {
            get
            {
                return this["SysColorName"];
            }
            set
            {
                this["SysColorName"] = value;
            }
        }

        /// <summary>
        /// The default applies only when the key is absent; if the key exists but fails to parse,
        /// TryParse stores 0 in result, so "abc" with a default of 5 returns 0.
        /// </summary>
        public int GetInt32(string key, int defaulti = 0)
        {
            int result = defaulti;
            if (config.TryGetValue(key, out var value))
            {
                int.TryParse(value, out result);
            }
            return result;
        }

        /// <summary>
        /// As with GetInt32, an unparsable stored value such as "yes" returns false, not the
        /// default.
        /// </summary>
        public bool GetBoolean(string key, bool defaultb = false)
        {
            bool result = defaultb;
            if (config.TryGetValue(key, out var value))
            {
                bool.TryParse(value, out result);
            }
            return result;
        }

        public float GetFloat(string key, float defaultv = 0f)
        {
            float result = defaultv;
            if (config.TryGetValue(key, out var value))
            {
                // float.TryParse and double.TryParse use the current culture, so "1.5" fails to
                // parse under a culture that uses a comma as its decimal separator.
                float.TryParse(value, out result);
            }
            return result;
        }

        public double GetDouble(string key, double defaultd = 0.0)
        {
            double result = defaultd;
            if (config.TryGetValue(key, out var value))
            {
                double.TryParse(value, out result);
            }
            return result;
        }

        public void Load()
        {            
            // A missing file is created empty and Load returns without reading, leaving the
            // dictionary unchanged.
            if (!File.Exists(ToolFunction.GetSettingFullPath() + Path.DirectorySeparatorChar + fileName))
            {
                try
                {
                    // Dispose closes the new file's handle so a later Save can open it for
                    // writing.
                    File.Create(ToolFunction.GetSettingFullPath() + Path.DirectorySeparatorChar + fileName).Dispose();
                    return;
                }
                catch
                {
                }
            }
            try
            {
                using (XmlTextReader xmlTextReader = new XmlTextReader(ToolFunction.GetSettingFullPath() + Path.DirectorySeparatorChar + fileName))
                {
                    // Clearing the resolver stops the reader from fetching external DTDs or
                    // entities.
                    xmlTextReader.XmlResolver = null;
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }
                        try
                        {
                            // The Config root and any element named xml are skipped; this continue
                            // moves on to the next Read of the while loop.
                            switch (xmlTextReader.Name)
                            {
                                case "Config":
                                case "xml":
                                    continue;
                            }
                            // ReadString takes the element's text content; a repeated element name
                            // overwrites the earlier value, and an error on one element is
                            // swallowed so the remaining elements still load.
                            config[xmlTextReader.Name] = xmlTextReader.ReadString();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Save()
        {
            // The writer replaces the whole file, so keys absent from the dictionary are dropped
            // from disk.
            string path = ToolFunction.GetSettingFullPath() + Path.DirectorySeparatorChar + fileName;
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(path, Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("Config");
                foreach (string key in config.Keys)
                {
                    try
                    {
                        // Empty keys and keys containing a slash are skipped because they cannot
                        // be element names; any other name the writer rejects throws and is caught
                        // here.
                        if (!(key == "") && !key.Contains("/"))
                        {
                            // A null value is written as an empty element, which Load later reads
                            // back as an empty string.
                            xmlTextWriter.WriteElementString(key, config[key] ?? "");
                        }
                    }
                    catch
                    {
                    }
                }
                // Closes the Config root opened before the loop, so the document ends with a
                // single root element.
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
            }
        }
    }
}
