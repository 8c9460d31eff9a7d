/*
 * Wraps a System.IO.Ports.SerialPort for the tool's device link. Connect opens the port, and while
 * opening keeps failing it rethrows only some failures. Receive and Send return or drop data
 * quietly instead of throwing. CanConnect lets callers block reconnects, and Connected reports
 * whether the port is open.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace MILETEC.TOOL
{
    public class SerialPortCom
    {
        private SerialPort _port;

        private bool _canConnect = true;

        private object objLock = new object();


        private int OpenPortErrCount = 0;
        /// <summary>
        /// Starts a minute in the past so the first open failure is always far enough from the last
        /// one to be reported.
        /// </summary>
        private DateTime dtOpenPortErrTime = DateTime.Now.AddMinutes(-1);

        public SerialPortCom(SingleArgs para)
        {
            // Text written through the port uses GB2312; RTS and DTR are asserted as soon as the
            // port opens.
            _port = new SerialPort()
            {
                PortName = para.PortName,
                BaudRate = para.BaudRate,
                DataBits = para.DataBits,
                Parity = para.Parity,
                StopBits = para.StopBits,
                Encoding = Encoding.GetEncoding("GB2312"),
                RtsEnable = true,
                DtrEnable = true,
            };

        }



        public SerialPortCom(SerialPort port)
        {
            
            _port = port;
        }

        public void Connect()
        {
            try
            {
               
                // Calling Connect on an open port, or while CanConnect is false, does nothing.
                if (_port != null && !_port.IsOpen && CanConnect)
                {
                    _port.Open();
                    OpenPortErrCount = 0; 
                }
            }
            catch (Exception ex)
            {
                // Throttles error reports: with no thrown error in the last 30 seconds the counter
                // restarts at 1 and the exception is thrown. Faster repeats count up to 11, wrap
                // to 0, and the next failure is thrown again, so a continuous run of failures
                // throws on the 1st, 12th, 23rd and so on.
                OpenPortErrCount = OpenPortErrCount + 1;

                if (OpenPortErrCount > 10)
                {
                    OpenPortErrCount = 0;
                }

                if ((DateTime.Now - dtOpenPortErrTime).TotalSeconds > 30)
                {
                    OpenPortErrCount = 1;
                }

                if (OpenPortErrCount == 1)
                {
                    

                    dtOpenPortErrTime = DateTime.Now;
                    throw ex;
                }

               
               
            }
        }

        public void Disconnect()
        {
            try
            {
                // The port object is disposed as well as closed; any error while doing so is
                // ignored.
                if (_port != null && _port.IsOpen)
                {
                    _port.Close();
                    _port.Dispose();
                }
            }
            catch
            {

            }

        }

        public byte[] Receive()
        {
            try
            {
               
                // Returns only the bytes already buffered, without waiting; null means nothing was
                // waiting, the port was closed, or the read failed.
                if (_port != null && _port.IsOpen && _port.BytesToRead > 0)
                {
                    byte[] response = new byte[_port.BytesToRead];
                    // Read may return fewer bytes than were counted, so the array keeps only those.
                    Array.Resize(ref response, _port.Read(response, 0, response.Length));

                    return response;
                }


            }
            catch
            {
                return null;
            }
            return null;
        }

        public void Send(byte[] data)
        {
            try
            {
               
                if (_port != null && _port.IsOpen)
                {
                    // The lock keeps concurrent Send calls from interleaving their bytes; write
                    // errors and sends on a closed port are silently dropped.
                    lock(objLock)
                    {
                        _port.Write(data, 0, data.Length);
                    }

                }
            }
            catch
            {

            }

        }

        public bool CanConnect
        {
            get { return _canConnect; }
            set { _canConnect = value; }
        }

        public bool Connected
        {
            get { return _port != null && _port.IsOpen; }
        }

    }
}
