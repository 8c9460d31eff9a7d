/*
 * Holds serial port settings, defaulting to 115200 baud, 8 data bits, no parity and one stop bit.
 * PortName starts null.
 */
using System.IO.Ports;

namespace MILETEC.TOOL
{
    /// <summary>
    /// 串口参数
    /// </summary>
    public class SingleArgs
    {
        public string PortName { get; set; }

        public int BaudRate { get; set; } = 115200;

        public int DataBits { get; set; } = 8;

        public Parity Parity { get; set; } = Parity.None;

        public StopBits StopBits { get; set; } = StopBits.One;
    }
}
