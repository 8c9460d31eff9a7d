/*
 * Reads and writes key=value settings in one INI file per name, under
 * ToolFunction.GetUserDataDirectory. Every call rereads the whole file, and FindKey locates the
 * key line or the end of its section. WriteValue then rewrites the whole file as UTF-8. Both reads
 * and writes run under a single shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MILETEC.TOOL
{
    /// <summary>
    /// 配置文件读写：每个名称一个INI文件，存放在用户数据目录下（如 Engine.ini）。
    /// 节名和键名不区分大小写，"system" 与 "System" 是同一节。
    /// </summary>
    public class INIHelper
    {
        /// <summary>
        /// The lock is static, so every instance in the process shares it. It does not guard
        /// against other processes editing the file.
        /// </summary>
        private static readonly object fileLock = new object();

        private string iniPath;

        public INIHelper(string name)
        {
            iniPath = ToolFunction.GetUserDataDirectory() + Path.DirectorySeparatorChar + name + ".ini";
        }

        public string ReadValue(string section, string key, string defaultValue)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key, out int sectionEnd);
                if (index < 0)
                {
                    return defaultValue;
                }
                // Everything after the first '=' is the value, trimmed, so "Path = a=b" returns
                // "a=b".
                return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
            }
        }

        public int ReadValue(string section, string key, int defaultValue)
        {
            int value;
            // A missing key reads as "", which fails to parse and yields defaultValue, as does
            // non-numeric text.
            if (int.TryParse(ReadValue(section, key, ""), out value))
            {
                return value;
            }
            return defaultValue;
        }

        public void WriteValue(string section, string key, string value)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key, out int sectionEnd);
                // New lines take the caller's key casing. An existing line is replaced whole,
                // which drops its old spacing.
                string line = key + "=" + value;
                if (index >= 0)
                {
                    lines[index] = line;
                }
                else if (sectionEnd >= 0)
                {
                    // Inserting at sectionEnd places the key after the section's last non-blank
                    // line. For example, [A], x=1, blank, [B] becomes [A], x=1, y=2, blank, [B],
                    // so the blank separator stays.
                    lines.Insert(sectionEnd, line);
                }
                else
                {
                    // A missing section is appended at the end of the file, together with the key.
                    lines.Add("[" + section + "]");
                    lines.Add(line);
                }
                // The user data folder may not exist yet when the first value is written.
                Directory.CreateDirectory(Path.GetDirectoryName(iniPath));
                File.WriteAllLines(iniPath, lines.ToArray(), Encoding.UTF8);
            }
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(iniPath))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(iniPath, Encoding.UTF8));
        }

        /// <summary>
        /// 查找键所在行；sectionEnd 为该节最后一个非空行之后的位置，节不存在时为 -1。
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                // Lines before the first header belong to no section and are skipped. A repeated
                // header reopens the section, so sectionEnd follows its last occurrence, while the
                // first matching key still wins.
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    inSection = string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                if (!inSection || text == "")
                {
                    continue;
                }
                sectionEnd = i + 1;
                int eq = text.IndexOf('=');
                // eq > 0 skips lines that have no '=' or that start with it.
                if (eq > 0 && string.Equals(text.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
