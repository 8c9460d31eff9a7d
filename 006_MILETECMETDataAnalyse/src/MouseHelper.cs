using System;
using System.Runtime.InteropServices;

namespace MILETEC.MET.DataAnalyse
{
    /// <summary>
    /// 模拟鼠标操作（Windows user32）
    /// </summary>
    public class MouseHelper
    {
        [DllImport("user32.dll", EntryPoint = "mouse_event")]
        private static extern void MouseEvent(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        /// <summary>
        /// Synthesizes a mouse event at the cursor. Where user32 is not there (Mono on Linux) it does
        /// nothing; a click on a point of a curve then gives the same readout.
        /// </summary>
        public static void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo)
        {
            try
            {
                MouseEvent(dwFlags, dx, dy, dwData, dwExtraInfo);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
