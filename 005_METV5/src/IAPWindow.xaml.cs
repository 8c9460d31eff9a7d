/*
 * Runs a firmware update over the device's serial link. Start sends the reboot command through
 * Proctrol, closes Proctrol's port and hands the saved port name and baud rate to a background
 * thread. That thread opens its own SerialPort, erases the chip, sends the image block by block
 * through Request and ends the transfer, stopping early when the volatile cancel flag is set.
 * Whatever the outcome, it closes its port and has the UI thread reopen Proctrol's port.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using MahApps.Metro.Controls;
using MILETEC.Model;

namespace METV5
{
    /// <summary>
    /// 固件升级（IAP）窗口。
    /// 过程：下发 CMD.DevRoboot 让设备重启进入引导程序，关闭主程序对该串口的占用，
    /// 用同一串口、同一波特率按下面的格式写入固件，结束后重新打开设备串口。
    /// 引导程序协议（单字节应答 ACK = 0x06，NAK = 0x15）：
    ///   擦除：0x45（'E'）→ ACK（5 秒内）
    ///   数据块：0x02, 序号(1字节，从0起回绕), 长度(2字节，低位在前，最多1024), 数据, 校验(数据字节和的低8位) → ACK；
    ///           NAK 或 1 秒无应答时重发，同一块失败 3 次即中止
    ///   结束：0x04 → ACK
    /// </summary>
    public partial class IAPWindow : MetroWindow
    {
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const int BlockSize = 1024;

        private Proctrol proctrol;
        private byte[] firmware;
        private volatile bool cancel = false;
        /// <summary>
        /// Read and written only on the UI thread; it blocks a second Start while a transfer is
        /// running.
        /// </summary>
        private bool running = false;

        public IAPWindow(Proctrol proctrol)
        {
            InitializeComponent();
            this.proctrol = proctrol;
            // Closing the window sets cancel, so the background thread stops retrying and leaves
            // the block loop.
            this.Closing += (s, e) => cancel = true;
        }

        private void btn_Select_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "firmware (*.bin)|*.bin";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                text_File.Text = ofd.FileName;
                firmware = File.ReadAllBytes(ofd.FileName);
                labFileSizeV.Content = firmware.Length.ToString();
                labWritedV.Content = "0";
                progress.Value = 0;
            }
        }

        private void btn_Start_Click(object sender, RoutedEventArgs e)
        {
            if (running || firmware == null || firmware.Length == 0)
            {
                return;
            }
            if (!proctrol.PortOpenFlg)
            {
                ToolFunction.ShowMessage("串口未打开，请先连接设备");
                return;
            }
            running = true;
            cancel = false;
            btn_Start.IsEnabled = false;
            // The port name and baud rate are read before ClosePort because the background thread
            // needs them to open the same port.
            string portName = proctrol.comPort.PortName;
            int baudRate = proctrol.comPort.BaudRate;
            // The reboot command is sent before ClosePort, since Proctrol does not send frames
            // once its port is closed.
            proctrol.SendCmd(CMD.DevRoboot);
            proctrol.ClosePort();
            ShowStatus("设备重启中，等待进入升级模式...");
            Thread th = new Thread(() => Program(portName, baudRate));
            th.IsBackground = true;
            th.Start();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            cancel = true;
            this.Close();
        }

        /// <summary>
        /// 后台线程：擦除、逐块写入、结束，最后回到界面线程重新打开设备串口
        /// </summary>
        private void Program(string portName, int baudRate)
        {
            string result = "升级失败";
            SerialPort port = new SerialPort(portName, baudRate);
            try
            {
                // 等设备重启进入引导程序
                Thread.Sleep(1000);
                port.ReadTimeout = 1000;
                port.Open();
                ShowStatus("开始擦除芯片...");
                if (!Request(port, new byte[] { 0x45 }, 5))
                {
                    result = "芯片擦除失败";
                    return;
                }
                ShowStatus("芯片已擦除，正在写入...");
                int seq = 0;
                // A 2500-byte image gives blocks of 1024, 1024 and 452 bytes with sequence bytes
                // 0, 1 and 2; the byte cast makes block 256 reuse sequence 0.
                for (int offset = 0; offset < firmware.Length && !cancel; offset += BlockSize, seq++)
                {
                    int len = Math.Min(BlockSize, firmware.Length - offset);
                    byte[] frame = new byte[len + 5];
                    frame[0] = 0x02;
                    frame[1] = (byte)seq;
                    // Length is sent low byte first: 452 is 0x01C4, so frame[2] is 0xC4 and
                    // frame[3] is 0x01.
                    frame[2] = (byte)len;
                    frame[3] = (byte)(len >> 8);
                    byte sum = 0;
                    for (int i = 0; i < len; i++)
                    {
                        frame[4 + i] = firmware[offset + i];
                        sum += firmware[offset + i];
                    }
                    frame[len + 4] = sum;
                    if (!Request(port, frame, 1))
                    {
                        // A block that fails all three tries ends the update, leaving the failure
                        // text in result.
                        return;
                    }
                    int writed = offset + len;
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        labWritedV.Content = writed.ToString();
                        // writed is a separate copy for each block's callback; after the second
                        // block of the 2500-byte example the bar shows 81.92%.
                        progress.Value = writed * 100.0 / firmware.Length;
                    }));
                }
                // A cancelled transfer skips the end frame, so result keeps the failure text.
                if (!cancel && Request(port, new byte[] { 0x04 }, 1))
                {
                    result = "升级完成";
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (port.IsOpen)
                {
                    port.Close();
                }
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowStatus(result);
                    proctrol.OpenPort(portName);
                    running = false;
                    btn_Start.IsEnabled = true;
                }));
            }
        }

        /// <summary>
        /// 发送一帧并等 ACK，每次等 timeoutSec 秒；NAK 或超时重发，共 3 次
        /// </summary>
        private bool Request(SerialPort port, byte[] frame, int timeoutSec)
        {
            for (int tries = 0; tries < 3 && !cancel; tries++)
            {
                // Pending input is discarded before each send, so an earlier reply is not mistaken
                // for this frame's answer.
                port.DiscardInBuffer();
                port.Write(frame, 0, frame.Length);
                DateTime end = DateTime.Now.AddSeconds(timeoutSec);
                while (DateTime.Now < end)
                {
                    // Bytes other than ACK or NAK are skipped; a NAK ends this try early, and
                    // three tries of the 5-second erase can take up to 15 seconds.
                    if (port.BytesToRead > 0)
                    {
                        int b = port.ReadByte();
                        if (b == ACK)
                        {
                            return true;
                        }
                        if (b == NAK)
                        {
                            break;
                        }
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
            }
            return false;
        }

        private void ShowStatus(string text)
        {
            Dispatcher.BeginInvoke(new Action(() => text_Status.Text = text));
        }
    }
}
