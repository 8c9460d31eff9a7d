/*
 * Returns dt1 minus dt2 in seconds, negative when dt1 is earlier: 10:00:05 minus 10:00:00 gives 5.
 */
using System;

namespace MILETEC.TOOL
{
    public class Tool
    {
        /// <summary>
        /// 两个时间相差的秒数（dt1 - dt2）
        /// </summary>
        public static double DateDiffToSec(DateTime dt1, DateTime dt2)
        {
            return (dt1 - dt2).TotalSeconds;
        }
    }
}
