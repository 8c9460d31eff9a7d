/*
 * Tests the utility classes: escape parsing and separator patterns, the INI store, the log writer
 * and its encoding detector, and the key-file check. Each test that writes to disk uses a unique
 * or temporary file and deletes it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using MILETEC.Model;
using MILETEC.TOOL;
using Xunit;

namespace MILETEC.Tests.Tool
{
    public class ParserAndRegexTests
    {
        /// <summary>
        /// Braced numbers, hex with 0x or decimal, become single bytes, and other characters their
        /// ASCII codes, all in input order.
        /// </summary>
        [Theory]
        [InlineData("AB{0x0D}{10}", new byte[] { 0x41, 0x42, 0x0D, 0x0A })]
        [InlineData("{10}A{10}B", new byte[] { 0x0A, 0x41, 0x0A, 0x42 })]
        public void MixedEscapesGiveBytesInOrder(string cmd, byte[] expected)
        {
            Assert.Equal(expected, ParserHelper.ParseMixToByte(cmd));
        }

        [Fact]
        public void PatternSplitsOnSeparatorsAndEmptyWithoutMatch()
        {
            // Each $ stands for one value; text with no $ gives an empty pattern, and input the
            // pattern does not match gives no values.
            string pattern = RegexHelper.GetPattern("$:$$;$");
            Assert.Equal(new[] { "V", "12.5", "A" }, RegexHelper.GetGroupValue("V:12.5;A", pattern));
            Assert.Equal(new[] { "1", "2.5" }, RegexHelper.GetGroupValue("1|2.5", RegexHelper.GetPattern("$|$")));
            Assert.Equal("", RegexHelper.GetPattern("no separators"));
            Assert.Empty(RegexHelper.GetGroupValue("abc", "x(?<item0>.*)"));
        }
    }

    public class IniTests
    {
        [Fact]
        public void RoundTripIgnoresSectionCaseAndFallsBackToIntDefault()
        {
            // A GUID in the name keeps this file apart from the program's own INI files.
            string name = "IniTest" + Guid.NewGuid().ToString("N");
            var ini = new INIHelper(name);
            try
            {
                ini.WriteValue("system", "numOfValid", "25");
                ini.WriteValue("System", "lang", "测试");
                // Writing the key again replaces its value, and the reads below use other casing,
                // so section names match regardless of case.
                ini.WriteValue("system", "numOfValid", "30");
                var again = new INIHelper(name);
                Assert.Equal(30, again.ReadValue("System", "numOfValid", 0));
                Assert.Equal("测试", again.ReadValue("system", "lang", ""));
                // The int overload returns its default when the stored text is not a number, as
                // well as when the section or key is missing.
                Assert.Equal(7, again.ReadValue("System", "lang", 7));
                Assert.Equal(7, again.ReadValue("Other", "numOfValid", 7));
                Assert.Equal("d", again.ReadValue("System", "missing", "d"));
            }
            finally
            {
                File.Delete(ToolFunction.GetUserDataDirectory() + Path.DirectorySeparatorChar + name + ".ini");
            }
        }
    }

    public class LogOperateTests
    {
        [Fact]
        public void LogHasTwelveHeaderLinesTitleRowAndSampleRows()
        {
            var log = new LogOperate();
            log.CreateFileNew();
            string path = log.FilePath;
            try
            {
                var p = new ProctrolData20 { PwmOut = 50, Vol = 12.3, Current = 4.5, Temp = -273.1 };
                // With the range 1000..2000, PwmOut 50 is written as 1500 in column 3, Vol with
                // two decimals, and Temp -273.1 as "-", which the log analyser reads back as 0.
                log.WriteLogNew(p, 1000, 2000);
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                Assert.Equal(14, lines.Length);
                Assert.StartsWith("------------", lines[11]);
                Assert.Equal(17, lines[12].Split(',').Length);
                Assert.StartsWith(ConstValues.RecordID + ",", lines[12]);
                string[] row = lines[13].Split(',');
                Assert.Equal(17, row.Length);
                Assert.Equal("1500", row[3]);
                Assert.Equal("12.30", row[4]);
                Assert.Equal("-", row[9]);
                // OpenLogFile must return exactly the lines written.
                Assert.Equal(lines, log.OpenLogFile(path).ToArray());
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Byte-order marks choose UTF-8 or big- or little-endian UTF-16, whatever follows the
        /// mark; bytes with no mark fall back to Encoding.Default.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }, "utf-8")]
        [InlineData(new byte[] { 0xFE, 0xFF, 0x00, 0x41 }, "utf-16BE")]
        [InlineData(new byte[] { 0xFF, 0xFE, 0x41, 0x00 }, "utf-16")]
        [InlineData(new byte[] { 0xFF, 0xFE, 0x31, 0x00 }, "utf-16")]
        [InlineData(new byte[] { 0xB2, 0xE2, 0xCA, 0xD4 }, null)]
        public void GetTypePicksEncodingFromBytes(byte[] bytes, string expected)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, bytes);
                Encoding found = new LogOperate().GetType(file);
                Assert.Equal(expected ?? Encoding.Default.WebName, found.WebName);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    public class LicenceKeyTests
    {
        [Fact]
        public void MissingKeyFileAnswersZero()
        {
            string error = "";
            // The parameterless overload, with no key file set up by this test, fails with error
            // "0".
            Assert.False(LYFHUKey.VerifiKey(ref error));
            Assert.Equal("0", error);
        }

        [Theory]
        [InlineData("not hex at all")]
        [InlineData("41424344")]
        public void UnreadableKeyFileAnswersTwo(string content)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, content);
                string error = "";
                // Content that cannot be used as a key, hex or not, fails with error "2".
                Assert.False(LYFHUKey.VerifiKey(file, "MILETEC_V5", "", ref error));
                Assert.Equal("2", error);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
