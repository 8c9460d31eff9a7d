/*
 * Checks a licence code against this machine and, on a match, stores the device IDs it grants in
 * Id and Ids2.
 */
using System;
using MILETEC.TOOL;

namespace METV5
{
    /// <summary>
    /// 许可证（licence.LIC）校验。文件内容与 Key.dat 第一行同一格式：十六进制文本，
    /// 解出后是 "机器码,设备ID[,设备ID2]"。机器码须与本机一致，校验通过后 Id/Ids2 为许可的设备ID。
    /// </summary>
    public static class licence
    {
        /// <summary>
        /// 许可的设备（D1）ID
        /// </summary>
        public static string Id { get; set; } = "";

        /// <summary>
        /// 许可的第二台设备（D2）ID
        /// </summary>
        public static string Ids2 { get; set; } = "";

        public static bool checkCode(string code)
        {
            try
            {
                // Any exception along the way, starting with a null code, is caught and gives
                // false.
                string text = new HardwareInfo().Decrypt(ConvertHelper.ByteToString(ConvertHelper.HexToByte(code.Trim())));
                string[] parts = text.Split(',');
                // A rejected code leaves Id and Ids2 as they were.
                if (parts.Length < 2 || parts[0] != LYFHUKey.GenerateMachCode())
                {
                    return false;
                }
                Id = parts[1];
                // Ids2 keeps its earlier value when only one device is named, and parts after the
                // third are ignored.
                if (parts.Length > 2)
                {
                    Ids2 = parts[2];
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
