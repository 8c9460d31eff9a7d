/*
 * Converts between hex text, raw bytes and strings. The string pair uses Encoding.Default, so
 * their bytes follow the platform's default encoding and round-trip only where that default is the
 * same.
 */
using System;
using System.Text;

namespace MILETEC.TOOL
{
    public class ConvertHelper
    {
        /// <summary>
        /// 十六进制字符串转字节数组，如 "0D0A" 或 "0D 0A"。
        /// </summary>
        public static byte[] HexToByte(string hex)
        {
            hex = hex.Replace(" ", "");
            // Two hex digits make one byte, so "0D 0A" gives {0x0D, 0x0A}. An odd length drops the
            // last digit: "ABC" yields the single byte 0xAB.
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                // Text that is not hex makes Convert.ToByte throw.
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return data;
        }

        public static string ByteToString(byte[] data)
        {
            return Encoding.Default.GetString(data);
        }

        public static byte[] StringToByte(string text)
        {
            return Encoding.Default.GetBytes(text);
        }
    }
}
