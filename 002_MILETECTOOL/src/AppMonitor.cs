/*
 * Times elapsed work with a Stopwatch that runs from construction. Duration renders seconds to
 * three decimals, so 2.5 seconds becomes "2.500s".
 */
using System.Diagnostics;

namespace MILETEC.TOOL
{
    /// <summary>
    /// 计时：ReStart 开始计时，Duration 给出从那时起的耗时
    /// </summary>
    public class AppMonitor
    {
        private Stopwatch watch = Stopwatch.StartNew();

        public void ReStart()
        {
            watch.Restart();
        }

        public string Duration
        {
            get { return watch.Elapsed.TotalSeconds.ToString("f3") + "s"; }
        }
    }
}
