/*
 * Splits text using delimiter rules. GetPattern turns rules such as "$:$…$;$", with delimiters
 * written between dollar signs, into a regex of named groups item0…itemN, one more group than
 * there are delimiters. GetGroupValue then applies a pattern and returns the captured values
 * without the whole-match group.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace MILETEC.TOOL
{
    public class RegexHelper
    {
        /// <summary>
        /// 通过规则表达式得到匹配值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static string[] GetGroupValue(string data, string pattern)
        {
            Match match = Regex.Match(data, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<string> list = new List<string>();
            foreach (Group item in match.Groups)
            {
                list.Add(item.Value);
            }
            // Group 0 is the whole match and is dropped; for patterns from GetPattern the rest
            // come out in order item0, item1, and so on.
            list.RemoveAt(0);
            return list.ToArray();
        }

        ///  <summary>
        ///  通过规则表达式得到匹配规则
        ///  </summary>
        /// <param name="rules"></param>
        ///  <returns></returns>
        public static string GetPattern(string rules)
        {
            // Only the text between each pair of dollar signs is used; anything outside the pairs
            // is ignored, and rules with no pair give an empty pattern.
            MatchCollection mc = Regex.Matches(rules, @"\$(?<item>.*?)\$");

            if (mc == null || !(mc.Count > 0))
            {
                return "";
            }



            // The first and last groups are greedy and the middle ones lazy. With ":" and ";" as
            // delimiters, "a:b:c;d" splits into "a:b", "c" and "d".
            string pattern = "(?<item0>.*)";

            int itemIndex = 1;

            foreach (Match match in mc)
            {
                // Delimiters may contain {0x..} or {n} byte tokens, which are resolved to
                // characters and then escaped so they match literally.
                string mixedVal = ConvertHelper.ByteToString(ParserHelper.ParseMixToByte(match.Groups["item"].Value));

                pattern += Regex.Escape(mixedVal);
                if (itemIndex < mc.Count)
                {
                    pattern += string.Format("(?<item{0}>.*?)", itemIndex++);
                }
            }
            return pattern + string.Format("(?<item{0}>.*)", itemIndex);
        }




    }
}
