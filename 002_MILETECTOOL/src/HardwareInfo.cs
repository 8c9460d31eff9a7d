/*
 * Derives a machine identifier and uses it to decrypt machine-bound text. GetCpuID takes the WMI
 * processor id, or else /etc/machine-id, or else the machine name. Decrypt hashes that id into
 * both the AES key and the IV. Text decrypts only under the identifier it was encrypted with, so a
 * change in the chosen source changes the key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MILETEC.TOOL
{
    public class HardwareInfo
    {
        /// <summary>
        /// CPU序列号：Windows 下取 WMI 的 ProcessorId，取不到时用 /etc/machine-id 或机器名代替。
        /// </summary>
        public string GetCpuID()
        {
            try
            {
                using (var mc = new System.Management.ManagementClass("Win32_Processor"))
                {
                    foreach (var mo in mc.GetInstances())
                    {
                        // Returns on the first processor instance. A null ProcessorId throws
                        // inside the try, which falls through to the fallbacks.
                        return mo.Properties["ProcessorId"].Value.ToString();
                    }
                }
            }
            catch
            {
            }
            if (File.Exists("/etc/machine-id"))
            {
                return File.ReadAllText("/etc/machine-id").Trim().ToUpper();
            }
            return Environment.MachineName.ToUpper();
        }

        /// <summary>
        /// 解密许可内容：Base64 的 AES 密文，密钥由本机 CPU 序列号导出。格式不对时抛出异常。
        /// </summary>
        public string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] seed = Encoding.UTF8.GetBytes(GetCpuID());
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            using (MD5 md5 = MD5.Create())
            {
                // SHA-256 gives 32 bytes for an AES-256 key, and MD5 gives 16 bytes to match the
                // AES block size for the IV. Mode and padding stay at the Aes defaults, so bad
                // Base64 or a wrong key throws.
                aes.Key = sha.ComputeHash(seed);
                aes.IV = md5.ComputeHash(seed);
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
