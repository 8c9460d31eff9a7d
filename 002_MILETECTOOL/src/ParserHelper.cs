/*
 * Turns a command string with embedded byte tokens into raw bytes: a token is either {0x} followed
 * by one or two hex digits, or braces around one to three decimal digits. Literal text between
 * tokens is converted by ConvertHelper.StringToByte and each token becomes its byte value, in the
 * order they appear. For example "AT{0x0D}{10}" yields the bytes of "AT", then 0x0D, then 0x0A.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MILETEC.TOOL
{
    public class ParserHelper
    {
        public static byte[] ParseMixToByte(string cmd)
        {
            MatchCollection matches = Regex.Matches(cmd, @"{0x[0-9|a-f|A-F]{1,2}}|{[0-9]{1,3}}");

            List<byte> data = new List<byte>();

            string val = "";
            string input = cmd;
            int index = -1;
            foreach (var match in matches)
            {
                // Each search runs in the text left after the previous token, so the literal text
                // before this token is whatever precedes it there.
                index = input.IndexOf(match.ToString());
                val = input.Substring(0, index);
                if (!string.IsNullOrEmpty(val))
                {
                    data.AddRange(ConvertHelper.StringToByte(val));
                }
                data.AddRange(ParseToBtye(match.ToString()));
                input = input.Substring(index + match.ToString().Length);
            }
            // Text after the last token, or the whole command when it has no tokens, is added
            // last.
            if (!string.IsNullOrEmpty(input))
            {
                data.AddRange(ConvertHelper.StringToByte(input));
            }
            return data.ToArray();
        }


        private static byte[] ParseToBtye(string input)
        {
            int val = 0;
            string pattern = @"{0x(?<item>.*?)}";
            if (Regex.IsMatch(input, pattern))
            {
                val = int.Parse(Regex.Match(input, pattern).Groups["item"].Value, System.Globalization.NumberStyles.HexNumber);
            }
            else
            {
                pattern = @"{(?<item>.*?)}";
                val = int.Parse(Regex.Match(input, pattern).Groups["item"].Value);
            }

            // The value is formatted as hexadecimal and converted back to bytes; values from 0 to
            // 255 give two hex digits and so one byte.
            return ConvertHelper.HexToByte(string.Format("{0:X2}", val));
        }
    }
}
